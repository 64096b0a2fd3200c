/*
 * A Blocker that is cleared by paying Economics.blocker_stone_cost.
 */
using UnityEngine;

[System.Serializable]
public class BlockerStone : Blocker, IBlocker {
	public override int[] NeedToRemove () {
		return Economics.blocker_stone_cost;
	}
}
