using UnityEngine;

[System.Serializable]
public class NeutralTrollKing : Building, INeutral {
}
