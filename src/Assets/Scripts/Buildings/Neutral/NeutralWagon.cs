using UnityEngine;

// The wagon that NeutralWagonPlace moves: state 1 while it goes
[System.Serializable]
public class NeutralWagon : Building, INeutral {
	public int state;
}
