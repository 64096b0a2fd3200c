/*
 * Propeller pickup with three looks: vintType chooses which of the Worked/img1 to img3 children is
 * shown, and Initialize starts it at t1. AerinFinished, reached one second after AerinReached,
 * opens the vint1, vint2 or vint3 window for the current type and then deletes the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemZeppelinVint : Building, INeutral {
	public enum VintType { t1, t2, t3 };
	/// <summary>
	/// Backing int for vintType; the values 0, 1 and 2 match t1, t2 and t3.
	/// </summary>
	int _vintType;
	public virtual VintType vintType {
		get { return (VintType)_vintType; }
		// Each set activates only the child matching the new value and deactivates the other two,
		// so t2 shows img2 alone.
		set { _vintType = (int)value;
			transform.FindChild("Worked/img1").active = _vintType==0;
			transform.FindChild("Worked/img2").active = _vintType==1;
			transform.FindChild("Worked/img3").active = _vintType==2;
		}
	}
	#region implemented abstract members of Building
	public override void Initialize () {
		ObjectLevels = null; // массив объектов, которые меняются при работе
		vintType = VintType.t1;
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
		switch(vintType) {
		case VintType.t1: 
			windowItemMulty.instance.Show("vint1");
			break;
		case VintType.t2:
			windowItemMulty.instance.Show("vint2");
			break;
		case VintType.t3:
			windowItemMulty.instance.Show("vint3");
			break;
		}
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
