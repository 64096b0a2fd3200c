/*
 * A Storage of crystalls: Economics gives the amount taken per trip, the trip's work time and the
 * stock it starts with.
 */
using UnityEngine;

[System.Serializable]
public class MineLarge : Storage {

  public override int Resource () {
    return Economics.crystall();
  }

  public override int Generate () {
    return Economics.minelarge_generate;
  }

  public override int CollectTime () {
    return Economics.minelarge_collect_time;
  }

  public override int StartAmount () {
    return Economics.minelarge_start_amount;
  }
}
