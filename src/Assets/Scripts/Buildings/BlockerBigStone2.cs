using UnityEngine;

[System.Serializable]
public class BlockerBigStone2 : Blocker, IBlocker {
}
