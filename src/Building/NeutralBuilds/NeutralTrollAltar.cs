/*
 * Runs a neutral altar that Aerin visits in the Pickup state. After a timed wait it raises Level,
 * with no fade between stage objects. The altar type chooses which of two back sprites under
 * Worked is shown.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralTrollAltar : Building, INeutral {
    private int _timeToUpgrade;
    private AltarType _altarType;

    // Use this for initialization
    public NeutralTrollAltar() {
        _altarType = AltarType.t1;
    }

    //--------------------------------------------------
    public override void Start() {
        base.Start();
        _timeToUpgrade = 4;
        // Reassigning through the setter applies the child visibility for the type set in the
        // constructor, now that transform lookups are possible.
        altarType = _altarType;
    }

    //--------------------------------------------------
    public override void Initialize() {
        Level = 0;
        AccessLevels = new[] { 0, 1 };
    }

    //--------------------------------------------------
    public virtual AltarType altarType {
        get { return _altarType; }
        set {
            _altarType = value;
            var t1 = transform.FindChild("Worked/back1");
            var t2 = transform.FindChild("Worked/back2");

            t1.active = _altarType == AltarType.t1;
            t2.active = _altarType == AltarType.t2;
        }
    }

    //--------------------------------------------------
    public override void AerinReached() {
        base.AerinReached();
        var _aerin = UnitsController.instance.MyAerin;
        _aerin.CurrentState = Aerin.UnitState.Pickup;

        // Can action
        StartCoroutine(ReturnAfterWork());
    }

    public override IEnumerator ReturnAfterWork() {
        float tmr = 0;
        // The duration comes from _timeToUpgrade, which Start sets; before Start it is 0, so the
        // loop is skipped and Aerin finishes at once.
        while (tmr < TimeToUpgrade()) {
            tmr += Time.deltaTime;
            UpdateProgress(tmr / TimeToUpgrade());
            yield return null;
        }

        AerinFinished();
    }

    public override void AerinFinished() {
        base.AerinFinished();
        Level++;
    }

    public override int TimeToUpgrade() {
        return _timeToUpgrade;
    }

    public override int[] NeedToUpgrade() {
        // The same cost of 5 in each of the four slots applies at every level.
        return new[] { 5, 5, 5, 5 };
    }

    //--------------------------------------------------
    [System.Serializable]
    public enum AltarType {
        t1,
        t2
    }
}
