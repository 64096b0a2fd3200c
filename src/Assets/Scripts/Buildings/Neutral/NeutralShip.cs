using UnityEngine;

[System.Serializable]
public class NeutralShip : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.ship_cost;
	}
}
