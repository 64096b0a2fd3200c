/*
 * A blocker whose removal cost comes from Economics.ogr_cost.
 */
using UnityEngine;

[System.Serializable]
public class NeutralOgr : Building, IBlocker {

	public override int[] NeedToRemove () {
		return Economics.ogr_cost;
	}
}
