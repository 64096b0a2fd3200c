/*
 * A Workplace blocker whose Gone is true; everything else comes from Workplace.
 */
using UnityEngine;

[System.Serializable]
public class BlockerGnomKing : Workplace, IBlocker {

	protected override bool Gone { get { return true; } }
}
