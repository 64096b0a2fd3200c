using UnityEngine;

// the editor's mark under each waypoint and building (BuildingsController/WayPointsController.AddCircle put it there
// in edit mode): tinted while its object is picked, being connected (SetColor) or has a building attached
[System.Serializable]
public class circle : MonoBehaviour {
	public Color normalColor = Color.white;
	public Color activeColor = Color.red;
	public Color connectedColor = new Color(0, 1, 0, 1);

	public virtual void Activate (){
		SetColor(activeColor);
	}

	public virtual void Deactivate (){
		SetColor(normalColor);
	}

	public virtual void Connected (){
		SetColor(connectedColor);
	}

	public virtual void Disconnected (){
		Deactivate();
	}

	public virtual void SetColor (Color color){
		axiTools.SetColor(gameObject, color);
	}
}
