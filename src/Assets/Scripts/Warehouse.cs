/*
 * A Storage of wood: Economics gives the amount per trip, the trip's work time and the stock it
 * starts with.
 */
using UnityEngine;

[System.Serializable]
public class Warehouse : Storage {

  public override int Resource () {
    return Economics.tree();
  }

  public override int Generate () {
    return Economics.warehouse_generate;
  }

  public override int CollectTime () {
    return Economics.warehouse_collect_time;
  }

  public override int StartAmount () {
    return Economics.warehouse_start_amount;
  }
}
