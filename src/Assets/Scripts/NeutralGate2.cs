/*
 * A gate that needs several visits from Aerin. Each visit runs a four-second progress bar and
 * raises the level by one. Only at level 3 does the Opened model show and the Level33 map mask
 * appear. NeedToUpgrade gives the cost of the next visit from the current level.
 */
using UnityEngine;

[System.Serializable]
public class NeutralGate2 : Building, INeutral
{
    private int _timeToUpgrade;
    public bool showcutscene = false;

    public NeutralGate2() : base() { }

    public override void Start()
    {
        base.Start();
        _timeToUpgrade = 4;
    }

    public override void Initialize()
    {
        AccessLevels = new[] { 0, 1, 2, 3 };

        Transform zero = transform.FindChild("Closed");
        Transform one = transform.FindChild("Opened");

        // Levels 0 to 2 all show Closed, so the gate looks unchanged until the third finished
        // visit.
        ObjectLevels = new[] { zero, zero, zero, one };
        Level = 0;
        LevelMax = MaxAccessLevels;
    }

    public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Speak;  // скажет нечто загадочное
        StartCoroutine(ReturnAfterWork());
    }

    public override System.Collections.IEnumerator ReturnAfterWork()
    {
        float tmr = 0;
        while (tmr < TimeToUpgrade())
        {
            tmr += Time.deltaTime;
            UpdateProgress(tmr / TimeToUpgrade());
            yield return null;
        }

        AerinFinished();
    }

    public override void AerinFinished()
    {
        base.AerinFinished();
        Level += 1;

        // Levels 1 and 2 stop here; the mask is revealed only on the step to level 3.
        if (Level < 3) return;

        Transform mask2 = LevelController.instance.transform.FindChild("Map/Level33/mask");

        if (mask2)
        {
            mask2.parent.active = true;
            mask2.active = true;
        }
    }

    public override int TimeToUpgrade()
    {
        return _timeToUpgrade;
    }

    public override int[] NeedToUpgrade()
    {
        switch (Level)
        {
            case 0:
                return new[] { 0, 0, 10, 10 };
            case 1:
                return new[] { 0, 0, 0, 10 };
            case 2:
                return new[] { 0, 0, 0, 10 };
        }
        // At level 3 or above there is no further upgrade, so callers get null.
        return null;
    }
}
