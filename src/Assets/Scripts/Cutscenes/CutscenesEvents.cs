using UnityEngine;
using System.Collections;

// The events of one scripted cutscene (the component on its child of Cutscenes, e.g. "L40").
public class CutscenesEvents : MonoBehaviour
{
	// the last level's ending: the castle pieces light up, its animation plays, then the game goes on (win check)
	public virtual IEnumerator L40_finish()
	{
		Cutscenes.instance.IsPlaying = true;
		Transform map = LevelController.instance.transform.FindChild("Map/level40");
		for (int i = 1; i <= 5; i++) map.FindChild(i.ToString()).active = true;
		((Animator)GetComponent(typeof(Animator))).Play("L40_finish");
		yield return new WaitForSeconds(5f);
		Cutscenes.instance.IsPlaying = false;
	}
}
