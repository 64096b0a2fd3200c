using UnityEngine;

[System.Serializable]
public class NeutralLamp : Building, INeutral {

	// the number of the fog that this lamp belongs to (editor: "Туман №")
	public int LampNum = 0;
}
