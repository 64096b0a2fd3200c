using UnityEngine;

[System.Serializable]
public class NeutralJarovnya : Building, INeutral {
}
