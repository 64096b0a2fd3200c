using UnityEngine;

[System.Serializable]
public class NeutralFlowerBush : Building, INeutral {
}
