using UnityEngine;

[System.Serializable]
public class NeutralCatapult : Building, INeutral {
}
