/*
 * A neutral Workplace with Gone true, upgraded for Economics.darkcrystall_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralDarkCrystall : Workplace, INeutral {

	protected override bool Gone { get { return true; } }

	public override int[] NeedToUpgrade () {
		return Economics.darkcrystall_cost;
	}
}
