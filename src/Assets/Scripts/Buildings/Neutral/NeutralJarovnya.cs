/*
 * A neutral Workplace that overrides only Gives, which returns fakel.
 */
using UnityEngine;

[System.Serializable]
public class NeutralJarovnya : Workplace, INeutral {

	protected override string Gives { get { return "fakel"; } }
}
