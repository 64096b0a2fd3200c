using UnityEngine;
using System.Collections;

// A dead tree: a worker waters it back to life, or Aerin when it wears a ribbon (Lenta)
[System.Serializable]
public class TreeOfLife : Building, IBlocker {
  public bool Lenta = false;

  public override void Initialize () {
    AccessLevels = new int[] {0, 1};
    Transform t0 = transform.FindChild("Broken");
    Transform t1 = transform.FindChild("Worked");
    ObjectLevels = new Transform[] { t0, t1 };
    Level = 0;
    LevelMax = MaxAccessLevels;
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

  public override void AerinReached () {
    base.AerinReached();
    UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Work;
    StartCoroutine(ReturnAfterWork());
  }

  public override void AerinFinished () {
    base.AerinFinished();
    Level = 1;
    StartCoroutine(AnimFade());
  }

  public override int TimeToRemove () {
    return Economics.treeoflife_upgrade_time;
  }

  public override int[] NeedToRemove () {
    return Economics.treeoflife_cost;
  }
}
