/*
 * A Blocker priced at blocker_bulksticks_cost that also reports that cost as its resource;
 * TreeType picks which Worked model shows.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerBulkSticks : Blocker, IBlocker, IResource {

	private int _treetype = 0;

	public override void Initialize () {
		TreeType = 0;
	}

	// Sticks, Tree1..Tree4
	public virtual int TreeType {
		get { return _treetype; }
		set {
			_treetype = value;
			// Shows only Worked/part<TreeType>; for example 2 shows part2, and a value outside
			// 0..4 hides all five.
			for (int i = 0; i < 5; i++)
				transform.FindChild("Worked/part" + i).gameObject.SetActive(_treetype == i);
		}
	}

	public override int[] NeedToRemove () {
		return Economics.blocker_bulksticks_cost;
	}

	// the balloon's "Needs" (Building.GetTextHardBlocker)
	public override int[] ResourceGet () {
		return NeedToRemove();
	}
}
