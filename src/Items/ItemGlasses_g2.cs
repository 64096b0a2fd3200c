using UnityEngine;

// The other lens of the mole's glasses
[System.Serializable]
public class ItemGlasses_g2 : ItemGlasses_g1 {

	protected override string Gives { get { return "glasses_g2"; } }
}
