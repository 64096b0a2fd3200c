/*
 * Appends lines to the tk2d text mesh on the child named "txt", giving an on-screen log reached
 * through the singleton.
 */
using UnityEngine;
using System;

[Serializable]
public class iLog : MonoBehaviour {
	
	[NonSerialized]
	public static iLog instance;
	
	tk2dTextMesh txt;
	
	public virtual void Awake () {
		instance = this;
		txt = (tk2dTextMesh)transform.FindChild("txt").GetComponent(typeof(tk2dTextMesh));
		Debug.Log("iLog init");
	}
	public virtual void Add(string s){
		// Returns while there is no instance.
		if(!instance) return;
		txt.text += s + System.Environment.NewLine;
		// Commit rebuilds the text mesh so that the appended text appears.
		txt.Commit();
	}
}
