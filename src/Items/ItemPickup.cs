using UnityEngine;

// An item that Aerin picks up into the inventory under its id (ItemHandle, ItemGateKey): the building that asks for that
// id can then be done (Building.TryReach)
[System.Serializable]
public abstract class ItemPickup : Building, INeutral {

	protected abstract string Id { get; }

	public override void AerinReached () {
		base.AerinReached();
		AerinWorks(Aerin.UnitState.Pickup);
	}

	public override void AerinFinished () {
		base.AerinFinished();
		Inventory.instance.Add(Id);
		BuildingsController.instance.Delete(this);
	}
}
