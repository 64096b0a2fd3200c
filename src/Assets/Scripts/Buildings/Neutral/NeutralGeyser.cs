/*
 * A neutral Broken/Worked Workplace upgraded for Economics.geyser_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralGeyser : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	public override int[] NeedToUpgrade () {
		return Economics.geyser_cost;
	}
}
