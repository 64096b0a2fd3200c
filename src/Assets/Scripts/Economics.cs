/*
 * Static balance tables for buildings: per-resource costs, production amounts and times, and
 * timings for collectors, upgrades and blockers. Resource arrays hold four counts, and tree(),
 * food(), crystall() and water() return their indices. Jagged tables hold one such row per index,
 * and row 0 is all zeros in every jagged table except basebuilding_limits. Every field is a
 * public, non-readonly static, so no instance is needed, and a change made by any code is seen by
 * all readers.
 */
using UnityEngine;

[System.Serializable]
public class Economics : MonoBehaviour {

    public Economics() {
    }

    /// <summary>
    /// Example: row 3 costs 10 tree and 10 crystalls; rows 0 and 1 cost nothing.
    /// </summary>
    public static int[][] basebuilding_cost = new int[][] {new int[] {0,0,0,0}, new int[] {0,0,0,0}, new int[] {5,0,5,0}, new int[] {10,0,10,0}};
    /// <summary>
    /// Three rows of equal limits for all four resources: 7, 17 and 37.
    /// </summary>
    public static int[][] basebuilding_limits = new int[][] {new int[] {7,7,7,7}, new int[] {17,17,17,17}, new int[] {37,37,37,37}};

    // L0   0 tree  1 food 2 crystalls  3 water

    // Sawmill

    public static int[][] sawmill_cost            = new int[][] {new int[] {0,0,0,0}, new int[] {4,0,4,0}, new int[] {5,0,5,0}, new int[] {7,0,7,0}};
    /// <summary>
    /// Sawmill rows yield only tree, rising 1, 2, 3 from row 1. The matching generate_time is 10
    /// for each working row and 0 for row 0.
    /// </summary>
    public static int[][] sawmill_generate        = new int[][] {new int[] {0,0,0,0}, new int[] {1,0,0,0}, new int[] {2,0,0,0}, new int[] {3,0,0,0}};
    public static int[] sawmill_generate_time     = new int[] {0,     10,     10,     10};

    // Farm

    public static int[][] farm_cost               = new int[][] {new int[] {0,0,0,0}, new int[] {5,0,0,5}, new int[] {6,0,0,6}, new int[] {8,0,0,8}};
    /// <summary>
    /// Farm rows yield only food: farm_generate[2][food()] is 2.
    /// </summary>
    public static int[][] farm_generate           = new int[][] {new int[] {0,0,0,0}, new int[] {0,1,0,0}, new int[] {0,2,0,0}, new int[] {0,3,0,0}};
    public static int[] farm_generate_time        = new int[] {0,     10,     10,     10};

    // Mine

    public static int[][] mine_cost               = new int[][] {new int[] {0,0,0,0}, new int[] {10,0,0,0}, new int[] {12,0,0,0}, new int[] {15,0,0,0}};
    /// <summary>
    /// The mine yields only crystalls, and mine_cost charges only tree.
    /// </summary>
    public static int[][] mine_generate           = new int[][] {new int[] {0,0,0,0}, new int[] {0,0,1,0}, new int[] {0,0,2,0}, new int[] {0,0,3,0}};
    public static int[] mine_generate_time        = new int[] {0,     10,     10,    10};

    // Well
    public static int[][] well_cost               = new int[][] {new int[] {0,0,0,0}, new int[] {4,0,4,0}, new int[] {5,0,5,0}, new int[] {7,0,7,0}};
    /// <summary>
    /// The well yields only water and uses the same cost rows as the sawmill.
    /// </summary>
    public static int[][] well_generate           = new int[][] {new int[] {0,0,0,0}, new int[] {0,0,0,1}, new int[] {0,0,0,2}, new int[] {0,0,0,3}};
    public static int[] well_generate_time        = new int[] {0,     10,     10,     10};

    /// <summary>
    /// Use these as the inner index, e.g. well_cost[1][crystall()] = 4.
    /// </summary>
    public static int tree() {return 0;}
    public static int food() {return 1;}
    public static int crystall() {return 2;}
    public static int water() {return 3;}

    // Fishingplace
    public static int fishingplace_generate = 5;
    /// <summary>
    /// The four collector buildings in this group have identical values: generate 5, collect time
    /// 4, start amount 25.
    /// </summary>
    public static int fishingplace_collect_time = 4;
    public static int fishingplace_start_amount = 25;

    // Warehouse
    public static int warehouse_generate = 5;
    public static int warehouse_collect_time = 4;
    public static int warehouse_start_amount = 25;

    // Minelarge
    public static int minelarge_generate = 5;
    public static int minelarge_collect_time = 4;
    public static int minelarge_start_amount = 25;

