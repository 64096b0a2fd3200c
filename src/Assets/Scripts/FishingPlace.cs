/*
 * A Storage of Economics.food() whose generated amount, collect time and start amount come from
 * the fishingplace values in Economics.
 */
using UnityEngine;

[System.Serializable]
public class FishingPlace : Storage {

  public override int Resource () {
    return Economics.food();
  }

  public override int Generate () {
    return Economics.fishingplace_generate;
  }

  public override int CollectTime () {
    return Economics.fishingplace_collect_time;
  }

  public override int StartAmount () {
    return Economics.fishingplace_start_amount;
  }
}
