/*
 * A neutral workplace with four levels, upgraded for Economics.parents_cost, whose Brought list
 * holds potion2 and key.
 */
using UnityEngine;

[System.Serializable]
public class NeutralParents : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Level0", "Level1", "Level2", "Level3");
	}

	protected override string[] Brought { get { return new string[] {"potion2", "key"}; } }

	public override int[] NeedToUpgrade () {
		return Economics.parents_cost;
	}
}
