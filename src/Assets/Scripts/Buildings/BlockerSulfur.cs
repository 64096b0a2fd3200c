using UnityEngine;

[System.Serializable]
public class BlockerSulfur : Building, INeutral {
}
