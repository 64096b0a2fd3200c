/*
 * A Workplace blocker that overrides Gone to true and Brought to luten.
 */
using UnityEngine;

[System.Serializable]
public class BlockerGnom : Workplace, IBlocker {

	protected override bool Gone { get { return true; } }

	protected override string[] Brought { get { return new string[] {"luten"}; } }
}
