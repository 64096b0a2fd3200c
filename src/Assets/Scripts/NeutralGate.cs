/*
 * A gate that opens once Aerin reaches it. She switches to speaking, a one-second progress bar
 * fills and the gate key is removed from the inventory. On completion the gate goes from the
 * Closed model to the Opened model, and a map mask under Level23 is shown and placed beside the
 * gate. The upgrade costs nothing.
 */
using UnityEngine;

[System.Serializable]
public class NeutralGate : Building, INeutral
{
    private int _timeToUpgrade;
    public bool showcutscene = false;

    public NeutralGate() : base() { }

    public override void Start()
    {
        base.Start();
        _timeToUpgrade = 1;
    }

    public override void Initialize()
    {
        AccessLevels = new[] { 0, 1 };

        Transform zero = transform.FindChild("Closed");
        Transform one = transform.FindChild("Opened");

        // The index is the level; only levels 0 and 1 have a model.
        ObjectLevels = new[] { zero, one, null, null};
        Level = 0;
        LevelMax = MaxAccessLevels;
    }

    // если вдруг грузится со ствола кат-сцена просмотрена
    public virtual void ShowCutScene()
    {
        showcutscene = true;
        CinemaController.instance.Show("killallmonsters");
    }

    public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Speak; // скажет нечто загадочное
        StartCoroutine(ReturnAfterWork());
        Inventory.instance.Del("gatekey");
    }

    public override System.Collections.IEnumerator ReturnAfterWork()
    {
        float tmr = 0;
        // tmr / 1 runs from 0 to at least 1, so the bar fills in about one second of game time
        // before AerinFinished runs.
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
        Level = 1;

        Transform mask2 = LevelController.instance.transform.FindChild("Map/Level23/mask");

        if (mask2)
        {
            mask2.parent.active = true;
            mask2.active = true;
            // The mask is placed relative to the gate's local position, 142 units left and 96 up,
            // at a fixed depth.
            mask2.localPosition = new Vector3(transform.localPosition.x - 142, transform.localPosition.y + 96, -260);
        }
    }

    public override int TimeToUpgrade()
    {
        return _timeToUpgrade;
    }

    public override int[] NeedToUpgrade()
    {
        return new[] { 0, 0, 0, 0 };
    }
}
