using UnityEngine;

[System.Serializable]
public class NeutralCitizen : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Level0", "Level1", "Level2");
	}

	// set when Aerin reaches the citizen during a cinema: that first visit is not paid (Building.TryReach, MouseClick)
	public bool FirstAerinPass = false;
}
