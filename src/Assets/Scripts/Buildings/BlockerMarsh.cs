using UnityEngine;

[System.Serializable]
public class BlockerMarsh : Blocker, IBlocker {
}
