using UnityEngine;

[System.Serializable]
public class NeutralL07ceFire : Building, INeutral {
}
