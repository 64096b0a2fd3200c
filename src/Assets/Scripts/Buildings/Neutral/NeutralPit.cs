using UnityEngine;

[System.Serializable]
public class NeutralPit : Building, INeutral {
}
