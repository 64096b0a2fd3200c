using UnityEngine;
using System.Collections;

// A dead tree: a worker waters it back to life, or Aerin when it wears a ribbon (Lenta)
[System.Serializable]
public class TreeOfLife : Workplace, IBlocker {
  public bool Lenta = false;

  public override void Initialize () {
    SetLevels("Broken", "Worked");
  }

  public override int TimeToRemove () {
    return Economics.treeoflife_upgrade_time;
  }

  public override int[] NeedToRemove () {
    return Economics.treeoflife_cost;
  }
}
