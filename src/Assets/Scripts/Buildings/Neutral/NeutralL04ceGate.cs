using UnityEngine;

[System.Serializable]
public class NeutralL04ceGate : Building, INeutral {
}
