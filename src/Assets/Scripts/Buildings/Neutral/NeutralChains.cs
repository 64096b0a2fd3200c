using UnityEngine;

[System.Serializable]
public class NeutralChains : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.chains_cost;
	}
}
