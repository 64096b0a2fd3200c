/*
 * Icon that switches between a check mark and a numbered flag, fading all child sprites in on
 * Awake and out before it is destroyed. It starts in the check state. Start mirrors both children
 * when the root is flipped on x.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class icon_check_anim : MonoBehaviour {
	private Transform f;
	private Transform c;
	private tk2dTextMesh n;

	public virtual void Awake (){		
		f = transform.FindChild ("flag");
		c = transform.FindChild ("check");
		n = (tk2dTextMesh)f.FindChild ("num").GetComponent(typeof(tk2dTextMesh));
		ToCheck();
		StartCoroutine_Auto (animAlpha (true));
	}

	public virtual void Start(){
		// This is an exact comparison, so other negative scales are not mirrored.
		if (this.transform.localScale.x == -1) {
			f.localScale = new Vector3(-1, f.localScale.y, f.localScale.z);
			c.localScale = new Vector3(-1, c.localScale.y, c.localScale.z);
		}
	}

	public virtual IEnumerator animAlpha(bool i){
		Component[] sprs = GetComponentsInChildren (typeof(tk2dBaseSprite), true);
		float tmr = 0;
		while(tmr < 1){
			tmr += Time.deltaTime*4;
			foreach (tk2dBaseSprite sprite in sprs) {
				Color col = sprite.color;
				// With true the alpha goes from 0 to 1, and with false from 1 to 0. Tmr grows 4
				// per second, so a fade lasts about a quarter second, matching the 0.25 second
				// delayed destroy.
				col.a = Mathf.Lerp((i ? 0 : 1), ((!i) ? 0 : 1), tmr);
				sprite.color = col;
			}
			yield return null;
		}
	}

	public virtual void PlaySndStackAdd(){
		bgMusic.inst.playforce("queue");
	}

	public virtual void ToFlag(){
		PlaySndStackAdd();
		f.active = true;
		c.active = false;
	}

	public virtual void ToCheck(){
		f.active = false;
		c.active = true;
	}

	public virtual void SetNum(int i){
		n.text = i.ToString();
		n.Commit ();
	}

	public virtual void Destroy(){
		((Animator)GetComponent(typeof(Animator))).SetBool ("hide", true);
		StartCoroutine_Auto (animAlpha (false));
		Object.Destroy (this.gameObject, 0.25f);
	}

	public virtual void Main(){}
}
