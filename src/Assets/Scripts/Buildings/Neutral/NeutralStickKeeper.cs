using UnityEngine;

// Not INeutral: BuildingsController.GetBuildingCost asks NeedToPickup of it
[System.Serializable]
public class NeutralStickKeeper : Workplace {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	// crystalls that Aerin pays (Building.GetInfoText shows [2])
	public virtual int[] NeedToPickup () {
		return new int[] {0, 0, 5, 0};
	}
}
