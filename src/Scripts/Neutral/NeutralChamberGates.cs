/*
 * A neutral gate whose two levels are its "Closed" and "Opened" children. A worker works at it for
 * four seconds while progress is shown. WorkerFinished then raises Level and fades out the castle
 * sprite under the level 8 map. The upgrade costs 8 in the second cost entry and 12 in the third.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralChamberGates : Building,INeutral {

	public NeutralChamberGates () {}
	
	public override void Initialize () {
		AccessLevels=new int[] {0,1};
		Transform lvl1 = transform.FindChild("Closed"),
						lvl2 = transform.FindChild("Opened");
		ObjectLevels=new Transform[] {lvl1,lvl2};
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
	
	public override IEnumerator WorkerFinished (Worker worker) {
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		Level++;
		StartCoroutine(showCastle());
		WaitASec(worker);
		return new object[0].GetEnumerator();
	}

	public virtual IEnumerator showCastle () {
		var spr = (SpriteRenderer)LevelController.instance.transform.FindChild("Map/level8/castle").GetComponent(typeof(SpriteRenderer));
		var tmr = (float)0;
		// Alpha falls linearly from 1 over about one second. The last frame can push tmr past 1,
		// so after the loop alpha is pinned to exactly 0.
		while(tmr<1) {
			tmr += Time.deltaTime;
			Color col = spr.color;
			col.a = 1-tmr;
			spr.color = col;
			yield return null;
		}
		Color last = spr.color;
		last.a = 0;
		spr.color = last;
	}
	
	public override int TimeToUpgrade () {
		return 4; 
	}
	
	public override int[] NeedToUpgrade () {
		return new int[]{0,8,12,0};
	}
	
}
