using UnityEngine;

[System.Serializable]
public class BlockerBigStone : Building, IBlocker {
}
