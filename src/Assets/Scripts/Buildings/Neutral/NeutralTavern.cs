/*
 * A neutral workplace whose Gives value is tea.
 */
using UnityEngine;

[System.Serializable]
public class NeutralTavern : Workplace, INeutral {

	protected override string Gives { get { return "tea"; } }
}