    // Watertower
    public static int watertower_generate = 5;
    public static int watertower_collect_time = 4;
    public static int watertower_start_amount = 25;

    // Griffin
    public static int[] griffin_cost = new int[] {0,5,0,5};
    /// <summary>
    /// The griffin costs 5 food and 5 water.
    /// </summary>
    public static int griffin_upgrade_time = 4;

    // TreeOfLife
    public static int[] treeoflife_cost = new int[] {0,0,3,8};
    public static int treeoflife_upgrade_time = 4;

    // generators
    public static int renewable_generate_time = 40;
    /// <summary>
    /// Renewable generators yield 2 per generate time of 40.
    /// </summary>
    public static int renewable_generate = 2;

    // Action Building
    public static int[] blocker_monster_cost = new int[] {0,2,4,0};
    /// <summary>
    /// Blocker costs use the same resource order. The bridge is the dearest at 12 tree and 8 food.
    /// </summary>
    public static int[] blocker_bridge_cost = new int[] {12,8,0,0};
    public static int[] blocker_stone_cost = new int[] {0,5,0,0};
    public static int[] blocker_pit_cost = new int[] {5,0,0,0};
    public static int[] blocker_marsh_cost = new int[] {5,0,0,0};
    public static int[] blocker_fire_cost = new int[] {0,0,0,5};
    public static int[] blocker_bigstone_cost = new int[] {0,5,5,0};
    public static int[] blocker_bigmonster_cost = new int[] {0,4,8,0};
    public static int[] blocker_bulksticks_cost = new int[] {0,0,5,0};
    public static int[] blocker_bulkstone_cost = new int[] {5,0,0,0};
    public static int[] blocker_bigcrystall_cost = new int[] {5,0,5,0};

    // Chapter 1 
    public static int[][] lighthouse_cost = new int[][] {new int[] {0,0,0,0}, new int[] {10,10,0,0}, new int[] {0,10,0,10}, new int[] {0,0,20,0}};
    /// <summary>
    /// Chapter 1 objects mostly have a single cost row, but lighthouse_cost changes per row, e.g.
    /// row 3 needs 20 crystalls.
    /// </summary>
    public static int[] druidsaltar_cost = new int[] {0,0,5,0};
    public static int[] stonegiant_cost = new int[] {0,10,0,10};
    public static int[] icecube_cost = new int[] {0,20,20,0};
    public static int[] egg_cost = new int[] {0,5,0,5};
    public static int[] hangrywolf_cost = new int[] {5,5,0,5};
    public static int[] nest_cost = new int[] {5,5,5,5};
    public static int[] snowball_cost = new int[] {0,20,0,20};
    public static int[] mill_cost = new int[] {15,20,20,20};
    public static int[] icewaterfall_cost = new int[] {0,0,20,20};
    public static int[] airballoon_cost = new int[] {10,15,10,0};
    /// <summary>
    /// Pond rows cost only water: 10, 15 and 20.
    /// </summary>
    public static int[][] pond_cost = new int[][] {new int[] {0,0,0,0}, new int[] {0,0,0,10}, new int[] {0,0,0,15}, new int[] {0,0,0,20}};
    /// <summary>
    /// Dam rows 1 to 3 each cost 20 food.
    /// </summary>
    public static int[][] dam_cost = new int[][] {new int[] {0,0,0,0}, new int[] {0,20,0,0}, new int[] {0,20,0,0}, new int[] {0,20,0,0}};

    public static int[] geyser_cost = new int[] {10,10,0,0};
    public static int[] roots_cost = new int[] {0,0,10,12};
    public static int[] ship_cost = new int[] {10,10,0,10};
    public static int[] ogr_cost = new int[] {0,8,12,0};
    public static int[] darkcrystall_cost = new int[] {0,8,12,0};
    /// <summary>
    /// Lava well row 1 costs 10 crystalls and 10 water; later rows cost 10 water only.
    /// </summary>
    public static int[][] welllava_cost = new int[][] {new int[] {0,0,0,0}, new int[] {0,0,10,10}, new int[] {0,0,0,10}, new int[] {0,0,0,10}};
    public static int[] chains_cost = new int[] {0,10,0,0};
    public static int[] reddragon_cost = new int[] {0,5,10,0};
    /// <summary>
    /// parents_cost and shell_cost hold the same values, as do ogr_cost and darkcrystall_cost.
    /// </summary>
    public static int[] parents_cost = new int[] {0,10,20,20}; 
    public static int[] mortess_cost = new int[] {10,10,5,0};
    public static int[] shell_cost = new int[] {0,10,20,20};
}
