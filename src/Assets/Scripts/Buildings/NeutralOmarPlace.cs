using UnityEngine;

// Omar's place: Aerin lays the seaweed there (Building.TryReach asks for it); once every place has its seaweed, Omar may go (BlockerOmar.UpdateLeafs)
[System.Serializable]
public class NeutralOmarPlace : Workplace, INeutral {

	public override void Initialize() {
		SetLevels("Broken", "Worked");
	}

	protected override string[] Brought { get { return new string[] {"seaweed"}; } }
}
