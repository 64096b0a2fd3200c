using UnityEngine;

[System.Serializable]
public class NeutralParents : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.parents_cost;
	}
}
