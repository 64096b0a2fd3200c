/*
 * Upgrade icon built on icons: CanUpgrade sets show. Each frame the star sprite's alpha moves 3
 * per second toward 1 when upgrading is allowed, or toward 0 otherwise, clamped to 0..1.
 */
using UnityEngine;

[System.Serializable]
public class icon_upgrade_anim : icons {
	private tk2dSprite star;

	private bool can_upgrade;

	public virtual void Awake (){
		star = (tk2dSprite)transform.FindChild ("star").GetComponent( typeof(tk2dSprite) );
	}

	public virtual void CanUpgrade(bool b){
		can_upgrade = b;
		show = can_upgrade;
	}

	public override void Update(){
		base.Update ();
		float alpha = star.color.a + Time2.deltaTime * 3 * ((!can_upgrade) ? - 1: 1);
		Color starColor = star.color;
		starColor.a = alpha;
		star.color = starColor;
		starColor = star.color;
		starColor.a = Mathf.Clamp ( star.color.a, 0, 1);
		star.color = starColor;
	}
}
