using UnityEngine;

[System.Serializable]
public class BlockerAnt : Building, INeutral {
}
