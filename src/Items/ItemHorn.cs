/*
 * A neutral workplace whose two levels are Broken and Worked.
 */
using UnityEngine;

[System.Serializable]
public class ItemHorn : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}
}
