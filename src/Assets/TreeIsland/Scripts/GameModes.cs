using UnityEngine;

// the edition of the game, set in the scene: Collector's Edition content, survey (trial) build
[System.Serializable]
public class GameModes : MonoBehaviour {
	[System.NonSerialized]
	public static GameModes instance;

	public bool CE;
	public bool Survey;

	public virtual void Awake (){
		instance = this;
	}
}
