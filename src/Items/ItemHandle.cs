using UnityEngine;

[System.Serializable]
public class ItemHandle : Building, INeutral {
}
