/*
 * A bare neutral Building; all of its behaviour comes from Building.
 */
using UnityEngine;

[System.Serializable]
public class NeutralBigWeed : Building, INeutral {
}
