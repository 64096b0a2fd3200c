/*
 * A neutral Workplace with Gone true, upgraded for Economics.icecube_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralIceCube : Workplace, INeutral {

	protected override bool Gone { get { return true; } }

	public override int[] NeedToUpgrade () {
		return Economics.icecube_cost;
	}
}
