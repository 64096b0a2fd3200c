/*
 * A neutral workplace with Gone set to true, costing Economics.roots_cost to upgrade.
 */
using UnityEngine;

[System.Serializable]
public class NeutralRoots : Workplace, INeutral {

	protected override bool Gone { get { return true; } }

	public override int[] NeedToUpgrade () {
		return Economics.roots_cost;
	}
}
