using UnityEngine;

[System.Serializable]
public class ItemPosoh2 : Building, INeutral {
}
