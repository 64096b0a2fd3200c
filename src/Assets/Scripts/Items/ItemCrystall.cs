/*
 * Neutral building that starts locked with a pulsing light. When Aerin reaches it she switches to
 * Pickup, and after one second it rises a level, raises its delete event and shows the crystal
 * window.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemCrystall : Building, INeutral {
    private int _timeToUpgrade;

    public ItemCrystall() {
    }

    public override void Start () {
        base.Start();
        // Available levels of this building
        AccessLevels = new int[] {0,1}; // 0 - locked, 1 - ready to work, 2.. work levels
        _timeToUpgrade = 1;
        Level = 0; // locked
        StartCoroutine(Anim());
    }

    public virtual IEnumerator Anim () {
        tk2dSprite spr = (transform.FindChild("Worked/light").GetComponent(typeof(tk2dSprite)) as tk2dSprite);
        // The pulse stops once Level leaves 0. Alpha swings between 0 and 1 with a period of about
        // 1.26 s.
        while (Level == 0) {
            float a = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 5) * 0.5f;
            Color c = spr.color;
            c.a = a;
            spr.color = c;
            yield return null;
        }
    }

    public override void AerinReached () {
        base.AerinReached();
        Aerin a = UnitsController.instance.MyAerin;
        a.CurrentState = Aerin.UnitState.Pickup;
        StartCoroutine(ReturnAfterWork());
    }

    public virtual IEnumerator ReturnAfterWork () {
        yield return new WaitForSeconds(TimeToUpgrade());
        AerinFinished();
    }

    public override void UpdateLevelState() {
        base.UpdateLevelState();
        // The image and light show only while locked, so reaching level 1 hides both.
        transform.FindChild("Worked/img").gameObject.active     = Level == 0; // If it locked
        transform.FindChild("Worked/light").gameObject.active   = Level == 0; // If it locked
    }

    public override void AerinFinished () {
        base.AerinFinished();
        // Goes from 0 to 1 here; AccessLevels lists only 0 and 1.
        Level = Level + 1;
        // The event key is the runtime type name plus ":DELETE", e.g. "ItemCrystall:DELETE".
        Tasks.instance.CheckEvent(GetType() + ":DELETE");
        StartCoroutine(windowCrystall.instance.ShowCrystall(3));
    }

    // Accept
    public override int TimeToUpgrade () {
        return _timeToUpgrade;
    }
    public override int[] NeedToUpgrade () {
        return new int[] {0,0,0,0};
    }
}
