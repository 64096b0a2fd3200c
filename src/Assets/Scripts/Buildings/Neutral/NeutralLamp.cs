using UnityEngine;

[System.Serializable]
public class NeutralLamp : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	// the number of the fog that this lamp belongs to (editor: "Туман №")
	public int LampNum = 0;
}
