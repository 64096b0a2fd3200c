/*
 * A four-level neutral workplace whose upgrade costs the pond_cost entry of the next level, so
 * Level 0 reads pond_cost[1].
 */
using UnityEngine;

[System.Serializable]
public class NeutralPond : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Level0", "Level1", "Level2", "Level3");
	}

	public override int[] NeedToUpgrade () {
		return Economics.pond_cost[Level + 1];
	}
}
