using UnityEngine;

[System.Serializable]
public class NeutralAirBalloon : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.airballoon_cost;
	}
}
