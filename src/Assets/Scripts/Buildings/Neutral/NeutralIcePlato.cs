using UnityEngine;

[System.Serializable]
public class NeutralIcePlato : Building, INeutral {
}
