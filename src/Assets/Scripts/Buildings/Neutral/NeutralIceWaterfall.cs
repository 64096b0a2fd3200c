/*
 * A neutral Workplace with Gone true, upgraded for Economics.icewaterfall_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralIceWaterfall : Workplace, INeutral {

	protected override bool Gone { get { return true; } }

	public override int[] NeedToUpgrade () {
		return Economics.icewaterfall_cost;
	}
}
