using UnityEngine;

[System.Serializable]
public class ItemGlasses_g1 : Building, INeutral {
}
