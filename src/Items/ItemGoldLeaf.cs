using UnityEngine;

[System.Serializable]
public class ItemGoldLeaf : Building, INeutral {

	// the leaf's place in CEController.Leafs (Loader: a leaf already taken is not placed again)
	public int index = 0;
}
