using UnityEngine;

[System.Serializable]
public class NeutralPort : Building, INeutral {
}
