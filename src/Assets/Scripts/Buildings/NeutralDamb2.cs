using UnityEngine;

[System.Serializable]
public class NeutralDamb2 : Building, INeutral {
}
