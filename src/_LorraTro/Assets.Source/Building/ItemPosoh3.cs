using UnityEngine;

[System.Serializable]
public class ItemPosoh3 : Building, INeutral {
}
