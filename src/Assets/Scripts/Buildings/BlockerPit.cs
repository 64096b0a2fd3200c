using UnityEngine;

[System.Serializable]
public class BlockerPit : Blocker, IBlocker {
}
