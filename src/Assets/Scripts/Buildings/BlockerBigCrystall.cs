using UnityEngine;

[System.Serializable]
public class BlockerBigCrystall : Building, IBlocker, IResource {
}
