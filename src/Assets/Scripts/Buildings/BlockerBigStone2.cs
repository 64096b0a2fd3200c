/*
 * Same as BlockerBigStone: a Blocker priced at blocker_bigstone_cost.
 */
using UnityEngine;

[System.Serializable]
public class BlockerBigStone2 : Blocker, IBlocker {
	public override int[] NeedToRemove () {
		return Economics.blocker_bigstone_cost;
	}
}
