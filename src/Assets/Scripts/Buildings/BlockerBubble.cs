/*
 * Removable blocker cleared by a worker. WorkerReached puts the worker into WorkWood and runs a
 * timer for TimeToRemove seconds, which is 4 after Start, while reporting progress. WorkerFinished
 * then sends the worker back to the main building and starts DestroyBubble. DestroyBubble fires
 * the Destroy animation trigger and deletes the building half a second later.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 219
#pragma warning disable 414

[System.Serializable]
public class BlockerBubble : Building ,IBlocker {

	private int _timeToRemove=0;

	public BlockerBubble (){
	}

	public override void  Start (){
		base.Start();
		_timeToRemove=4;
	}

	public override void  WorkerReached ( Worker worker ){
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork ( Worker worker ){				
		float  tmr = 0;
		while (tmr < TimeToRemove()) {
			tmr += UnityEngine.Time.deltaTime;
			UpdateProgress(tmr / TimeToRemove());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	public override IEnumerator WorkerFinished ( Worker worker ){
		StartCoroutine(base.WorkerFinished(worker));
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		worker.WaitASec();
		StartCoroutine(DestroyBubble());
		// The method has no yield, so its body runs as soon as it is called. The empty enumerator
		// lets callers pass the result to StartCoroutine.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public virtual IEnumerator DestroyBubble (){		
		((Animator)transform.FindChild("Worked/bubble_dense").GetComponent(typeof(Animator))).SetTrigger("Destroy");		
		// The delay gives the Destroy animation time to play before the building is removed.
		yield return new WaitForSeconds(0.5f);		
		BuildingsController.instance.Delete(this);
	}

	public override int TimeToRemove (){
		return _timeToRemove;
	}

	public override int[] NeedToRemove (){
		return new int[] {0 , 0 , 0 , 5};
	}
}
