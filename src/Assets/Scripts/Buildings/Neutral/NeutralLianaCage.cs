using UnityEngine;

[System.Serializable]
public class NeutralLianaCage : Building, INeutral {
}
