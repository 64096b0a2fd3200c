using UnityEngine;

[System.Serializable]
public class NeutralSnailPlace : Building, INeutral {
}
