using System.Collections;
using UnityEngine;

// Hard roots that Mirtessa heals like NeutralHardRoots; MechaMonstro makes them grow back (Level 0, AnimFade1)
[System.Serializable]
public class NeutralMechanoHardRoots : NeutralHardRoots
{
	public virtual IEnumerator AnimFade1()
	{
		ObjectLevels[1].active = true;
		yield return Fade(ObjectLevels[1], ObjectLevels[0]);
		ObjectLevels[1].active = false;
	}
}
