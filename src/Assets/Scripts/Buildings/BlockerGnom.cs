using UnityEngine;

[System.Serializable]
public class BlockerGnom : Building, IBlocker {
}
