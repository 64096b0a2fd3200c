/*
 * A neutral Broken/Worked Workplace: Brought lists lava, and its upgrade costs
 * Economics.hangrywolf_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralHangryWolf : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	protected override string[] Brought { get { return new string[] {"lava"}; } }

	public override int[] NeedToUpgrade () {
		return Economics.hangrywolf_cost;
	}
}
