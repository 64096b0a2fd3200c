using UnityEngine;

[System.Serializable]
public class BlockerBulkStone : Building, IBlocker, IResource {
}
