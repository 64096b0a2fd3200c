using UnityEngine;

[System.Serializable]
public class NeutralGriffins : Building, INeutral {
}
