/*
 * A Blocker that is cleared by paying Economics.blocker_marsh_cost.
 */
using UnityEngine;

[System.Serializable]
public class BlockerMarsh : Blocker, IBlocker {
	public override int[] NeedToRemove () {
		return Economics.blocker_marsh_cost;
	}
}
