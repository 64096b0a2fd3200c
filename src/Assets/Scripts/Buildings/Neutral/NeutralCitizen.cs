using UnityEngine;

[System.Serializable]
public class NeutralCitizen : Building, INeutral {

	// set when Aerin reaches the citizen during a cinema: that first visit is not paid (Building.TryReach, MouseClick)
	public bool FirstAerinPass = false;
}
