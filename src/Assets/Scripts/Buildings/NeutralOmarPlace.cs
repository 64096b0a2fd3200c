using UnityEngine;

[System.Serializable]
public class NeutralOmarPlace : Building, INeutral {
}
