/*
 * A neutral building that a worker mines for cannonballs. When a worker arrives it is set working,
 * and a coroutine fills build progress over two seconds. WorkerFinished then adds one cannonball
 * to the inventory and deletes the building once its stock, 16 by default, reaches zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralCannonBullets : Building,INeutral {

	[System.NonSerialized]
	public static int bulletsBlocked = 0;
	private int _timeToUpgrade;
	public int balls;

	public NeutralCannonBullets () {
		balls = 16;
	}
	
	public override void Start () {
		base.Start ();
		
		_timeToUpgrade = 2;
		// Start resets this static counter, which every instance shares, to zero.
		bulletsBlocked = 0;
	}
	
	public override void WorkerReached (Worker worker) {
		base.WorkerReached (worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override IEnumerator ReturnAfterWork (Worker worker) {
		var tmr = (float)0;
		while(tmr<TimeToUpgrade()) {
			tmr += Time.deltaTime;
			UpdateBuildProgress(tmr/TimeToUpgrade());
			
			yield return null;
		}
		StartCoroutine(WorkerFinished (worker));
	}
	
	public override IEnumerator WorkerFinished (Worker worker) {
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		balls --;
		Inventory.instance.Add("cannonbullet");
		// The check is for exactly zero, so the building is deleted on the take that empties its
		// stock.
		if(balls == 0) BuildingsController.instance.Delete(this);
		WaitASec(worker);
		return new object[0].GetEnumerator();
	}
	
	public override int TimeToUpgrade () {
		return _timeToUpgrade; 
	}
	
	public override int[] NeedToUpgrade () {
		return new int[]{0,0,0,0};
	}
	
}
