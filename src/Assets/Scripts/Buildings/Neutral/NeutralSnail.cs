using UnityEngine;

// The snail: as Omar (BlockerOmar), once every NeutralSnailPlace has its leaf Aerin sends it off, and it crawls to the places
[System.Serializable]
public class NeutralSnail : BlockerOmar {

	public override System.Type PlaceType () {
		return typeof(NeutralSnailPlace);
	}
}
