using UnityEngine;
using System.Collections;

// The gryphon's home: once a worker has repaired it, the level has a gryphon
[System.Serializable]
public class Griffin : Building, IBlocker {

  public override void Initialize () {
    AccessLevels = new int[] {0, 1};
    Transform t0 = transform.FindChild("Broken");
    Transform t1 = transform.FindChild("Worked");
    ObjectLevels = new Transform[] { t0, t1 };
    Level = 0;
    LevelMax = MaxAccessLevels;
  }

  public override void UpdateLevelState () {
    base.UpdateLevelState();
    if (Level >= 1) UnitsController.instance.SetGryphon(true);
  }

  public override void WorkerReached(Worker worker) {
    base.WorkerReached(worker);
    worker.CurrentState = Worker.UnitState.WorkWood;
    StartCoroutine(ReturnAfterWork(worker));
  }

  public override IEnumerator WorkerFinished(Worker worker) {
    StartCoroutine(base.WorkerFinished(worker));
    return Repaired(worker);
  }

  public override int TimeToRemove () {
    return Economics.griffin_upgrade_time;
  }

  public override int[] NeedToRemove () {
    return Economics.griffin_cost;
  }
}
