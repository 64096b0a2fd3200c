/*
 * A pickup object. When Aerin reaches it, she enters the pickup state and a coroutine waits one
 * second. It then adds "blacksmithhummer" to the inventory and deletes this object through the
 * buildings controller. NeedToUpgrade returns four zeros.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class ItemBlacksmithHummer : Building, INeutral
{
	override public void  Initialize (){
		ObjectLevels = null;
	}
	
	public override void  AerinReached (){
		base.AerinReached ();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine (ReturnAfterWork_a());
	}

	public override IEnumerator  ReturnAfterWork_a (){
		yield return new WaitForSeconds( 1 );
		AerinFinished();
	}
	
	public override void  AerinFinished (){
		base.AerinFinished ();
		Inventory.instance.Add("blacksmithhummer");
		BuildingsController.instance.Delete(this);
	}												

	override public int[] NeedToUpgrade(){
		return new int[4];
	}
}
