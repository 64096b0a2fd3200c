/*
 * A neutral Workplace with two levels, Broken and then Worked.
 */
using UnityEngine;

[System.Serializable]
public class NeutralL06ceTavern : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}
}
