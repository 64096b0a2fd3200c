using UnityEngine;

[System.Serializable]
public class NeutralSmallTreeAnt : Building, INeutral {
}
