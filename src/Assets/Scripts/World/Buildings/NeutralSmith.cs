/*
 * A neutral smith that Aerin visits to hand over items. After one frame AerinFinished checks the
 * inventory. A hammer is consumed and sets Level 1. Ore is swapped for an amulet frame and sets
 * Level 2. Both checks run, so carrying both items ends at Level 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NeutralSmith : Building, INeutral
{
	private int _timeToUpgrade;
	
	public override void Start(){
		base.Start();
		_timeToUpgrade = 4;
	}
	
	public override void Initialize(){
		AccessLevels = new int[]{0,1,2};
		Level = 1;
	}
	
	public override void AerinReached(){
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());
	}
	
	public override IEnumerator ReturnAfterWork(){
		yield return null;
		AerinFinished();
	}
	
	public override void AerinFinished(){
		base.AerinFinished();
		if (Inventory.instance.Get("blacksmithhummer"))
		{
			Inventory.instance.Del("blacksmithhummer");
			Level = 1;
		}
		if (Inventory.instance.Get("ore"))
		{
			Inventory.instance.Del("ore");
			Inventory.instance.Add("amuletframe");
			Level = 2;
		}
	}
		
	public override int TimeToUpgrade(){
		return _timeToUpgrade;
	}

	public override int[] NeedToUpgrade(){
		// Four zero costs, so upgrading needs nothing.
		return new int[4];
	}
}
