using UnityEngine;

// the GUI framework's copy of the helpers in axiTools
public static class peltaviaTools {
	public static void SetLayerRecursively (GameObject go, int layer){
		axiTools.SetLayerRecursively(go, layer);
	}

	public static void CreateMesh (GameObject go, int width, int height, int flipX, int flipY){
		axiTools.CreateMesh(go, width, height, flipX, flipY);
	}

	public static void SetColor (GameObject go, Color color){
		axiTools.SetColor(go, color);
	}
}
