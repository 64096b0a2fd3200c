using UnityEngine;

[System.Serializable]
public class BlockerBigCrystall : Blocker, IBlocker, IResource {
}
