/*
 * A pickup whose Gives name is luten, with no other behaviour.
 */
using UnityEngine;

[System.Serializable]
public class ItemLuten : ItemPickup {

	protected override string Gives { get { return "luten"; } }
}
