using UnityEngine;

// a golden chest of gold leaves for the capital (CE): Aerin opens it (Level 1: the open chest that
// BuildingsController.Delete fades out), the leaves go to the player and the place counts as taken
[System.Serializable]
public class ItemGoldLeaf : Building, INeutral {

	// the leaf's place in CEController.Leafs (Loader: a leaf already taken is not placed again)
	public int index = 0;

	// the leaves in a chest (the capital's twenty buildings cost 5500: the chests of the levels pay for them)
	public int leafs = 100;

	public override void Initialize () {
		SetLevels("Level0", "Level1");
	}

	public override void AerinReached () {
		base.AerinReached();
		AerinWorks(Aerin.UnitState.Pickup);
	}

	public override void AerinFinished () {
		base.AerinFinished();
		Level = 1;
		CEController.instance.Leafs[index] = true;
		iUI.instance.IncGoldLeafs(leafs);
		Achievements.instance.CheckGold();
		BuildingsController.instance.Delete(this);
	}
}
