/*
 * A pickup whose Gives name is the string key.
 */
using UnityEngine;

[System.Serializable]
public class ItemKey : ItemPickup {

	protected override string Gives { get { return "key"; } }
}
