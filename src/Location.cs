/*
 * Serializable record of a map location's name, scores, stars and lock state.
 */
using UnityEngine;

[System.Serializable]
public struct Location
{
	public string name;
	public int score, developerscore, stars;
	public bool locked;
}
