/*
 * A neutral workplace with two levels, Broken and Worked, upgraded for Economics.mill_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralMill : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	public override int[] NeedToUpgrade () {
		return Economics.mill_cost;
	}
}
