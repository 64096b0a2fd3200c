/*
 * Third staff pickup: AerinReached puts Aerin in the Pickup state and starts ReturnAfterWork,
 * which waits one second before calling AerinFinished. That sets Level to 1, hides the Worked/itm
 * child, shows the "staff3" item window and, if a child icon_task_anim is found, starts its Delete
 * coroutine. The object is not removed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemStaff3 : Building, INeutral {
	#region implemented abstract members of Building
	public override void Initialize () {
		AccessLevels = new int[]{0,1};
		ObjectLevels = null; // массив объектов, которые меняются при работе
		Level = 0;
		LevelMax = MaxAccessLevels;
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
		Level = 1;
		transform.FindChild("Worked/itm").active = false;
		Inv();
		var iconTaskAnim = GetComponentInChildren(typeof(icon_task_anim)) as icon_task_anim;
		if(iconTaskAnim) StartCoroutine(iconTaskAnim.Delete());
	}
	public virtual void Inv () {
		windowItemMulty.instance.Show("staff3");
	}
	public override int[] NeedToUpgrade () {
		return new int[4];
	}
	public override int TimeToUpgrade () {
		throw new System.NotImplementedException ();
	}
	#endregion

}
