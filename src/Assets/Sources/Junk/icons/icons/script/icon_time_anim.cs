/*
 * Timer icon that fades in on Awake and drives a radial progressbar on its "front" child. On
 * Destroy it sets the Animator's "hide" flag, fades out and removes itself after 0.25 seconds.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class icon_time_anim : MonoBehaviour {
	private progressbar bar;

	public virtual void Awake (){
		bar = (progressbar)transform.FindChild ("front").GetComponent( typeof(progressbar) );
		StartCoroutine_Auto (animAlpha (true));
	}

	public virtual IEnumerator animAlpha(bool i){
		Component[] sprs = GetComponentsInChildren (typeof(tk2dBaseSprite), true);
		float tmr = 0;
		while(tmr < 1){
			tmr += Time.deltaTime*4;
			foreach (tk2dBaseSprite sprite in sprs) {
				Color col = sprite.color;
				col.a = Mathf.Lerp((i ? 0 : 1), ((!i) ? 0 : 1), tmr);
				sprite.color = col;
			}
			yield return null;
		}
	}

	public virtual void SetProgress(float p){
		p = Mathf.Clamp ( p , 0, 1);
		// Converts 0..1 to the 0..100 range progressbar uses. The setter takes an object and skips
		// the redraw when the value is unchanged.
		bar.Progress = p*100;
	}

	public virtual void Destroy(){
		((Animator)GetComponent( typeof(Animator) )).SetBool("hide", true);
		StartCoroutine_Auto (animAlpha (false));
		Object.Destroy (this.gameObject, 0.25f);
	}

	public virtual void Main(){}
}
