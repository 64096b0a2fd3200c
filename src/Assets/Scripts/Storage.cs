/*
 * Initialize gives two access levels and fills the store with its start amount, and SetAmount ties
 * the level to whether anything is left. A worker that arrives works for CollectTime through
 * ReturnAfterWork. WorkerFinished then takes at most Generate() from the stock, hands it to the
 * worker and sends it to the town hall.
 */
using UnityEngine;
using System.Collections;

// Warehouse, FishingPlace, MineLarge and WaterTower: a store of one resource; a worker takes a part of it per trip and carries it home
[System.Serializable]
public abstract class Storage : Building, IResourceStorage {
  public abstract int Generate ();
  public abstract int CollectTime ();
  public abstract int StartAmount ();

  public override void Initialize () {
    AccessLevels = new int[] {0, 1};
    ObjectLevels = null;
    LevelMax = MaxAccessLevels;
    SetAmount(StartAmount());
  }

  // empty = level 0
  public override void SetAmount (int value) {
    base.SetAmount(value);
    Level = (value > 0) ? 1 : 0;
  }

  public override int ResourceForGet () {
    return Generate();
  }

  public override void WorkerReached(Worker worker) {
    base.WorkerReached(worker);
    worker.CurrentState = Worker.UnitState.WorkWood;
    StartCoroutine(ReturnAfterWork(worker));
  }

  // a trip's work
  public override int TimeToUpgrade () {
    return CollectTime();
  }

  public override IEnumerator WorkerFinished(Worker worker) {
    StartCoroutine(base.WorkerFinished(worker));
    WaitingFor = null;
    int[] res = new int[4];
    // The last trip takes only what is left: with Generate 10 and 4 in stock the worker carries 4,
    // the stock drops to 0 and the level to 0.
    res[Resource()] = Mathf.Min(Generate(), GetAmount());
    SetAmount(GetAmount() - res[Resource()]);
    worker.BringResourceAmount = res;
    worker.CurrentState = Worker.UnitState.GoBackWithItem;
    worker.Run(BuildingsController.instance.GetMainBuilding());
    Achievements.instance.IncResources(res);
    BuildingsController.instance.UpdateSelect();
    return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
  }
}
