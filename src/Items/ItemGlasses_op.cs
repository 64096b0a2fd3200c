using UnityEngine;

[System.Serializable]
public class ItemGlasses_op : Building, INeutral {
}
