using UnityEngine;
using System.Collections;

// Aerin breaks it with the hummer and takes its crystall; after that it has nothing more (Building.TryReach)
[System.Serializable]
public class NeutralStalagmit : Building, INeutral {

	public bool CrystallPicked = false;

	public override void AerinReached () {
		base.AerinReached();
		AerinWorks(Aerin.UnitState.Pickup);
	}

	public override IEnumerator ReturnAfterWork () {
		yield return new WaitForSeconds(1f);
		AerinFinished();
	}

	public override void AerinFinished () {
		base.AerinFinished();
		CrystallPicked = true;
		Inventory.instance.Add("crystall");
	}
}
