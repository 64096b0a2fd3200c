using UnityEngine;

[System.Serializable]
public class NeutralFlower : Building, INeutral {
}
