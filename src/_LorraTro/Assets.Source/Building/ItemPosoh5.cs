/*
 * A one-time pickup with a chain counter. When Aerin reaches it, she enters the pickup state and
 * the code waits one second. It then deletes the object, sends "ItemPosoh5:DELETE" to Tasks and
 * opens the "posoh5" window. The chains setter plays a cutscene when the count reaches two.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class ItemPosoh5 : Building, INeutral
{
	private int _timeToUpgrade;

	public int _chains;
	public virtual int chains
	{
		get { return _chains; }
		set 
		{ 
			_chains = value; 
			// The check runs on every assignment, so setting 2 again replays "L38"; values above 2
			// play nothing.
			if (_chains==2) {Cutscenes.instance.Play("L38");}
		}
	}
	
	public override void  Start (){
		base.Start ();
		_timeToUpgrade = 1;
		// This goes through the setter rather than the field, so the cutscene check runs on reset
		// as well.
		chains = 0;
	}
	
	public override void  AerinReached (){
		base.AerinReached ();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine (ReturnAfterWork());
	}

	public override IEnumerator  ReturnAfterWork (){
		yield return new WaitForSeconds( TimeToUpgrade() );
		AerinFinished();
	}
	
	public override void  AerinFinished (){
		base.AerinFinished ();
		BuildingsController.instance.Delete(this);
		Tasks.instance.CheckEvent(this.GetType()+":DELETE");
		windowItem2.instance.Show("posoh5");
	}												

	override public int TimeToUpgrade (){
		return _timeToUpgrade;
	}

	override public int[] NeedToUpgrade(){
		return new int[4];
	}
}
