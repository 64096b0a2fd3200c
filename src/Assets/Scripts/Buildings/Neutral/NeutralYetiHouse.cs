using UnityEngine;

[System.Serializable]
public class NeutralYetiHouse : Building, INeutral {
}
