/*
 * A Blocker priced at blocker_bulkstone_cost; as IResource, ResourceGet returns that same array.
 */
using UnityEngine;

[System.Serializable]
public class BlockerBulkStone : Blocker, IBlocker, IResource {
	public override int[] NeedToRemove () {
		return Economics.blocker_bulkstone_cost;
	}

	// the balloon's "Needs" (Building.GetTextHardBlocker)
	public override int[] ResourceGet () {
		return NeedToRemove();
	}
}
