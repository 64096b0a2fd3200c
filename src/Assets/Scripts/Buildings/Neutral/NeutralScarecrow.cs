using UnityEngine;

[System.Serializable]
public class NeutralScarecrow : Building, INeutral {
}
