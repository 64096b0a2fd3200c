/*
 * A neutral gate with access levels 0 and 1 and no per-level objects. A worker who reaches it
 * works for four seconds while progress is shown. Level then rises to 1, which sets the child
 * Animator's "broken" flag and shows the "fx" child. The upgrade needs 10 in each of the first two
 * cost entries.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralCastleGate : Building,INeutral {
	
	public NeutralCastleGate () {}

	public override void Start () {
		base.Start ();
	}
	
	public override void Initialize () {
		AccessLevels=new int[] {0,1};
		ObjectLevels=null;
		Level=0;
		LevelMax = MaxAccessLevels;		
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
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished (worker));
	}
	
	public override void UpdateLevelState () {
		base.UpdateLevelState ();
		((Animator)GetComponentInChildren(typeof(Animator))).SetBool("broken", Level==1);
		transform.FindChild("fx").active = Level==1;
	}
	
	public override IEnumerator WorkerFinished (Worker worker) {
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.WaitASec();
		Level++;
		return new object[0].GetEnumerator();
	}
	
	public override int TimeToUpgrade () {
		return 4; 
	}
	
	public override int[] NeedToUpgrade () {
		return new int[]{10,10,0,0};
	}
	
}
