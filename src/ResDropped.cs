/*
 * SetResource picks the sprite for the resource index and starts Fly. Fly first bobs the sprite up
 * and back down in half a second, then glides it to the matching counter on the resources panel in
 * about two thirds of a second. At the end it adds one to the level's total for that resource and
 * to CollectedResources, plays a sound and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

// A produced resource (UIAnim.ResourceFly, one per unit): it pops out over the building, flies to its counter on the
// resources panel and adds itself to the level's resources there.
[Serializable]
public class ResDropped : MonoBehaviour
{
	private static readonly string[] names = new string[] { "tree", "food", "crystall", "water" };

	private int resource;

	public virtual void SetResource(int type)
	{
		resource = type;
		((tk2dSprite)GetComponent(typeof(tk2dSprite))).SetSprite("ui__winner_" + (type == 2 ? "crystals" : names[type]));
		StartCoroutine(Fly());
	}

	public virtual IEnumerator Fly()
	{
		Vector3 start = transform.position;
		float tmr = 0;
		while (tmr < 1)
		{
			tmr += Time.deltaTime * 2;
			// The sine over tmr from 0 to 1 peaks at 40 units when tmr is 0.5, then returns to the
			// start.
			transform.position = start + new Vector3(0, Mathf.Sin(Mathf.Clamp(tmr, 0, 1) * Mathf.PI) * 40, 0);
			yield return null;
		}
		Transform counter = iUI.instance.transform.FindChild("root/resources_panel/back/" + names[resource]);
		Vector3 end = counter.position;
		end.z = start.z;
		tmr = 0;
		while (tmr < 1)
		{
			tmr += Time.deltaTime * 1.5f;
			transform.position = Vector3.Lerp(start, end, Mathf.SmoothStep(0, 1, tmr));
			yield return null;
		}
		LevelController lc = LevelController.instance;
		if (resource == Economics.tree()) lc.treeResource++;
		else if (resource == Economics.food()) lc.foodResource++;
		else if (resource == Economics.crystall()) lc.crystallResource++;
		else if (resource == Economics.water()) lc.waterResource++;
		lc.CollectedResources[resource]++;
		bgMusic.inst.play("collectres");
		Destroy(gameObject);
	}
}
