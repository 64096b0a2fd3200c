/*
 * Asks a worker for a fixed five crystalls through NeedToExchange. Done then loads the worker with
 * five of the chosen resource, which is slot 0 until SetResourceType changes it, and sends it back
 * to the town hall.
 */
using UnityEngine;
using System.Collections;

// A worker pays crystalls here and carries home the same amount of the market's resource
[System.Serializable]
public class Market : Workplace {
  private int _resource = 0;
  private int _amount = 5;

  public virtual int[] NeedToExchange () {
    int[] res = new int[4];
    res[Economics.crystall()] = _amount;
    return res;
  }

  public override int GetResourceType () {
    return _resource;
  }

  public override void SetResourceType (int value) {
    _resource = value;
  }

  /// <summary>
  /// Everything happens at once: the empty enumerator ends the coroutine without waiting, and the
  /// worker is already on its way home.
  /// </summary>
  protected override IEnumerator Done(Worker worker) {
    WaitingFor = null;
    int[] res = new int[4];
    res[_resource] = _amount;
    worker.BringResourceAmount = res;
    worker.CurrentState = Worker.UnitState.GoBackWithItem;
    worker.Run(BuildingsController.instance.GetMainBuilding());
    return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
  }
}
