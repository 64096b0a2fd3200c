using UnityEngine;

[System.Serializable]
public class NeutralSnail : Building, INeutral {

	// as BlockerOmar: state 1 while the snail moves; win once every NeutralSnailPlace has its leaf
	public int state = 0;
	public bool win = false;
}
