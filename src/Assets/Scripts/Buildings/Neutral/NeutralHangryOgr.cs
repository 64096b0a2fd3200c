using UnityEngine;

[System.Serializable]
public class NeutralHangryOgr : Building, INeutral {
}
