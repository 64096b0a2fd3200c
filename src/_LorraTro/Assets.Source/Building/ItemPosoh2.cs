using UnityEngine;

// The second piece of the staff: found, the staff's window (windowItem2) shows it grown and puts it into the inventory
[System.Serializable]
public class ItemPosoh2 : ItemPickup {

	protected override string Gives { get { return "posoh2"; } }

	protected override void Give () {
		windowItem2.instance.Show(Gives);
	}
}
