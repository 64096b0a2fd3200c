using UnityEngine;

[System.Serializable]
public class NeutralDarkCrystall : Building, INeutral {

	public override int[] NeedToUpgrade () {
		return Economics.darkcrystall_cost;
	}
}
