using UnityEngine;

[System.Serializable]
public class NeutralStatue : Building, INeutral {
}
