/*
 * A three-level neutral workplace whose Brought list holds fakel and tea.
 */
using UnityEngine;

[System.Serializable]
public class NeutralSnop : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Level0", "Level1", "Level2");
	}

	protected override string[] Brought { get { return new string[] {"fakel", "tea"}; } }
}
