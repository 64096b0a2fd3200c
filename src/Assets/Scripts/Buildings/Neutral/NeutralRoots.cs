using UnityEngine;

[System.Serializable]
public class NeutralRoots : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.roots_cost;
	}
}
