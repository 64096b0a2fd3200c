using UnityEngine;

[System.Serializable]
public class BlockerBulkStone : Blocker, IBlocker, IResource {
}
