/*
 * A neutral workplace with two levels, Broken and Worked, upgraded for Economics.stonegiant_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralStoneGiant : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	public override int[] NeedToUpgrade () {
		return Economics.stonegiant_cost;
	}
}
