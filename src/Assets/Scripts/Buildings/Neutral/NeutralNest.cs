using UnityEngine;

// the nest: repaired at the first egg Aerin brings, full at the fourth (Building.GetInfoText: NeutralNest_info / NestEgg / NestFixed)
[System.Serializable]
public class NeutralNest : Building, INeutral {

	public override void Initialize () {
		AccessLevels = new int[]{0, 1, 2, 3, 4};
		ObjectLevels = null;
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override void AerinReached () {
		base.AerinReached();
		AerinWorks(Aerin.UnitState.Work);
	}

	public override void AerinFinished () {
		base.AerinFinished();
		Level++;
		Inventory.instance.Del("egg");
	}

	public override int[] NeedToUpgrade () {
		return Level == 0 ? Economics.nest_cost : new int[4];
	}
}
