/*
 * A plain Building with no interfaces or members of its own.
 */
using UnityEngine;

[System.Serializable]
public class IceGiant : Building {
}
