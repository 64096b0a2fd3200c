using UnityEngine;
using System.Collections;

// Rain over the level: after each level load (Loader.Load) showers come now and then until the level is left.
[System.Serializable]
public class Rainfall : MonoBehaviour {
	
	[System.NonSerialized]
	public static Rainfall instance;
	
	public virtual void Awake () {
		instance = this;
	}
	
	public virtual void Begin () {
		StopAllCoroutines();
		StartCoroutine(Rain());
	}
	
	public virtual IEnumerator Rain () {
		ParticleSystem rain = (ParticleSystem)GetComponent(typeof(ParticleSystem));
		rain.Stop();
		while (iUI.instance.LevelLoaded){
			yield return new WaitForSeconds(Random.Range(30f, 60f));
			if (!iUI.instance.LevelLoaded)break;
			rain.Play();
			bgMusic.inst.play("rain");
			yield return new WaitForSeconds(Random.Range(10f, 20f));
			rain.Stop();
		}
		rain.Stop();
	}
}
