using UnityEngine;
using System.Collections;

// The flames beside a BlockerFire: they die down with it
[System.Serializable]
public class BlockerFire2 : Building, IBlocker {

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
		BuildingsController.instance.Delete(this, true);
	}
}
