/*
 * A two-level Workplace blocker (Broken, Worked), not derived from Blocker.
 */
using UnityEngine;

[System.Serializable]
public class BlockerEvilTreant : Workplace, IBlocker {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}
}
