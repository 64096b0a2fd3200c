/*
 * Neutral pickup. Once Aerin reaches it she switches to Pickup, and after one second the egg is
 * deleted, an egg is added to the inventory and, for the last egg, an all-deleted event is raised.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemEgg : Building, INeutral {
    private int _timeToUpgrade;

    public ItemEgg() {
    }

    public override void Start () {
        base.Start();
        _timeToUpgrade = 1;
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

    public override void AerinFinished () {
        base.AerinFinished();
        BuildingsController.instance.Delete(this as Building);
        // Raises ":DELETE:ALL" when exactly one object of this type is still found.
        if (FindObjectsOfType(GetType()).Length - 1 == 0)
            Tasks.instance.CheckEvent(GetType() + ":DELETE:ALL");
        Inventory.instance.Add("egg");
    }

    // Accept
    public override int TimeToUpgrade () {
        return _timeToUpgrade;
    }
    public override int[] NeedToUpgrade () {
        // Uses Economics.egg_cost, which in that table's resource order is 5 food and 5 water.
        return Economics.egg_cost;
    }
}
