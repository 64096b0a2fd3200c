using UnityEngine;

// A lens of the mole's glasses: found, it shows among the parts (windowItemMulty), which make the glasses once all are found
[System.Serializable]
public class ItemGlasses_g1 : ItemPickup {

	protected override string Gives { get { return "glasses_g1"; } }

	protected override void Give () {
		windowItemMulty.instance.Show(Gives);
	}
}
