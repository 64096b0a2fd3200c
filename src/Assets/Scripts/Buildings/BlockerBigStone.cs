/*
 * A Blocker cleared for blocker_bigstone_cost, the price BlockerBigStone2 also uses.
 */
using UnityEngine;

[System.Serializable]
public class BlockerBigStone : Blocker, IBlocker {
	public override int[] NeedToRemove () {
		return Economics.blocker_bigstone_cost;
	}
}
