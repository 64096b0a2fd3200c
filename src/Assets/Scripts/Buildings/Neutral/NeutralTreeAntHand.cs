/*
 * A two-level neutral workplace with a hand value set in the editor.
 */
using UnityEngine;

[System.Serializable]
public class NeutralTreeAntHand : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	// 0 = ?, 1 = left, 2 = right (editor)
	public int hand = 0;
}
