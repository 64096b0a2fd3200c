/*
 * A neutral Broken/Worked Workplace whose upgrade costs Economics.druidsaltar_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralDruidsAltar : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	public override int[] NeedToUpgrade () {
		return Economics.druidsaltar_cost;
	}
}
