using UnityEngine;

[System.Serializable]
public class NeutralPylon : Building, INeutral {
}
