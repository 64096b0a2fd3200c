using UnityEngine;
using System.Collections;

// The place where Aerin plants the seed of a tree of life
[System.Serializable]
public class TreeOfLife_place : Building, INeutral {
  public override void Initialize () {
    SetLevels("Broken", "Worked");
  }

  public override void AerinReached () {
    base.AerinReached();
    AerinWorks(Aerin.UnitState.Pickup);
    Inventory.instance.Del("seed");
  }

  public override void AerinFinished () {
    base.AerinFinished();
    Level = 1;
    StartCoroutine(AnimFade());
  }
}
