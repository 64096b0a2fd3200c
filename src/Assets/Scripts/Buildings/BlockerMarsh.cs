using UnityEngine;

[System.Serializable]
public class BlockerMarsh : Building, IBlocker {
}
