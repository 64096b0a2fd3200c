using UnityEngine;

[System.Serializable]
public class ItemKey : Building, INeutral {
}
