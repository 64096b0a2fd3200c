/*
 * A neutral workplace with three levels whose upgrade cost is Economics.mortess_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralMortess : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Level0", "Level1", "Level2");
	}

	public override int[] NeedToUpgrade () {
		return Economics.mortess_cost;
	}
}
