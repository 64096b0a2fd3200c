using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerFire : Blocker, IBlocker {

	public override int[] NeedToRemove () {
		return Economics.blocker_fire_cost;
	}

	// put out: the flames die down, then the fire is gone (BuildingsController.AnimDestroy)
	public virtual IEnumerator FireDown () {
		yield return DieDown();
		Destroy(gameObject);
	}
}
