/*
 * A neutral building that a worker clears. On arrival the worker is set to WorkWood, and a
 * coroutine adds up frame time to TimeToUpgrade seconds, reporting progress along the way.
 * WorkerFinished then sends the worker back to the main building and removes this building through
 * BuildingsController.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralL07ceShip : Building , INeutral {
	
	public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);
        worker.CurrentState = Worker.UnitState.WorkWood;
        StartCoroutine(ReturnAfterWork(worker));
    }

    public override IEnumerator ReturnAfterWork(Worker worker)
    {
        float tmr = 0f;
        while (tmr < TimeToUpgrade())
        {
            tmr += Time.deltaTime;
            // The fraction climbs from 0 toward 1; with the 4-second time, 2 seconds elapsed
            // reports 0.5.
            UpdateProgress(tmr / TimeToUpgrade());
            yield return null;
        }
        StartCoroutine(WorkerFinished(worker));
    }

    public override IEnumerator WorkerFinished(Worker worker)
    {
        StartCoroutine(base.WorkerFinished(worker));
        worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
        worker.Run(BuildingsController.instance.GetMainBuilding());
        BuildingsController.instance.Delete(this);
        worker.WaitASec();
        yield break;
    }

    public override int TimeToUpgrade()
    {
    	return 4;
    }
    
    public override int[] NeedToUpgrade(){
		return new int[4]{10,10,0,0};
    }
}
