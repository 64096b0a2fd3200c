using UnityEngine;

// Omar's place: Aerin lays the seaweed there (Building.TryReach asks for it); once every place has its seaweed, Omar may go (BlockerOmar.UpdateLeafs)
[System.Serializable]
public class NeutralOmarPlace : Building, INeutral {

	public override void Initialize() {
		AccessLevels = new int[]{0, 1};
	}

	public override void AerinReached() {
		base.AerinReached();
		AerinWorks(Aerin.UnitState.Work);
	}

	public override void AerinFinished() {
		base.AerinFinished();
		Level = 1;
		Inventory.instance.Del("seaweed");
		((BlockerOmar)FindObjectOfType(typeof(BlockerOmar))).UpdateLeafs();
	}
}
