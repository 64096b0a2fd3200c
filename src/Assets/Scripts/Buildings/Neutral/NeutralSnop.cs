using UnityEngine;

[System.Serializable]
public class NeutralSnop : Building, INeutral {
}
