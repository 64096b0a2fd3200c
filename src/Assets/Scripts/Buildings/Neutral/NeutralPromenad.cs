using UnityEngine;

[System.Serializable]
public class NeutralPromenad : Building, INeutral {
}
