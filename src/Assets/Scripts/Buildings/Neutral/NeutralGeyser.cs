using UnityEngine;

[System.Serializable]
public class NeutralGeyser : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.geyser_cost;
	}
}
