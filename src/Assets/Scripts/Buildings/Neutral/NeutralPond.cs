using UnityEngine;

[System.Serializable]
public class NeutralPond : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.pond_cost[Level + 1];
	}
}
