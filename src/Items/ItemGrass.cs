/*
 * A neutral building with no behaviour beyond Building's.
 */
using UnityEngine;

[System.Serializable]
public class ItemGrass : Building, INeutral {
}
