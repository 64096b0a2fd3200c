/*
 * A Blocker cleared for Economics.blocker_bigcrystall_cost; as an IResource, ResourceGet returns
 * that same array.
 */
using UnityEngine;

[System.Serializable]
public class BlockerBigCrystall : Blocker, IBlocker, IResource {
	public override int[] NeedToRemove () {
		return Economics.blocker_bigcrystall_cost;
	}

	// the balloon's "Needs" (Building.GetTextHardBlocker)
	public override int[] ResourceGet () {
		return NeedToRemove();
	}
}
