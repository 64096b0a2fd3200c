using UnityEngine;

[System.Serializable]
public class NeutralMortess : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.mortess_cost;
	}
}
