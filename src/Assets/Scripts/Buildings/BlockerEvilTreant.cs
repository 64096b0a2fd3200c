using UnityEngine;

[System.Serializable]
public class BlockerEvilTreant : Building, IBlocker {
}
