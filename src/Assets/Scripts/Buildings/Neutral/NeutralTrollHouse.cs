using UnityEngine;

[System.Serializable]
public class NeutralTrollHouse : Building, INeutral {
}
