using UnityEngine;

[System.Serializable]
public class BlockerRoots : Building, IBlocker {
}
