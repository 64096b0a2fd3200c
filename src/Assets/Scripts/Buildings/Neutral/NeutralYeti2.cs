using UnityEngine;

[System.Serializable]
public class NeutralYeti2 : Building, INeutral {
}
