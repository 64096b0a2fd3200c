/*
 * A floating potion that Aerin picks up. Start launches an endless animation that bobs the potion
 * child and pulses its sprite's transparency. When Aerin reaches it, she enters the pickup state
 * and the code waits one second. It then deletes the object, sends "ItemPotion:DELETE" to Tasks
 * and adds "potion2" to the inventory.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class ItemPotion : Building, INeutral
{
	private int _timeToUpgrade;
	
	public override void  Start (){
		base.Start ();
		_timeToUpgrade = 1;
		StartCoroutine (Anim());
	}

	public virtual IEnumerator  Anim (){
		// This expects a "Worked/potion" child whose first child carries a tk2dSprite.
		Transform trans = transform.FindChild("Worked/potion");
		tk2dSprite spr = (tk2dSprite) trans.GetChild(0).GetComponent(typeof(tk2dSprite));
		while (true) {
			Vector3 pos = trans.localPosition;
			// The height swings between local y 40 and 50. Real time is used, so the motion
			// ignores Time.timeScale.
			pos.y = 45 + Mathf.Sin(Time.realtimeSinceStartup*3)*5;
			trans.localPosition = pos;
			Color col = spr.color;
			// Alpha runs between 0 and 1, because 0.5 plus sin times 0.5 spans exactly that range.
			col.a = 0.5f + Mathf.Sin(Time.realtimeSinceStartup*5)*0.5f;
			spr.color = col;
			yield return null;
		}		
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
		Inventory.instance.Add("potion2");
	}												

	override public int TimeToUpgrade (){
		return _timeToUpgrade;
	}

	override public int[] NeedToUpgrade(){
		return new int[4];
	}
}
