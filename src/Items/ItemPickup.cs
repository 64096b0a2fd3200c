using UnityEngine;

// An item that Aerin picks up (Gives: ItemHandle, ItemGateKey, ItemKey, ItemLuten; the parts of the glasses and of the staff go
// to their windows): the building that asks for it can then be done (Building.TryReach)
[System.Serializable]
public abstract class ItemPickup : Workplace, INeutral {

	protected override bool Gone { get { return true; } }

	protected override Aerin.UnitState AerinWork { get { return Aerin.UnitState.Pickup; } }
}
