/*
 * Adds nothing to NeutralDruidsAltar; its own class name marks this altar.
 */
using UnityEngine;

[System.Serializable]
public class NeutralDruidsAltar1 : NeutralDruidsAltar {
}
