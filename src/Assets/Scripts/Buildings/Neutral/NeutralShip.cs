/*
 * A neutral workplace with two levels, Broken and Worked, upgraded for Economics.ship_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralShip : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	public override int[] NeedToUpgrade () {
		return Economics.ship_cost;
	}
}
