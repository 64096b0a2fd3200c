using UnityEngine;

[System.Serializable]
public class NeutralL06ceTavern : Building, INeutral {
}
