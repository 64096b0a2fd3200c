using UnityEngine;
using System.Collections;

// Snow on the way. With lavina, the snow ("Broken/snow") is not there yet: it comes down (AnimLavina) when a building beside it goes
[System.Serializable]
public class NeutralSnow : Workplace, INeutral {

	public override void Initialize () {
		SetLevels("Broken", "Worked");
	}

	public bool stoneblocker = false;
	private bool _lavina = false;

	public virtual bool lavina {
		get { return _lavina; }
		set {
			_lavina = value;
			transform.FindChild("Broken/snow").active = !_lavina;
		}
	}

	// a building beside it went (BuildingsController.Delete): the avalanche comes down
	public virtual void NeighbourGone (Building building) {
		if (lavina && !transform.FindChild("Broken/snow").active && System.Array.IndexOf(ConnectedPoint.ConnectedWayPoints, building.ConnectedPoint) >= 0) StartCoroutine(AnimLavina());
	}

	public virtual IEnumerator AnimLavina () {
		Transform snow = transform.FindChild("Broken/snow");
		snow.active = true;
		Component[] sprites = snow.GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] sprites_ = snow.GetComponentsInChildren(typeof(SpriteRenderer), true);
		float tmr = 0;
		while (tmr < 1) {
			tmr += Time.deltaTime;
			foreach (tk2dSprite spr in sprites) {
				Color c = spr.color;
				c.a = tmr;
				spr.color = c;
			}
			foreach (SpriteRenderer spr in sprites_) {
				Color c = spr.color;
				c.a = tmr;
				spr.color = c;
			}
			yield return null;
		}
		BuildingsController.instance.UpdateSelect();
	}
}
