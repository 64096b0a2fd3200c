using UnityEngine;

// A chain on the fifth staff: Aerin, once she has the handle (Building.TryReach), breaks it for its price; the staff
// counts its broken chains (ItemPosoh5.chains: at two it is free to take)
[System.Serializable]
public class NeutralChains : Building, INeutral {

	public override void Initialize () {
		AccessLevels = new int[] {0, 1};
	}

	public override void AerinReached () {
		base.AerinReached();
		AerinWorks(Aerin.UnitState.Work);
	}

	public override void AerinFinished () {
		base.AerinFinished();
		Level = 1;
		foreach (ItemPosoh5 staff in FindObjectsOfType(typeof(ItemPosoh5))) staff.chains++;
	}

	public override int[] NeedToUpgrade () {
		return Economics.chains_cost;
	}
}
