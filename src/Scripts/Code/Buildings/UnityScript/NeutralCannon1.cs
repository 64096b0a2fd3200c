/*
 * A neutral cannon that a worker repairs in one step. After four seconds of work, with the build
 * progress bar filling, Level rises from 0, which shows the Broken child, to 1, which shows
 * Worked.
 */
using System;
using System.Collections;

[Serializable]
public class NeutralCannon1 : Building, INeutral
{
    private int _timeToUpgrade;

    public NeutralCannon1()
    {
    }

    public override void Start()
    {
        base.Start();
        // TimeToUpgrade reads this field, so the repair lasts four seconds.
        this._timeToUpgrade = 4;
    }

    public override void Initialize()
    {
        base.AccessLevels = new int[] { 0, 1 };
        UnityEngine.Transform worked = base.transform.FindChild("Worked");
        UnityEngine.Transform broken = base.transform.FindChild("Broken");
        // The index is the level: 0 is Broken and 1 is Worked.
        base.ObjectLevels = new UnityEngine.Transform[] { broken, worked };
        base.Level = 0;
    }

    public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);
        worker.CurrentState = Worker.UnitState.WorkWood;
        this.StartCoroutine_Auto(this.ReturnAfterWork(worker));
    }

    public override IEnumerator ReturnAfterWork(Worker worker)
    {
        float timer = 0f;
        while (timer < (float)this.TimeToUpgrade())
        {
            timer += UnityEngine.Time.deltaTime;
            // This feeds the build progress bar rather than UpdateProgress; for example, after 1
            // of 4 seconds it gets 0.25.
            base.UpdateBuildProgress(timer / ((float)this.TimeToUpgrade()));
            yield return null;
        }
        this.StartCoroutine_Auto(this.WorkerFinished(worker));
    }

    public override IEnumerator WorkerFinished(Worker worker)
    {
        this.StartCoroutine_Auto(base.WorkerFinished(worker));
        base.WaitingFor = null;
        base.WaitASec(worker);
        base.Level = base.Level + 1;
        // The body runs when the method is called, so the finishing work happens at once and the
        // empty enumerator ends the coroutine.
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }

    public override int TimeToUpgrade()
    {
        return this._timeToUpgrade;
    }

    public override int[] NeedToUpgrade()
    {
        return new int[]
        {
            10,
            10,
            0,
            0
        };
    }
}
