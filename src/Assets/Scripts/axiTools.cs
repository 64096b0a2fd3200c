using UnityEngine;
using System.Collections.Generic;

public static class axiTools {
	// while set, the mouse acts on nothing (animations that must not be interrupted)
	[System.NonSerialized]
	public static bool locked;

	public static void Lock (bool on){
		locked = on;
	}

	public static void SetLayerRecursively (GameObject go, int layer){
		go.layer = layer;
		foreach(Transform t in go.transform)
			SetLayerRecursively(t.gameObject, layer);
	}

	// a width x height quad centred on the object, uv optionally mirrored
	public static void CreateMesh (GameObject go, int width, int height, int flipX, int flipY){
		MeshFilter mf = null;
		foreach(MeshFilter f in go.GetComponentsInChildren(typeof(MeshFilter), true))
			if(f.gameObject == go) mf = f;
		if(!mf) mf = (MeshFilter)go.AddComponent(typeof(MeshFilter));
		float w = width / 2f, h = height / 2f;
		float u0 = flipX != 0 ? 1 : 0, v0 = flipY != 0 ? 1 : 0;
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-w, -h, 0), new Vector3(w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0) };
		mesh.uv = new Vector2[] { new Vector2(u0, v0), new Vector2(1 - u0, v0), new Vector2(u0, 1 - v0), new Vector2(1 - u0, 1 - v0) };
		mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		Vector3 n = new Vector3(0, 0, -1);
		mesh.normals = new Vector3[] { n, n, n, n };
		mesh.colors = new Color[] { Color.white, Color.white, Color.white, Color.white };
		mf.mesh = mesh;
	}

	// colours everything drawn under the object: sprites, texts and plain meshes (vertex colours)
	public static void SetColor (GameObject go, Color color){
		HashSet<GameObject> done = new HashSet<GameObject>();
		foreach(tk2dBaseSprite s in go.GetComponentsInChildren(typeof(tk2dBaseSprite), true)){
			s.color = color;
			done.Add(s.gameObject);
		}
		foreach(tk2dTextMesh t in go.GetComponentsInChildren(typeof(tk2dTextMesh), true)){
			t.color = color;
			t.Commit();
			done.Add(t.gameObject);
		}
		foreach(MeshFilter mf in go.GetComponentsInChildren(typeof(MeshFilter), true)){
			if(done.Contains(mf.gameObject) || !mf.sharedMesh) continue;
			Color[] colors = new Color[mf.sharedMesh.vertices.Length];
			for(int i = 0; i < colors.Length; i++) colors[i] = color;
			mf.sharedMesh.colors = colors;
		}
	}

	public static bool Contains (UnityScript.Lang.Array a, object ob){
		foreach(object o in a)
			if(object.Equals(o, ob)) return true;
		return false;
	}

	// the y rotation that turns a model from p1 towards p2 (screen up = away from the camera), 0..360
	public static float Angle (Vector2 p1, Vector2 p2){
		float a = (float)(System.Math.Atan2(p2.x - p1.x, p2.y - p1.y) * 180 / System.Math.PI);
		return a < 0 ? a + 360 : a;
	}
}
