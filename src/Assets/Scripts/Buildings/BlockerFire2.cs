using UnityEngine;
using System.Collections;

// The flames beside a BlockerFire: they die down with it
[System.Serializable]
public class BlockerFire2 : Building, IBlocker {

	public virtual IEnumerator FireDown () {
		yield return DieDown();
		BuildingsController.instance.Delete(this, true);
	}
}
