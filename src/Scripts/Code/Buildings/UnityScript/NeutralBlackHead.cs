/*
 * A neutral building that only Aerin upgrades. When she arrives she switches to speaking, and a
 * coroutine fills the progress bar over four seconds. After that, the level rises by one and a
 * pearl is removed from the inventory.
 */
using System;
using System.Collections;

[Serializable]
public class NeutralBlackHead : Building, INeutral
{
    private int _timeToUpgrade;

    public NeutralBlackHead()
    {
    }

    public override void Start()
    {
        base.Start();
        // TimeToUpgrade reads this field, so ReturnAfterWork runs for four seconds of frame time.
        this._timeToUpgrade = 4;
    }

    public override void Initialize()
    {
        base.Initialize();
        base.Level = 0;
        base.AccessLevels = new int[] { 0, 1 };
        base.Model3d = true;
    }

    public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Speak;
        this.StartCoroutine_Auto(this.ReturnAfterWork());
    }

    public override IEnumerator ReturnAfterWork()
    {
        float timer = 0f;
        while (timer < (float)this.TimeToUpgrade())
        {
            timer += UnityEngine.Time.deltaTime;
            // Progress is elapsed time over total time; for example, 2 of 4 seconds gives 0.5.
            base.UpdateProgress(timer / ((float)this.TimeToUpgrade()));
            yield return null;
        }
        this.AerinFinished();
    }

    public override void AerinFinished()
    {
        base.AerinFinished();
        base.Level = base.Level + 1;
        Inventory.instance.Del("pearl");
    }

    public override int TimeToUpgrade()
    {
        return this._timeToUpgrade;
    }

    public override int[] NeedToUpgrade()
    {
        return new int[4];
    }
}
