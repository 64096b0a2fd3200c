using UnityEngine;

public static class mouse {
	// the mouse in the world of the UI camera
	public static Vector2 Pos (){
		return iUI.instance.camUI.ScreenToWorldPoint(Input.mousePosition);
	}
}
