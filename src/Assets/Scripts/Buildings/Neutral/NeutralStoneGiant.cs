using UnityEngine;

[System.Serializable]
public class NeutralStoneGiant : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.stonegiant_cost;
	}
}
