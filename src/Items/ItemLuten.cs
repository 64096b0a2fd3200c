using UnityEngine;

[System.Serializable]
public class ItemLuten : Building, INeutral {
}
