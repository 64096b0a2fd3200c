using UnityEngine;

[System.Serializable]
public class NeutralWagonEmpty : Building, INeutral {
}
