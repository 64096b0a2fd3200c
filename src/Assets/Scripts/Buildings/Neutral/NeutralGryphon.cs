using UnityEngine;

[System.Serializable]
public class NeutralGryphon : Building, INeutral {
}
