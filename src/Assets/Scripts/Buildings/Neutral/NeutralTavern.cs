using UnityEngine;

[System.Serializable]
public class NeutralTavern : Building, INeutral {
}
