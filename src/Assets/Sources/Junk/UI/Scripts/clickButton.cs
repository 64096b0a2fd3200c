/*
 * Passes mouse enter and click to its callbacks only when clickManager allows this object, and
 * reports each allowed click to AfterClick; exit always reaches OnOut.
 */
using UnityEngine;

[System.Serializable]
public class clickButton : MonoBehaviour {
	public clickOB OnClick;
	public clickOB OnIn;
	public clickOB OnOut;

	public virtual void OnMouseEnter (){
		if(!clickManager.Allowed(gameObject)) return;
		if(OnIn != null) OnIn(gameObject);
	}

	public virtual void OnMouseExit (){
		if(OnOut != null) OnOut(gameObject);
	}

	public virtual void OnMouseUpAsButton (){
		if(!clickManager.Allowed(gameObject)) return;
		if(OnClick != null) OnClick(gameObject);
		clickManager.Clicked(gameObject);
	}
}
