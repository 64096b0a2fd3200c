using UnityEngine;

[System.Serializable]
public class NeutralTreeAntHand : Building, INeutral {

	// 0 = ?, 1 = left, 2 = right (editor)
	public int hand = 0;
}
