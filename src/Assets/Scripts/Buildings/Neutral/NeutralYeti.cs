/*
 * A neutral building with nothing of its own beyond Building.
 */
using UnityEngine;

[System.Serializable]
public class NeutralYeti : Building, INeutral {
}
