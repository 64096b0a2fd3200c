using UnityEngine;

[System.Serializable]
public class BlockerBigStone2 : Building, IBlocker {
}
