using UnityEngine;
using System.Collections;

[System.Serializable]
public class MirtessaPlace : Workplace, INeutral {
	public override void Initialize(){
		SetLevels("Broken", "Worked");
	}

	// repaired: Mirtessa lives here
	public override void UpdateLevelState(){
		base.UpdateLevelState();
		if (BuildingsController.instance.GetMirtessaPlace() == this) UnitsController.instance.SetMirtessa(true);
	}

	// Mirtessa waits at home: the heals asked while she could not come (Building.TryReach: nomirtessa, queued) are hers now
	public override void UpdateState(){
		Mirtessa mirtessa = UnitsController.instance.MyMirtessa;
		if (!mirtessa || mirtessa.CurrentState != Mirtessa.UnitState.Wait || BuildingsController.instance.GetMirtessaPlace() != this) return;
		Building next = UnitsController.instance.buildingStackGet_mirtessa();
		if (next && next.TryReach() == Building.ReachableType.reachable) UnitsController.instance.Take(next);
	}

	public override void MirtessaReached(){
		base.MirtessaReached();
		UnitsController.instance.MyMirtessa.CurrentState = Mirtessa.UnitState.Wait;
	}
}
