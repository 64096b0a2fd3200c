using UnityEngine;

[System.Serializable]
public class NeutralL06ceCube : Building, INeutral {
}
