using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerFire : Blocker, IBlocker {

	// put out: the flames die down, then the fire is gone (BuildingsController.AnimDestroy)
	public virtual IEnumerator FireDown () {
		yield return DieDown();
		Destroy(gameObject);
	}
}
