using UnityEngine;

[System.Serializable]
public class NeutralWellLava : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.welllava_cost[Level + 1];
	}
}
