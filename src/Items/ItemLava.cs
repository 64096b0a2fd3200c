/*
 * Each time Aerin reaches the lava, she plays the pickup work. One second later, AerinFinished
 * counts one more pick and adds lava to the Inventory.
 */
using UnityEngine;
using System.Collections;

// Lava that Aerin can take three times (BuildingsController.ForAerin: picked < 3)
[System.Serializable]
public class ItemLava : Building, INeutral {
	public int picked = 0;

	public override void AerinReached () {
		base.AerinReached ();
		AerinWorks(Aerin.UnitState.Pickup);
	}

	public override IEnumerator ReturnAfterWork () {
		yield return new WaitForSeconds (1f);
		AerinFinished();
	}

	public override void AerinFinished () {
		base.AerinFinished ();
		picked++;
		Inventory.instance.Add("lava");
	}
}
