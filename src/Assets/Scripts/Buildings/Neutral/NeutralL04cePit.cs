/*
 * A bare neutral Building that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class NeutralL04cePit : Building, INeutral {
}
