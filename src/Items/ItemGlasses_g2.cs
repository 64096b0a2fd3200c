using UnityEngine;

[System.Serializable]
public class ItemGlasses_g2 : Building, INeutral {
}
