using UnityEngine;

[System.Serializable]
public class NeutralIceWaterfall : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.icewaterfall_cost;
	}
}
