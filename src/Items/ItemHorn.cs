using UnityEngine;

[System.Serializable]
public class ItemHorn : Building, INeutral {
}
