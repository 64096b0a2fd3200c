/*
 * A neutral workplace with just the three levels Level0, Level1 and Level2.
 */
using UnityEngine;

[System.Serializable]
public class NeutralPylon : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Level0", "Level1", "Level2");
	}
}
