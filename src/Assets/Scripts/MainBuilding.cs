using UnityEngine;
using System.Collections;

// The town hall: home of the workers and of Aerin; its level gives the number of workers
[System.Serializable]
public class MainBuilding : Building, INeutral {
  public override void Initialize () {
    SetLevels("Broken", "Worked1", "Worked2", "Worked3");
  }

  public override void LateInitialize () {
    UnitsController.instance.SetAerin(true);
  }

  // one worker per level: UnitsController makes the workers up to this number
  public virtual int WorkerAmount {
    get { return Level; }
  }

  public override void WorkerReached(Worker worker) {
    if (worker.CurrentState == Worker.UnitState.Run) {
      WaitingFor = worker;
      base.WorkerReached(worker);
      worker.CurrentState = Worker.UnitState.WorkWood;
      StartCoroutine(ReturnAfterWork(worker));
      return;
    }
    base.WorkerReached(worker);
    if (worker.CurrentState == Worker.UnitState.GoBackWithItem) {
      // what the worker brings drops out of the town hall and flies to its counters one by one (ResDropped adds each)
      int[] res = worker.BringResourceAmount;
      for (int i = 0; i < 4; i++) if (res[i] > 0) UIAnim.instance.ResourceFly(true, i, res[i], this);
      // the altar's tutorial step (Renewable.saveWorker) belongs to the first level's tips
      if (Tutorial.instance.show && LevelController.instance.LevelName == "L01") foreach (Building b in BuildingsController.instance.Buildings) {
        Renewable r = b as Renewable;
        if (r) r.WorkerBringResource(worker);
      }
    }
    worker.CurrentState = Worker.UnitState.Wait;
  }

  public override void AerinReached () {
    base.AerinReached();
    UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Wait;
  }

  public override IEnumerator WorkerFinished(Worker worker) {
    StartCoroutine(base.WorkerFinished(worker));
    return Repaired(worker);
  }

  public override int[] NeedToUpgrade () {
    return Economics.basebuilding_cost[Level + 1];
  }
}
