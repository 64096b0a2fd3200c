using UnityEngine;

[System.Serializable]
public class NeutralL05cePiratHouse : Building, INeutral {
}
