/*
 * A Generator of Economics.food() whose per-level costs, yields and cycle times come from the farm
 * tables in Economics.
 */
using UnityEngine;

[System.Serializable]
public class Farm : Generator {

  public override int Resource () {
    return Economics.food();
  }

  public override int[][] Cost () {
    return Economics.farm_cost;
  }

  public override int[][] Generate () {
    return Economics.farm_generate;
  }

  public override int[] GenerateTime () {
    return Economics.farm_generate_time;
  }
}
