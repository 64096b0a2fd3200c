/*
 * Pickup that is used up on collection: AerinReached sets Aerin to Pickup, and one second later
 * ReturnAfterWork calls AerinFinished, which adds "pearl" to the Inventory and removes this object
 * through BuildingsController. Initialize here sets only ObjectLevels, leaving Level and
 * AccessLevels as they are.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemPearl : Building, INeutral {
	#region implemented abstract members of Building
	public override void Initialize () {
		ObjectLevels = null; // массив объектов, которые меняются при работе
	}
	public override void AerinReached () {
		base.AerinReached ();
		var aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());
	}
	public override System.Collections.IEnumerator ReturnAfterWork() {
		yield return new WaitForSeconds (1f);
		AerinFinished();
	}
	public override void AerinFinished () {
		base.AerinFinished ();
		Inventory.instance.Add("pearl");
		BuildingsController.instance.Delete(this);
	}
	public override int[] NeedToUpgrade () {
		return new int[4];
	}
	public override int TimeToUpgrade () {
		throw new System.NotImplementedException ();
	}
	#endregion
}
