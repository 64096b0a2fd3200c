using UnityEngine;

[System.Serializable]
public class NeutralSnowball : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.snowball_cost;
	}
}
