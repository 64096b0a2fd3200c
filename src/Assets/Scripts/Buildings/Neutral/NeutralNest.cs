using UnityEngine;

[System.Serializable]
public class NeutralNest : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.nest_cost;
	}
}
