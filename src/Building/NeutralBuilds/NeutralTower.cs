/*
 * Runs a neutral tower that a Worker restores. The tower type picks which of two tower variants is
 * shown under both the Broken and Worked children. WorkerReached sets the worker to WorkWood and
 * starts a timed coroutine. When it ends, WorkerFinished clears WaitingFor, raises Level and
 * starts AnimFade, which cross-fades ObjectLevels[0] out and ObjectLevels[1] in.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class NeutralTower : Building, INeutral {
    int _towertype = 0;

    // Use this for initialization
    public override void Start() {
        base.Start();
    }

    //--------------------------------------------------
    public virtual int NeutralTowerType {
        get { return _towertype; }
        // Toggles variants by child name: 0 shows tower1, 1 shows tower2, and any other value
        // hides both under each parent.
        set {
            _towertype = value;
            var broken1 = transform.FindChild("Broken/tower1");
            var worked1 = transform.FindChild("Worked/tower1");
            var broken2 = transform.FindChild("Broken/tower2");
            var worked2 = transform.FindChild("Worked/tower2");

            broken1.active = _towertype == 0;
            worked1.active = _towertype == 0;
            broken2.active = _towertype == 1;
            worked2.active = _towertype == 1;
        }
    }

    //--------------------------------------------------
    public override void Initialize() {
        AccessLevels = new[] { 0, 1 };

        // Index 0 is the child named Worked and index 1 the one named Broken, so the fade after
        // the first upgrade goes from Worked to Broken.
        var level0 = transform.FindChild("Worked");
        var level1 = transform.FindChild("Broken");
        ObjectLevels = new[] { level0, level1 };
        Level = 0;
        LevelMax = MaxAccessLevels;
    }

    public override void WorkerReached(Worker worker) {
        base.WorkerReached(worker);

        worker.CurrentState = Worker.UnitState.WorkWood;

        // Can action
        StartCoroutine(ReturnAfterWork(worker));
    }

    public override IEnumerator ReturnAfterWork(Worker worker) {
        float tmr = 0;
        // Runs the full TimeToUpgrade of 4 seconds; at 2 seconds the progress passed on is 2 / 4 =
        // 0.5.
        while (tmr < this.TimeToUpgrade()) {
            tmr += Time.deltaTime;
            UpdateProgress(tmr / this.TimeToUpgrade());
            yield return null;
        }

        StartCoroutine(WorkerFinished(worker));
    }

    public override IEnumerator AnimFade() {
        // WorkerFinished raises Level before starting this, so after the first upgrade it fades
        // index 0 out and index 1 in over about one second of frame time.
        var currLevel = Level - 1;
        var newLevel = Level;
        ObjectLevels[currLevel].active = true;

        var broken = ObjectLevels[currLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        var worked = ObjectLevels[newLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        var broken_ = ObjectLevels[currLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
        var worked_ = ObjectLevels[newLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);

        tk2dSprite spr = null;
        SpriteRenderer spr_ = null;
        float tmr = 0;
        while (tmr < 1) {
            tmr += Time.deltaTime;

            foreach (tk2dSprite brokenSprite in broken) {
                spr = brokenSprite;
                spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, 1 - tmr);
            }
            foreach (tk2dSprite workedSprite in worked) {
                spr = workedSprite;
                spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, tmr);
            }
            foreach (SpriteRenderer brokenRenderer in broken_) {
                spr_ = brokenRenderer;
                spr_.color = new Color(spr_.color.r, spr_.color.g, spr_.color.b, 1 - tmr);
            }
            foreach (SpriteRenderer workedRenderer in worked_) {
                spr_ = workedRenderer;
                spr_.color = new Color(spr_.color.r, spr_.color.g, spr_.color.b, tmr);
            }
            yield return null;
        }

        ObjectLevels[currLevel].active = false;
    }

    /// <summary>
    /// Not an iterator: the body runs as soon as WorkerFinished is called, and the returned empty
    /// enumerator makes the caller's StartCoroutine end at once.
    /// </summary>
    public override IEnumerator WorkerFinished(Worker worker) {
        // The base version is started as its own coroutine so that it runs beside this method's
        // immediate work.
        StartCoroutine(base.WorkerFinished(worker));

        WaitingFor = null;
        worker.WaitASec();
        Level++;
        StartCoroutine(AnimFade());

        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override int TimeToUpgrade() {
        return 4;
    }

    public override int[] NeedToUpgrade() {
        return new[] { 10, 10, 0, 0 };
    }
}
