/*
 * A neutral Broken/Worked Workplace whose upgrade costs Economics.airballoon_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralAirBalloon : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	public override int[] NeedToUpgrade () {
		return Economics.airballoon_cost;
	}
}
