using UnityEngine;

// The third piece of the staff
[System.Serializable]
public class ItemPosoh3 : ItemPosoh2 {

	protected override string Gives { get { return "posoh3"; } }
}
