using UnityEngine;
using System.Collections;

// The gryphon's home: once a worker has repaired it, the level has a gryphon
[System.Serializable]
public class Griffin : Workplace, IBlocker {

  public override void Initialize () {
    SetLevels("Broken", "Worked");
  }

  public override void UpdateLevelState () {
    base.UpdateLevelState();
    if (Level >= 1) UnitsController.instance.SetGryphon(true);
  }

  public override int TimeToRemove () {
    return Economics.griffin_upgrade_time;
  }

  public override int[] NeedToRemove () {
    return Economics.griffin_cost;
  }
}
