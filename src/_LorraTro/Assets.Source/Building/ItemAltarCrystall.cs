/*
 * A pickup object that shows one of four crystal variants. When Aerin reaches it, she switches to
 * the pickup state. One second later the object is deleted and an item window for the chosen
 * variant opens. Its "Worked" child stays active while Showed is true or the editor is in edit
 * mode.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class ItemAltarCrystall : Building, INeutral
{
	private int _itemcrystall;
	
	public override void  Initialize (){
		Show ();
	}
	
	private bool _showed;
	public virtual bool Showed{
		get
		{
			return _showed;
		}
		set
		{			
			_showed = value;
			Show();
		}
	}

	public virtual void Show (){
		transform.FindChild("Worked").active = (_showed || EditorController.EditMode);
	}

	public virtual int ItemCrystallType{
		get
		{
			return _itemcrystall;
		}
		set
		{			
			_itemcrystall = value;
			// Values 0 to 3 each turn on exactly one of the four parts, and any other value hides
			// all of them.
			transform.FindChild("Worked/part1").active = _itemcrystall==0;
			transform.FindChild("Worked/part2").active = _itemcrystall==1;
			transform.FindChild("Worked/part3").active = _itemcrystall==2;
			transform.FindChild("Worked/part4").active = _itemcrystall==3;
		}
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
		BuildingsController.instance.Delete(this);
		// The window key is one-based: variant 0 opens "altarcrystall1" and variant 3 opens
		// "altarcrystall4".
		windowItemMulty.instance.Show("altarcrystall"+(_itemcrystall+1));
	}												

	override public int[] NeedToUpgrade(){
		return new int[4];
	}
}
