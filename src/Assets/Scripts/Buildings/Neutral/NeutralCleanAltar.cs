using UnityEngine;

[System.Serializable]
public class NeutralCleanAltar : Building, INeutral {
}
