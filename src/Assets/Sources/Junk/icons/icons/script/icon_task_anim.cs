/*
 * Task icon that bobs through icons and replays its indicator's particle system every 4 seconds
 * while show is true. Delete, run as a coroutine, clears show and asks iUI to rearrange the
 * building's icons. It then fades all child sprites out over one second and destroys the object.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class icon_task_anim : icons {
	private Transform ind;

	public virtual void Awake (){
		ind = transform.FindChild ("ind");
		show = true;
		StartCoroutine_Auto (particleAnim());
	}

	public virtual IEnumerator Delete(){
		show = false;
		iUI.instance.IconRearrange((Building)transform.parent.parent.GetComponent(typeof(Building)));
		
		Component[] sprites = GetComponentsInChildren (typeof(tk2dSprite), true);
		float tmr = 0;
		while(tmr<1){
			tmr += Time.deltaTime;
			foreach(tk2dSprite s in sprites){
				Color col = s.color;
				col.a = 1-tmr;
				s.color = col;
			}
			yield return null;
		}
		// Checks that the object still exists, because it may already be gone when the fade ends.
		if(this.gameObject) Destroy (this.gameObject);
	}

	public virtual IEnumerator particleAnim(){
		ParticleSystem p = (ParticleSystem)ind.GetChild (0).GetComponent (typeof(ParticleSystem));
		float tmr = 0;
		while(show){
			tmr += Time2.deltaTime;
			if(tmr > 4) {
				p.Play ();
				// Subtracting instead of resetting keeps the 4 second cadence from drifting.
				tmr -= 4;
			}
			yield return null;
		}
	}

	public override void Main(){}
}
