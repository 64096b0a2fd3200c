/*
 * A neutral workplace with two levels whose Brought list holds the scarecrow pumpkin, rag and
 * rake.
 */
using UnityEngine;

[System.Serializable]
public class NeutralScarecrow : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	protected override string[] Brought { get { return new string[] {"scarecrow_pumpkin", "scarecrow_rag", "scarecrow_rake"}; } }
}
