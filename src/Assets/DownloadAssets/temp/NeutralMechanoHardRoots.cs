using System.Collections;
using UnityEngine;

// Hard roots that Mirtessa heals like NeutralHardRoots; MechaMonstro makes them grow back (Level 0, AnimFade1)
[System.Serializable]
public class NeutralMechanoHardRoots : NeutralHardRoots
{
	public virtual IEnumerator AnimFade1()
	{
		ObjectLevels[1].active = true;
		Component[] worked = ObjectLevels[1].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] broken = ObjectLevels[0].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked_ = ObjectLevels[1].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] broken_ = ObjectLevels[0].GetComponentsInChildren(typeof(SpriteRenderer), true);
		float tmr = 0;
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			foreach (tk2dSprite spr in worked) { Color c = spr.color; c.a = 1 - tmr; spr.color = c; }
			foreach (tk2dSprite spr in broken) { Color c = spr.color; c.a = tmr; spr.color = c; }
			foreach (SpriteRenderer spr in worked_) { Color c = spr.color; c.a = 1 - tmr; spr.color = c; }
			foreach (SpriteRenderer spr in broken_) { Color c = spr.color; c.a = tmr; spr.color = c; }
			yield return null;
		}
		ObjectLevels[1].active = false;
	}
}
