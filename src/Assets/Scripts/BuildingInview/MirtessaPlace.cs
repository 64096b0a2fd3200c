using UnityEngine;
using System.Collections;

[System.Serializable]
public class MirtessaPlace : Building, INeutral {
	public override void Initialize(){
		AccessLevels = new int[]{0, 1};
		Transform t0 = transform.FindChild("Broken");
		Transform t1 = transform.FindChild("Worked");
		ObjectLevels = new Transform[]{ t0, t1 };
		Level = 0;
		LevelMax = MaxAccessLevels;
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
		if (next) UnitsController.instance.Take(next);
	}

	public override void MirtessaReached(){
		base.MirtessaReached();
		UnitsController.instance.MyMirtessa.CurrentState = Mirtessa.UnitState.Wait;
	}

	public override void WorkerReached(Worker worker){
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker){
		StartCoroutine(base.WorkerFinished(worker));
		return Repaired(worker);
	}
}
