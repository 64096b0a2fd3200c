using UnityEngine;

// A place on the snail's way: Aerin lays a leaf there (Building.TryReach asks for it); once every place has its leaf, the snail may go (NeutralSnail)
[System.Serializable]
public class NeutralSnailPlace : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	protected override string[] Brought { get { return new string[] {"leaf"}; } }
}
