/*
 * An INeutral Workplace with two levels, Broken and then Worked.
 */
using UnityEngine;

[System.Serializable]
public class BlockerSulfur : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}
}
