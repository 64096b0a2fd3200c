/*
 * A bare Building tagged IBlocker that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class BlockerTroll : Building, IBlocker {
}
