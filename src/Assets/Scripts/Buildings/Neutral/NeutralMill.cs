using UnityEngine;

[System.Serializable]
public class NeutralMill : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.mill_cost;
	}
}
