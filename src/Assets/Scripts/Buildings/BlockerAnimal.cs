/*
 * A Building tagged IBlocker that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class BlockerAnimal : Building, IBlocker {
}
