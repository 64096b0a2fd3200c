using UnityEngine;

[System.Serializable]
public class NeutralKotelok : Building, INeutral {
}
