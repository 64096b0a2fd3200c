/*
 * Door that slides its child "r" upward over about one second once OpenDoor is started. It then
 * raises its level and runs the escape check.
 */
using UnityEngine;

[System.Serializable]
public class NeutralL03ceDoor : Building, INeutral
{
	public NeutralL03ceDoor () { }
	
	public override void Initialize()
	{
		this.AccessLevels = new int[] { 0, 1 };
	}
	
	public virtual System.Collections.IEnumerator OpenDoor()
	{
		var r = transform.FindChild("r");

		var tmr = 0.0f;
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			// At tmr 0.5 the y position is 185.
			var vr = Mathf.Lerp(130.0f, 240.0f, tmr);
			var vrp = r.localPosition; vrp.y = vr; r.localPosition = vrp;
			yield return 0;
		}
		Level++;
		Achievements.instance.CheckEscape();
	}
	
	public override int TimeToUpgrade () { return 0; }
	public override int[] NeedToUpgrade () { return new int[4]; }
}
