using UnityEngine;

// The handle: Aerin picks it up (Inventory "handle"); with it she can break the chains (NeutralChains)
[System.Serializable]
public class ItemHandle : Building, INeutral {

	public override void AerinReached () {
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished () {
		base.AerinFinished();
		Inventory.instance.Add("handle");
		BuildingsController.instance.Delete(this);
	}
}
