/*
 * End-of-level win window. Show is skipped while a dialogue, cutscene, film or creature window is
 * up. Otherwise it locks clicks to the window, hides the three stars, starts confetti and puts the
 * level number into the header. When the show animation ends, fireworks start and stars are
 * revealed by the stars count. OK hides the window and opens the map; replay preselects the
 * current level, fades and opens Loading. Hiding reverses the star animation and stops the
 * effects.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class windowWinner : ui_window {

	[NonSerialized]
	public static windowWinner instance;
	private int lineCounter;
	public int stars;

	public override void Awake() {
		instance = this;
	}

	public override void Start() {
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
		((clickable)transform.FindChild("window/footer/button_replay").GetComponent(typeof(clickable))).OnClick = _ => Restart();
	}

	public virtual void FitButtons() {
		var cb = transform.FindChild("window/footer/button_ok");
		var cb2 = transform.FindChild("window/footer/button_replay");
		var btn = (ui_button)cb.GetComponent(typeof(ui_button));
		var btn2 = (ui_button)cb2.GetComponent(typeof(ui_button));
		var txt = (tk2dTextMesh)cb.FindChild("text").GetComponent(typeof(tk2dTextMesh));
		var txt2 = (tk2dTextMesh)cb2.FindChild("text").GetComponent(typeof(tk2dTextMesh));
		// Each button is sized to its label's estimated width plus 10 units of padding.
		btn.width = (int)(txt.GetEstimatedMeshBoundsForString(txt.text).size.x+10);
		btn2.width = (int)(txt2.GetEstimatedMeshBoundsForString(txt2.text).size.x+10);
		btn.SetSize();
		btn2.SetSize();

		// Each button gets 84 extra units of room, and difW splits the leftover width into three
		// equal gaps. Example: W=600 and widths 100 and 120 give totalW=388 and difW=70, so OK
		// goes to -300+70+92=-138 and replay goes to 300-70-102=128.
		int totalW = btn.width+84+btn2.width+84;
		int W = width;

		int difW = (W-totalW)/3; 

		int x = -W/2+difW+(btn.width+84)/2;
		Vector3 to = cb.localPosition;
		to.x = x;
		cb.localPosition = to;
		
		x = W/2-difW-(btn2.width+84)/2;
		to = cb2.localPosition;
		to.x = x;
		cb2.localPosition = to;
	}

	public virtual void Restart() {

		int num = -1;
		string splvlname = String.Empty;

		try {
			splvlname = LevelController.instance.LevelName;
			// The last two characters are read as the level number. A shorter name, or one not
			// ending in digits, throws and leaves num at -1, so no map selection is made.
			num = int.Parse( splvlname.Substring(splvlname.Length-2, 2));
		}
		catch(Exception e) {
			print(e);
		}

		if(num != -1) {
			// Name length picks the map: 3 characters set MapController, 8 set CEMapController,
			// and any other length sets neither.
			if (splvlname.Length==3) 
				MapController.instance.selectedLevel = LevelController.instance.LevelName;
			else if (splvlname.Length==8) 
				CEMapController.instance.selectedLevel = LevelController.instance.LevelName;
		}

		// The level loads only when the fade-in calls back.
		StartCoroutine( fade.instance.In( () => LoadLevel() ));
		Hide();
	}

	public virtual void LoadLevel () {
		Loading.instance.Open();
	}


	public override void Show() {

		// Each guard logs a message and returns without showing the window.
		if(Dialogue.instance.IsShown()) {
			print("показан диалог. пусть сам и открывает WIN-окно");
			return;
		}
		if(Cutscenes.instance.IsPlaying) {
			print("показана катсцена. пусть сама и закрывает WIN-окно");
			return;
		}

		if(CinemaController.instance.IsPlaying) {
			print("показано кино. пусть само и закрывает WIN-окно");
			return;
		}
		if(windowCreature.instance.windowState != WindowState.closed) {
			print("показано окно существа. WIN-окно после него");
			return;
		}

		clickManager.instance.Lock(transform);
		// Stars start hidden; OnWindowShowEnd reveals them.
		transform.FindChild("window/content/Stars/01").active = false;
		transform.FindChild("window/content/Stars/02").active = false;
		transform.FindChild("window/content/Stars/03").active = false;
		// WaitForSeconds in the star and firework coroutines uses scaled time, so this value sets
		// their pace.
		Time.timeScale = 1 * EditorController.instance.TimeScale;


		var confetti = iUI.instance.transform.FindChild("root/end_level_confetti");
		confetti.active = true;
		confetti.GetComponent<ParticleSystem>().Play();




		int num = 0;
		try {
			// Same last-two-characters rule as Restart, but on failure num stays 0. For example,
			// "L07" shows 7 and an unparsable name shows 0.
			num = int.Parse( LevelController.instance.LevelName.Substring(LevelController.instance.LevelName.Length-2, 2));
		}
		catch(Exception e) {
			print(e);
		}


		var txt = (tk2dTextMesh)transform.FindChild("window/header/text").GetComponent(typeof(tk2dTextMesh));
		// "%d" in the localized text is replaced by the number.
		txt.text = LanguageManager_js.GetText("UI.levelcomplete").Replace("%d", num.ToString());
		txt.Commit();





		// Reset so AnimLine starts again from particles_line1.
		lineCounter = 0;
		base.Show();
	}

	public override void Hide() {
		clickManager.instance.Unlock();
		base.Hide();
	}

	public override void Ok() {
		Hide();
		iUI.instance.MapOpen();
	}

	public override void OnWindowShowBegin()
	{

	}

	public override void OnWindowShowEnd()
	{
		StartCoroutine( FireWorks() );
		// No stars are shown when Mode is 1. Otherwise the first star appears at once, the second
		// after 0.5 s if stars>1, and the third after 1 s if stars>2.
		if(LevelController.instance.Mode!=1) {
			StartCoroutine(NewAnimStar(transform.FindChild("window/content/Stars/01"), 0f, true));
			StartCoroutine(NewAnimStar(transform.FindChild("window/content/Stars/02"), .5f,  instance.stars>1));
			StartCoroutine(NewAnimStar(transform.FindChild("window/content/Stars/03"), 1f, instance.stars>2));
		}
	}

	public virtual IEnumerator NewAnimStar(Transform t, float tmr, bool show) {

		// A star that should stay hidden exits before waiting.
		if(!show) yield break;

		yield return new WaitForSeconds(tmr);
		t.active = true;

	}

	/// <summary>
	/// Reveals a text line left to right over about one second, with txt1 taken from txt2's parent.
	/// Each frame, vertices at or beyond tmr*360 get alpha 0 and the rest get alpha 1, while the
	/// particles slide 360 units. Example: at tmr=0.5 only vertices with x below 180 are visible.
	/// </summary>
	public virtual IEnumerator AnimLine(tk2dTextMesh txt2) {
		lineCounter++;
		var txt1 = (tk2dTextMesh)txt2.transform.parent.GetComponent(typeof(tk2dTextMesh));
		// lineCounter picks particles_line1, 2 and 3 in call order.
		var ps = transform.FindChild("window/content/Resources/particles_line"+lineCounter);
		ps.localPosition = txt1.transform.localPosition+(Vector3)new Vector2(10, -7);
		float from = ps.localPosition.x;
		float to = from+360;
		ps.active = true;
		ps.GetComponent<ParticleSystem>().Play();
		txt1.active = true;

		Mesh _mesh1 = ((MeshFilter)txt1.GetComponent(typeof(MeshFilter))).sharedMesh;
		// If either text has no mesh, the coroutine ends here.
		if(!_mesh1) yield break;
		
		Mesh _mesh2 = ((MeshFilter)txt2.GetComponent(typeof(MeshFilter))).sharedMesh;
		if(!_mesh2) yield break;

		Vector3[] _vert1 = _mesh1.vertices;
		Vector3[] _vert2 = _mesh2.vertices;

		Color[] _colors1 = _mesh1.colors;
		Color[] _colors2 = _mesh2.colors;

		int i = 0;
		float tmr = 0f;
		while(tmr<1) {
			tmr+=Time.deltaTime;

			ps.localPosition = new Vector3( Mathf.Lerp(from, to, tmr), ps.localPosition.y, ps.localPosition.z);

			for (i = 0; i < _mesh1.vertices.Length; i++) {
				_colors1[i] = new Color(1f, 1f, 1f, _vert1[i].x>=tmr*360? 0: 1);
			}
			_mesh1.colors = _colors1;


			for (i = 0; i < _mesh2.vertices.Length; i++) {
				// txt2's vertices are offset by its local x, so both texts are measured against
				// the same 0..360 sweep.
				_colors2[i] = new Color(1f, 1f, 1f, _vert2[i].x+txt2.transform.localPosition.x>=tmr*360? 0: 1);
			}
			_mesh2.colors = _colors2;

			yield return null;
		}
		ps.GetComponent<ParticleSystem>().Stop();
	}


	public override void OnWindowHideBegin() {
		var starAnim = transform.FindChild("window/content/Stars").animation;
		starAnim["StarsFly"].time = 0;
		// Speed -1 plays StarsFly in reverse as the window hides.
		starAnim["StarsFly"].speed = -1;
		starAnim.Play("StarsFly");
	}

	public override void OnWindowHideEnd () {

		var confetti = iUI.instance.transform.FindChild("root/end_level_confetti");
		confetti.GetComponent<ParticleSystem>().Stop();
		confetti.active = false;

		// Switches off the particle lines AnimLine may have turned on.
		transform.FindChild("window/content/Resources/particles_line1").active = false;
		transform.FindChild("window/content/Resources/particles_line2").active = false;
		transform.FindChild("window/content/Resources/particles_line3").active = false;
	}

	public virtual IEnumerator FireWorks() {
		var f1 = transform.FindChild("window/fw1");
		var f2 = transform.FindChild("window/fw2");
		var f3 = transform.FindChild("window/fw3");

		var p1 = (ParticleEmitter)f1.GetComponent(typeof(ParticleEmitter));
		var p2 = (ParticleEmitter)f2.GetComponent(typeof(ParticleEmitter));
		var p3 = (ParticleEmitter)f3.GetComponent(typeof(ParticleEmitter));

		// Three fixed bursts one second apart, each with a firework sound.
		p1.Emit();
		bgMusic.inst.playforce("firework");

		yield return new WaitForSeconds(1f);

		p2.Emit();
		bgMusic.inst.playforce("firework");

		yield return new WaitForSeconds(1f);

		p3.Emit();
		bgMusic.inst.playforce("firework");

		yield return new WaitForSeconds(1f);

		// Counts the three opening bursts. New bursts start only while the count is below 7, and
		// the check is per frame, so a single frame can push it past 7.
		var fireworkCounter = 3;

		// Runs every frame until the window starts closing.
		while(windowState!=WindowState.closing) {

			if(fireworkCounter<7) {

				// An emitter is relaunched only once all its particles are gone.
				if(p1.particleCount==0) {
					// A random screen-sized point is set as the world position, then the local z
					// is forced to -40.
					f1.position = new Vector3(UnityEngine.Random.value*Screen.width, UnityEngine.Random.value*Screen.height, -105);
					var _to = f1.localPosition;
					_to.z = -40;
					f1.localPosition = _to;
					p1.Emit();
					bgMusic.inst.playforce("firework");
					fireworkCounter++;
				}

				if(p2.particleCount==0) {
					f2.position = new Vector3(UnityEngine.Random.value*Screen.width, UnityEngine.Random.value*Screen.height, -105);
					var _to = f2.localPosition;
					_to.z = -40;
					f2.localPosition = _to;
					p2.Emit();
					bgMusic.inst.playforce("firework");
					fireworkCounter++;
				}

				if(p3.particleCount==0) {
					f3.position = new Vector3(UnityEngine.Random.value*Screen.width, UnityEngine.Random.value*Screen.height, -105);
					var _to = f3.localPosition;
					_to.z = -40;
					f3.localPosition = _to;
					p3.Emit();
					bgMusic.inst.playforce("firework");
					fireworkCounter++;
				}
			}

			yield return null;
		}
	}
}
