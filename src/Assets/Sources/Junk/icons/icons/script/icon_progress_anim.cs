/*
 * Shows a fraction as a horizontal bar by setting the width of the "front" sliced sprite. The
 * width runs from 0 at 0 to 125 units at 1, and inputs outside 0..1 are clamped.
 */
using UnityEngine;

[System.Serializable]
public class icon_progress_anim : MonoBehaviour {
	private tk2dSlicedSprite bar;

	public virtual void Awake (){
		bar = (tk2dSlicedSprite)transform.FindChild ("front").GetComponent( typeof(tk2dSlicedSprite) );
	}

	public virtual void SetProgress(float p){
		p = Mathf.Clamp ( p , 0, 1);
		float barWidth = p * 125;
		bar.dimensions = new Vector2(barWidth, bar.dimensions.y);
	}

	public virtual void Main(){}
}
