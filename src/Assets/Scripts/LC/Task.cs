using UnityEngine;

// A goal of the level (<task building condition text>): done when the event "<building>:<condition>" happens.
[System.Serializable]
public class Task {
	public string building;
	public string condition;
	public string text;
	public bool done = false;
	
	public Task (string building, string condition, string text) {
		this.building = building;
		this.condition = condition;
		this.text = text;
	}
}
