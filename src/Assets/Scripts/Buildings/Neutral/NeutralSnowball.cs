/*
 * A neutral workplace with Gone set to true, costing Economics.snowball_cost to upgrade.
 */
using UnityEngine;

[System.Serializable]
public class NeutralSnowball : Workplace, INeutral {

	protected override bool Gone { get { return true; } }

	public override int[] NeedToUpgrade () {
		return Economics.snowball_cost;
	}
}
