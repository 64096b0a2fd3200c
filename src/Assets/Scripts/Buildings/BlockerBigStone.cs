using UnityEngine;

[System.Serializable]
public class BlockerBigStone : Blocker, IBlocker {
}
