/*
 * Base class for building icons. Update bobs the icon vertically with y = 2·sin(5t) on real time,
 * overwriting its local y. Subclasses set show.
 */
using UnityEngine;

[System.Serializable]
public class icons : MonoBehaviour {
	public bool show = false;

	public virtual void Start (){

	}

	public virtual void Update (){
		float offsetY = Mathf.Sin (Time.realtimeSinceStartup * 5) * 2;
		transform.localPosition = new Vector3(transform.localPosition.x, offsetY, transform.localPosition.z);
	}

	public virtual void Main(){}
}
