/*
 * Runs the end-of-flight callbacks for three star animations, each of which hides its flying
 * star's sprites, stops that star's particle effect, turns on the "back" child of the matching
 * numbered slot and starts a shake. Shake moves the grandparent transform and uses shakeAnim as a
 * flag shared by every running shake, so that starting a new shake can stop one already in
 * progress.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class UIAnimEvents : MonoBehaviour {
	
	public Boolean shakeAnim = false;
	
	public virtual void StarFlyEnd1(){
		Transform d = transform.FindChild("1");
		d.FindChild("back").active = true;
		// The true argument also collects sprites on inactive children, so every sprite of the
		// flying star is hidden.
		foreach(var sprite in transform.FindChild("star_fly_1").GetComponentsInChildren(typeof(tk2dSprite),true))
			((tk2dSprite)sprite).renderer.enabled = false;
		((ParticleSystem)transform.FindChild("star_fly_1/fx").GetComponent(typeof(ParticleSystem))).Stop();
		
		StartCoroutine(Shake());
	}
	public virtual void StarFlyEnd2(){
		// Returns without doing anything when the flying star object is inactive.
		if(!transform.FindChild("star_fly_2").active) return;
		Transform d = transform.FindChild("2");
		d.FindChild("back").active = true;
		foreach(var sprite in transform.FindChild("star_fly_2").GetComponentsInChildren(typeof(tk2dSprite),true))
			((tk2dSprite)sprite).renderer.enabled = false;
		((ParticleSystem)transform.FindChild("star_fly_2/fx").GetComponent(typeof(ParticleSystem))).Stop();
		
		StartCoroutine(Shake());
	}
	public virtual void StarFlyEnd3(){
		if(!transform.FindChild("star_fly_3").active) return;
		Transform d = transform.FindChild("3");
		d.FindChild("back").active = true;
		foreach(var sprite in transform.FindChild("star_fly_3").GetComponentsInChildren(typeof(tk2dSprite),true))
			((tk2dSprite)sprite).renderer.enabled = false;
		((ParticleSystem)transform.FindChild("star_fly_3/fx").GetComponent(typeof(ParticleSystem))).Stop();
		
		StartCoroutine(Shake());
	}
	
	public virtual IEnumerator Shake(){
		
		// Clears the flag and waits one frame so that a shake already running can see the flag
		// cleared and leave its loop.
		if(shakeAnim){
			shakeAnim = false;
			yield return null;
		}
		shakeAnim = true;
		
		Transform anchor = transform.parent.parent;
		
		float tmr = 0;
		while(tmr < 1 && shakeAnim){
			
			// The timer rises by twice the frame time, so tmr reaches 1 after about half a second.
			tmr += Time.deltaTime*2;
			
			var v3 = anchor.localPosition;
			// Eases y from -29 toward -25 along a quarter sine; for example, tmr 0.5 gives -29 +
			// 0.707*4, about -26.17.
			var y = v3.y = -29 + Mathf.Sin(tmr*Mathf.PI/2)*4;
			anchor.localPosition = v3;
			
			yield return null;
		}
		
		// The snap to the final position only happens when no newer shake has cleared the flag.
		if(shakeAnim)
			anchor.localPosition = new Vector3(0, -25, 0);
		
		shakeAnim = false;
	}
}
