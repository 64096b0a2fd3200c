using UnityEngine;

// the editor's mark under a waypoint or building: shown while it is picked or being connected
[System.Serializable]
public class circle : MonoBehaviour {
	public Color activeColor = Color.white;
	public Color connectedColor = new Color(0, 1, 0, 1);

	public virtual void Activate (){
		SetColor(activeColor);
	}

	public virtual void Deactivate (){
		gameObject.active = false;
	}

	public virtual void Connected (){
		SetColor(connectedColor);
	}

	public virtual void Disconnected (){
		Deactivate();
	}

	public virtual void SetColor (Color color){
		gameObject.active = true;
		axiTools.SetColor(gameObject, color);
	}
}
