using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerFire : Blocker, IBlocker {

	// put out: the flames die down, then the fire is gone (BuildingsController.AnimDestroy)
	public virtual IEnumerator FireDown () {
		foreach (ParticleSystem ps in GetComponentsInChildren(typeof(ParticleSystem))) ps.Stop();
		Component[] sprites = GetComponentsInChildren(typeof(tk2dSprite));
		Component[] sprites_ = GetComponentsInChildren(typeof(SpriteRenderer));
		float tmr = 0;
		while (tmr < 1) {
			tmr += Time.deltaTime;
			foreach (tk2dSprite spr in sprites) {
				Color c = spr.color;
				c.a = 1 - tmr;
				spr.color = c;
			}
			foreach (SpriteRenderer spr in sprites_) {
				Color c = spr.color;
				c.a = 1 - tmr;
				spr.color = c;
			}
			yield return null;
		}
		Destroy(gameObject);
	}
}
