/*
 * Fills in the Generator base with crystall as its resource and the mine's cost, output and time
 * tables, all from Economics.
 */
using UnityEngine;

[System.Serializable]
public class Mine : Generator {

  public override int Resource () {
    return Economics.crystall();
  }

  public override int[][] Cost () {
    return Economics.mine_cost;
  }

  public override int[][] Generate () {
    return Economics.mine_generate;
  }

  public override int[] GenerateTime () {
    return Economics.mine_generate_time;
  }
}
