/*
 * A Storage of water: Economics gives the amount per trip, the trip's work time and the stock it
 * starts with.
 */
using UnityEngine;

[System.Serializable]
public class WaterTower : Storage {

  public override int Resource () {
    return Economics.water();
  }

  public override int Generate () {
    return Economics.watertower_generate;
  }

  public override int CollectTime () {
    return Economics.watertower_collect_time;
  }

  public override int StartAmount () {
    return Economics.watertower_start_amount;
  }
}
