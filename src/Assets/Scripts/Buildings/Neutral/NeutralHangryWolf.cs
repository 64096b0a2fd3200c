using UnityEngine;

[System.Serializable]
public class NeutralHangryWolf : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.hangrywolf_cost;
	}
}
