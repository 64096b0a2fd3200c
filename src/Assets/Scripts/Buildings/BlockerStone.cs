using UnityEngine;

[System.Serializable]
public class BlockerStone : Building, IBlocker {
}
