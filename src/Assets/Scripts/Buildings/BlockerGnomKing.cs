using UnityEngine;

[System.Serializable]
public class BlockerGnomKing : Building, IBlocker {
}
