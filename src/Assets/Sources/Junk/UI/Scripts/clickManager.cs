using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class clickManager : MonoBehaviour {
	[System.NonSerialized]
	public static clickManager instance;

	public clickOB AfterClick;

	// the open windows that hold the input, the last one on top
	private List<Transform> locks = new List<Transform>();

	public virtual void Awake (){
		instance = this;
	}

	public virtual void Lock (Transform t){
		if(locks.Count == 0 || locks[locks.Count - 1] != t)
			locks.Add(t);
	}

	public virtual void Unlock (){
		if(locks.Count > 0)
			locks.RemoveAt(locks.Count - 1);
	}

	// may the mouse act on this object now?
	public static bool Allowed (GameObject ob){
		if(axiTools.locked) return false;
		if(!instance || instance.locks.Count == 0) return true;
		Transform t = instance.locks[instance.locks.Count - 1];
		return !t || ob.transform.IsChildOf(t);
	}

	// called by the mouse components after they have handled a click
	public static void Clicked (GameObject ob){
		if(instance && instance.AfterClick != null)
			instance.AfterClick(ob);
	}
}
