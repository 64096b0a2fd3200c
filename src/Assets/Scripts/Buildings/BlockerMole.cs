using UnityEngine;

[System.Serializable]
public class BlockerMole : Building, INeutral {
}
