using UnityEngine;

// The gryphon does not remove the dragon (Building.GryphonFinished): it stays, killed, its model hidden outside the editor
[System.Serializable]
public class NeutralRedDragon : Building, INeutral {

	public bool IsKilled = false;

	public override void GryphonFinished () {
		base.GryphonFinished();
		IsKilled = true;
		transform.FindChild("ModelHolder").active = false;
	}

	public override int[] NeedToUpgrade () {
		return Economics.reddragon_cost;
	}
}
