using UnityEngine;

// The handle: with it Aerin can break the chains (NeutralChains)
[System.Serializable]
public class ItemHandle : ItemPickup {

	/// <summary>
	/// This is a fixed string, so every handle gives the same thing.
	/// </summary>
	protected override string Gives { get { return "handle"; } }
}
