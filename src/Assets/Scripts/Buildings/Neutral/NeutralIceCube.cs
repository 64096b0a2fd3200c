using UnityEngine;

[System.Serializable]
public class NeutralIceCube : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.icecube_cost;
	}
}
