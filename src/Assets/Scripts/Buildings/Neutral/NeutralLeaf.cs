using UnityEngine;

[System.Serializable]
public class NeutralLeaf : Building, INeutral {
}
