/*
 * A neutral column whose two levels are its "Worked" and "Broken" children. A worker works at it
 * for four seconds while progress is shown. WorkerFinished then raises Level and starts AnimFade,
 * which crossfades from the previous level's object to the new one. The upgrade costs 4 in each of
 * the second and third cost entries.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralColumn : Building,INeutral {

	public NeutralColumn () {}

	public override void Start () {
		base.Start ();
	}
	
	public override void Initialize () {
		AccessLevels=new int[] {0,1};
		Transform lvl1 = transform.FindChild("Worked"),
						lvl2 = transform.FindChild("Broken");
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
	
	/// <summary>
	/// The crossfade covers both tk2dSprite and SpriteRenderer components, inactive ones included,
	/// so either sprite system in the level objects fades. The old object is switched on first so
	/// its fade-out can be seen, and it is switched off once the loop ends.
	/// </summary>
	public override IEnumerator AnimFade () {
		// Level must already be raised, as WorkerFinished does before starting this coroutine.
		// After the first upgrade, l1 is 0 (Worked) and l2 is 1 (Broken).
		var l1 = Level-1;
		var l2 = Level;
		ObjectLevels[l1].active = true;
		var broken = ObjectLevels[l1].GetComponentsInChildren(typeof(tk2dSprite),true);
		var worked = ObjectLevels[l2].GetComponentsInChildren(typeof(tk2dSprite),true);
		var broken_ = ObjectLevels[l1].GetComponentsInChildren(typeof(SpriteRenderer),true);
		var worked_ = ObjectLevels[l2].GetComponentsInChildren(typeof(SpriteRenderer),true);
		tk2dSprite spr = null;SpriteRenderer spr_ = null;
		var tmr = (float)0;
		while(tmr<1) {
			tmr += Time.deltaTime;
			foreach(Component item in broken) {
				spr = (tk2dSprite)item;
				Color col = spr.color;
				col.a = 1-tmr;
				spr.color = col;
			}
			foreach(Component item in worked) {
				spr = (tk2dSprite)item;
				Color col = spr.color;
				col.a = tmr;
				spr.color = col;
			}
			foreach(Component item in broken_) {
				spr_ = (SpriteRenderer)item;
				Color col = spr_.color;
				col.a = 1-tmr;
				spr_.color = col;
			}
			foreach(Component item in worked_) {
				spr_ = (SpriteRenderer)item;
				Color col = spr_.color;
				col.a = tmr;
				spr_.color = col;
			}
			yield return null;
		}
		ObjectLevels[l1].active = false;
	}
	
	public override IEnumerator WorkerFinished (Worker worker) {
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.WaitASec();
		Level++;
		StartCoroutine(AnimFade());
		return new object[0].GetEnumerator();
	}
	
	public override int TimeToUpgrade () {
		return 4; 
	}
	
	public override int[] NeedToUpgrade () {
		return new int[]{0,4,4,0};
	}
	
}
