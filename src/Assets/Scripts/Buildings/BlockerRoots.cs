/*
 * A two-level Workplace blocker, Broken then Worked, not a Blocker subclass.
 */
using UnityEngine;

[System.Serializable]
public class BlockerRoots : Workplace, IBlocker {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}
}
