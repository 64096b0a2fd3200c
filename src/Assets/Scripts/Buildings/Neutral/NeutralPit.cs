/*
 * A neutral workplace with three levels and potion in its Brought list; each time its level state
 * updates at level 2 or above, it turns the gryphon on through UnitsController.
 */
using UnityEngine;

[System.Serializable]
public class NeutralPit : Workplace, INeutral {

	// healed (level 2), it is the gryphon's home (BuildingsController.GetGryphonPlace)
	public override void UpdateLevelState () {
		base.UpdateLevelState();
		if (Level >= 2) UnitsController.instance.SetGryphon(true);
	}

	public override void Initialize () {
		SetLevels("Level0", "Level1", "Level2");
	}

	protected override string[] Brought { get { return new string[] {"potion"}; } }
}
