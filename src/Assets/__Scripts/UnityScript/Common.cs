/*
 * Time2's Update publishes a frame delta measured on real time, so Time.timeScale does not affect
 * it; previousTime 10.00 and now 10.02 give 0.02.
 */
using System;

[Serializable]
public class Time2 : UnityEngine.MonoBehaviour
{
	[NonSerialized]
	public static  float deltaTime;

	[NonSerialized]
	public static  float realtimeSinceStartup;

	[NonSerialized]
	public static  bool reset;

	public  float previousTime;

	public virtual void Update()
	{
		// Setting reset makes the next Update report a zero delta, then clears the flag.
		if(Time2.reset){
			Time2.reset = false;
			Time2.deltaTime = 0;
		}
		else Time2.deltaTime = UnityEngine.Time.realtimeSinceStartup - this.previousTime;
		this.previousTime = UnityEngine.Time.realtimeSinceStartup;
		Time2.realtimeSinceStartup = UnityEngine.Time.realtimeSinceStartup;
	}
}
