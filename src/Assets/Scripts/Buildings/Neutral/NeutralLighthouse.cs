/*
 * A neutral four-level Workplace (Level0 to Level3) whose Brought lists crystall.
 */
using UnityEngine;

[System.Serializable]
public class NeutralLighthouse : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Level0", "Level1", "Level2", "Level3");
	}

	protected override string[] Brought { get { return new string[] {"crystall"}; } }

	public override int[] NeedToUpgrade () {
		// Priced by the next level: at Level 1 this returns lighthouse_cost[2].
		return Economics.lighthouse_cost[Level + 1];
	}
}
