/*
 * Fills in the Generator base with wood as its resource and the sawmill's cost, output and time
 * tables from Economics.
 */
using UnityEngine;

[System.Serializable]
public class Sawmill : Generator {

  public override int Resource () {
    return Economics.tree();
  }

  public override int[][] Cost () {
    return Economics.sawmill_cost;
  }

  public override int[][] Generate () {
    return Economics.sawmill_generate;
  }

  public override int[] GenerateTime () {
    return Economics.sawmill_generate_time;
  }
}
