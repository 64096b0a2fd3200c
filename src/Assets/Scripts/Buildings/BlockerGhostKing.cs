/*
 * A bare Building tagged IBlocker; all behaviour comes from Building.
 */
using UnityEngine;

[System.Serializable]
public class BlockerGhostKing : Building, IBlocker {
}
