using UnityEngine;

[System.Serializable]
public class NeutralDruidsAltar : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.druidsaltar_cost;
	}
}
