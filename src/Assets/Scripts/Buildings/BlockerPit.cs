using UnityEngine;

[System.Serializable]
public class BlockerPit : Building, IBlocker {
}
