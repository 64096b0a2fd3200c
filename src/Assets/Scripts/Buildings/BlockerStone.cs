using UnityEngine;

[System.Serializable]
public class BlockerStone : Blocker, IBlocker {
}
