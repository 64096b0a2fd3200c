using UnityEngine;

[System.Serializable]
public class NeutralTrollShaman : Building, INeutral {
}
