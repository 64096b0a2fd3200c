/*
 * An object that Aerin picks up without removing it. When she reaches it, she enters the pickup
 * state. After one second its level goes from 0 to 1, the "L01ceMarsh" window opens, and any child
 * task-icon animation runs its Delete coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class ItemL01ceMarsh : Building, INeutral
{
	override public void  Initialize (){
		// LevelMax is read from MaxAccessLevels only after AccessLevels is assigned, so the two
		// lines must stay in this order.
		AccessLevels = new int[]{0,1};
		ObjectLevels = null;
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void  AerinReached (){
		base.AerinReached ();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine (ReturnAfterWork());
	}

	public override IEnumerator  ReturnAfterWork (){
		yield return new WaitForSeconds( 1 );
		AerinFinished();
	}
	
	public override void  AerinFinished (){
		base.AerinFinished ();
		// This object is not passed to BuildingsController.Delete; setting level 1 is the change
		// it keeps.
		Level = 1;
		Inv( );
		
		icon_task_anim itanim = (icon_task_anim) GetComponentInChildren(typeof(icon_task_anim));
		if (itanim) StartCoroutine(itanim.Delete());
	}												

	virtual public void Inv() {	
		windowItemMulty.instance.Show("L01ceMarsh");
	}

	override public int[] NeedToUpgrade(){
		return new int[4];
	}
}
