/*
 * A neutral workplace with just the two levels Broken and Worked.
 */
using UnityEngine;

[System.Serializable]
public class NeutralPort : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}
}
