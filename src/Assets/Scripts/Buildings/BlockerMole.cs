/*
 * A neutral Workplace: Gone is true and Brought lists glasses.
 */
using UnityEngine;

[System.Serializable]
public class BlockerMole : Workplace, INeutral {

	protected override bool Gone { get { return true; } }

	protected override string[] Brought { get { return new string[] {"glasses"}; } }
}
