using UnityEngine;

[System.Serializable]
public class NeutralMushrooms : Building, INeutral {
}
