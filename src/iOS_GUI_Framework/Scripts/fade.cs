using UnityEngine;
using System.Collections;
using CompilerGenerated;

// the full-screen black fade between screens: darkens, runs the callback while dark, clears again
[System.Serializable]
public class fade : MonoBehaviour {
	[System.NonSerialized]
	public static fade instance;

	public float time = 0.5f;
	public WindowState state = WindowState.closed;
	public bool fading;

	private tk2dSlicedSprite spr;

	public virtual void Awake (){
		instance = this;
		spr = (tk2dSlicedSprite)GetComponent(typeof(tk2dSlicedSprite));
		SetAlpha(0);
	}

	public virtual IEnumerator In (Callback f){
		return OnFade(() => f());
	}

	public virtual IEnumerator In (apq f, int i = 0){
		return OnFade(() => f());
	}

	public virtual IEnumerator In (faded f, int i = 0){
		return OnFade(() => f());
	}

	// the fade runs on this object, so it goes on when the callback closes the screen that started it
	private IEnumerator OnFade (System.Action f){
		yield return StartCoroutine(Run(f));
	}

	public virtual IEnumerator Run (System.Action f){
		while(fading) yield return null;
		fading = true;
		state = WindowState.opening;
		float tmr = 0;
		while(tmr < 1){
			tmr += Time2.deltaTime / time;
			SetAlpha(tmr);
			yield return null;
		}
		state = WindowState.opened;
		f();
		yield return null;
		state = WindowState.closing;
		while(tmr > 0){
			tmr -= Time2.deltaTime / time;
			SetAlpha(tmr);
			yield return null;
		}
		state = WindowState.closed;
		fading = false;
	}

	private void SetAlpha (float a){
		if(!spr) return;
		spr.dimensions = new Vector2(Screen.width, Screen.height);
		spr.color = new Color(0, 0, 0, Mathf.Clamp(a, 0, 1));
	}
}
