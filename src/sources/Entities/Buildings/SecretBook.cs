/*
 * Caches the book's sprite on Awake; Delete fades it out over a second, then removes the book and
 * checks secrets.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CEBook : Building, INeutral
{
	private tk2dSprite spr;


	public override void Awake()
	{
		base.Awake();
		spr = (tk2dSprite)(transform.FindChild("spr").GetComponent(typeof(tk2dSprite)));
	}

	public virtual IEnumerator Delete()
	{
		iUI.instance.ShowInfoMorph(0);
		BuildingsController.instance.AnimBulk(this);
		float tmr = 0;

		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			Color c = spr.color;
			// Lerp clamps its factor, so alpha stays between 0 and 1.
			c.a = Mathf.Lerp(1, 0, tmr);
			spr.color = c;
			yield return null;
		}
		BuildingsController.instance.Delete(this, true);
		Achievements.instance.CheckSecret();
	}
}
