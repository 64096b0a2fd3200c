/*
 * A Blocker that is cleared by paying Economics.blocker_pit_cost.
 */
using UnityEngine;

[System.Serializable]
public class BlockerPit : Blocker, IBlocker {
	public override int[] NeedToRemove () {
		return Economics.blocker_pit_cost;
	}
}
