/*
 * A neutral workplace with two levels: Broken, then Worked.
 */
using UnityEngine;

[System.Serializable]
public class NeutralStatue : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}
}
