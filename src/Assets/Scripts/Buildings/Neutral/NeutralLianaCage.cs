/*
 * A neutral Workplace with four levels, Level0 through Level3.
 */
using UnityEngine;

[System.Serializable]
public class NeutralLianaCage : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Level0", "Level1", "Level2", "Level3");
	}
}
