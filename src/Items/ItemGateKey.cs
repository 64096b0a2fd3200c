using UnityEngine;

// The key of the locked gate (NeutralGate takes it when Aerin opens it)
[System.Serializable]
public class ItemGateKey : ItemPickup {

	protected override string Gives { get { return "gatekey"; } }
}
