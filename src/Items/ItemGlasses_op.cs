using UnityEngine;

// The frame of the mole's glasses (ItemGlasses_g1)
[System.Serializable]
public class ItemGlasses_op : ItemPickup {

	protected override string Gives { get { return "glasses_op"; } }

	protected override void Give () {
		windowItemMulty.instance.Show(Gives);
	}
}
