/*
 * Plays the intro movie on a 1366x768 mesh centred on the screen in the GUI layer. The mesh starts
 * fully transparent. Play waits until the movie is ready, starts it, makes the mesh opaque two
 * frames later, then waits for playback to end.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Video : MonoBehaviour {
	
	[NonSerialized]
	public static Video instance;
	
	public MovieTexture intro, outro;
	
	public virtual void Awake () { instance = this; }
	public virtual void Start () {
		Vector2 v2 = new Vector2(1366, 768);
		
		var go = new GameObject("video");
		axiTools.CreateMesh(go, (int)v2.x, (int)v2.y, 0, 0);
		go.transform.parent = transform;
		// Half the screen size puts the mesh in the centre, and z -205 sets its depth.
		go.transform.localPosition = new Vector3((Screen.width*0.5f), (Screen.height*0.5f), -205);
		go.layer = LayerMask.NameToLayer("GUI");
		
		go.AddComponent(typeof(BoxCollider));
		go.AddComponent(typeof(MeshRenderer));
		var mtr = new Material(Shader.Find("GAME/2DBackfaceCulled"));
		mtr.mainTexture = intro;
		go.renderer.material = mtr;
		
		// Zero alpha keeps the mesh invisible until the movie has started.
		axiTools.SetColor(go, new Color(1,1,1,0));
		
		StartCoroutine(Play());
	}
	public virtual IEnumerator Play () {
		print(1);
		while(!intro.isReadyToPlay)
			yield return null;
		print(2);
		intro.Play();
		// The mesh stays hidden for two frames after Play before it is made opaque.
		yield return null;
		yield return null;
		
		axiTools.SetColor(transform.FindChild("video").gameObject, new Color(1,1,1,1));
		
		while(intro.isPlaying)
			yield return null;
		print(3);
	}
	
	public virtual void Update () {
	
	}
}
