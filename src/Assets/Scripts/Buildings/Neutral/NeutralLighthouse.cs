using UnityEngine;

[System.Serializable]
public class NeutralLighthouse : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.lighthouse_cost[Level + 1];
	}
}
