/*
 * Repair icon built on icons: it fades a greyscale sprite in when repair is allowed and a colour
 * sprite in when there are also enough resources. Each frame every alpha moves 3 per second toward
 * 1 or 0.
 */
using UnityEngine;

[System.Serializable]
public class icon_repair_anim : icons {
	private tk2dSprite bw;
	private tk2dSprite color;

	private bool can_repair;
	private bool enaugh_resources;

	public virtual void Awake (){
		bw = (tk2dSprite)transform.FindChild ("bw").GetComponent( typeof(tk2dSprite) );
		color = (tk2dSprite)transform.FindChild ("color").GetComponent( typeof(tk2dSprite) );
	}

	public virtual void CanRepair(bool b){
		can_repair = b;
		show = can_repair;
	}

	public virtual void EnaughResources(bool b){
		enaugh_resources = b;
		// Visibility follows the repair permission only, not the resource state.
		show = can_repair;
	}

	public override void Update(){
		base.Update ();
		float bwAlpha = bw.color.a + Time2.deltaTime * 3 * ((!can_repair) ? - 1: 1);
		Color bwColor = bw.color;
		bwColor.a = bwAlpha;
		bw.color = bwColor;
		bwColor = bw.color;
		bwColor.a = Mathf.Clamp ( bw.color.a, 0, 1);
		bw.color = bwColor;
		float colorAlpha = color.color.a + Time2.deltaTime * 3 * ((!enaugh_resources) ? - 1: 1);
		Color colorColor = color.color;
		colorColor.a = colorAlpha;
		color.color = colorColor;
		colorColor = color.color;
		// The colour alpha is capped by the greyscale alpha, so the colour never outshows it. At
		// 60 fps each step is 0.05, giving a full fade in about a third of a second.
		colorColor.a = Mathf.Clamp ( color.color.a, 0, bw.color.a);
		color.color = colorColor;
	}
}
