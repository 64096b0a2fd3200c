/*
 * Handles a neutral building that changes from a broken look to a worked look after a worker
 * spends time on it. WorkerReached puts the worker in the wood-work state and starts
 * ReturnAfterWork. That coroutine reports progress every frame for TimeToUpgrade seconds and then
 * calls WorkerFinished. WorkerFinished raises Level by one and starts AnimFade, which cross-fades
 * the sprites of ObjectLevels[Level-1] into those of ObjectLevels[Level]. PipeType chooses which
 * of three pipe variants is visible.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralSewer : Building, INeutral {

    private int _pipetype;

    public override void Start() {
        base.Start();
    }

    public virtual int PipeType {
        get { return _pipetype; }
        // Each pipe is switched on in both Broken and Worked, so the chosen variant still shows
        // after the fade. A value outside 0 to 2 hides all six pipes.
        set {
            _pipetype = value;
            transform.FindChild("Broken/pipe1").active = _pipetype == 0;
            transform.FindChild("Worked/pipe1").active = _pipetype == 0;

            transform.FindChild("Broken/pipe2").active = _pipetype == 1;
            transform.FindChild("Worked/pipe2").active = _pipetype == 1;

            transform.FindChild("Broken/pipe3").active = _pipetype == 2;
            transform.FindChild("Worked/pipe3").active = _pipetype == 2;
        }
    }
	
	public override void Initialize() {
		AccessLevels = new int[] {0, 1};
		Transform worked = transform.FindChild("Worked");
		Transform broken = transform.FindChild("Broken");
		// The array index matches Level: 0 is Broken and 1 is Worked. AnimFade depends on this
		// order.
		ObjectLevels = new Transform[] {broken, worked};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void WorkerReached(Worker worker) {
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}

	
	public override IEnumerator ReturnAfterWork(Worker worker) {
		float tmr = 0;
		// With TimeToUpgrade at 5, progress rises from about 0 to 1 over about 5 seconds. The last
		// frame can overshoot 1 slightly.
		while (tmr<TimeToUpgrade()) {
			tmr += Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override IEnumerator AnimFade() {
		// Run this only after Level has been incremented. Then l0 is the level being left and l1
		// is the level being entered.
		int l0 = Level-1;
		int l1 = Level;
		ObjectLevels[l0].active = true;
		
		var broken = ((Transform)ObjectLevels[l0]).GetComponentsInChildren(typeof(tk2dSprite), true);
		var worked = ((Transform)ObjectLevels[l1]).GetComponentsInChildren(typeof(tk2dSprite), true);
		
		var broken_ = ((Transform)ObjectLevels[l0]).GetComponentsInChildren(typeof(SpriteRenderer), true);
		var worked_ = ((Transform)ObjectLevels[l1]).GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		float tmr = 0;
		// The two sets of sprites fade in opposite directions. For example, at tmr 0.25 the broken
		// sprites have alpha 0.75 and the worked sprites have 0.25.
		while (tmr<1) {
			tmr+=Time.deltaTime;
			
			foreach(tk2dSprite spr_dw in broken) {
				spr = spr_dw;
				Color b = spr.color;
				b.a = 1-tmr;
				spr.color = b;
			}
			
			foreach(tk2dSprite spr_upd in worked) {
				spr = spr_upd;
				Color b = spr.color;
				b.a = tmr;
				spr.color = b;
			}
			
			foreach(SpriteRenderer _spr_dw in broken_) {
				spr_ = _spr_dw;
				Color b = spr_.color;
				b.a = 1-tmr;
				spr_.color = b;
			}
			
			foreach(SpriteRenderer _spr_upd in worked_) {
				spr_ = _spr_upd;
				Color b = spr_.color;
				b.a = tmr;
				spr_.color = b;
			}
			yield return null;
		}
		
		// The old level is hidden after the fade, and its faded alpha is left as it is.
		ObjectLevels[l0].active = false;
	}

	public override IEnumerator WorkerFinished (Worker worker) {
		// This method contains no yield, so its body runs as soon as it is called. The empty
		// enumerator it returns ends at once when it is started as a coroutine.
		StartCoroutine(base.WorkerFinished(worker));	
		WaitingFor = null;
		worker.WaitASec();
		Level+=1;
		StartCoroutine(AnimFade());
		return new object[0].GetEnumerator();
	}
	
	public override int TimeToUpgrade() {
		return 5;
	}
	
	public override int[] NeedToUpgrade() {
		return new[] {10, 15, 10, 0};
	}
	

}
