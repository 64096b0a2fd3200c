using UnityEngine;

[System.Serializable]
public class ItemGateKey : Building, INeutral {
}
