/*
 * Drives the level-loading screen shown between the map and gameplay. Open runs as a fade
 * callback: it reads the chosen level from whichever map is active, closes that map and the
 * cinematic, and shows a random hint. It then starts WaitAndLoad, which unloads the previous level
 * and waits for the fade before calling Load. Load starts the level loader and _waitForLoading,
 * which waits for the level, animates the bar for about a second and starts ambient sound once. It
 * then fades out through Close and hands over to the start cutscene or the briefing window.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class Loading : MonoBehaviour {
	[NonSerialized]
	public static Loading instance;
	private Transform back;
	private tk2dSlicedSprite progressSpr;
	/// <summary>
	/// PrepareSound sets this so sound is prepared only once per Open, and Open clears it again.
	/// </summary>
	private bool PreparedSound;

	 public virtual void Awake () {
		instance = this;    
		back = transform.FindChild("back");
		progressSpr =  (tk2dSlicedSprite) transform.FindChild("back/loading/progress").GetComponent(typeof(tk2dSlicedSprite));
	}

	 public virtual void Start () {
		// обновляем текст
		foreach (tk2dTextMesh tm in GetComponentsInChildren(typeof(tk2dTextMesh),true)) {
			if (tm.text.IndexOf("UI.")==0) {
				tm.text = LanguageManager_js.GetText(tm.text);
                tm.Commit();
			}
		}
	}

	public virtual object Progress {
		set {
			float value2 = Convert.ToSingle(value);
			// The scale reaches full width at a tenth of progress: 0.05 gives 0.5, and anything
			// from 0.1 up gives 1.
			float _scale = Mathf.Clamp(value2*10,0,1);
			Vector3 _spriteScale = progressSpr.scale;
			_spriteScale.x = _scale;
			progressSpr.scale = _spriteScale;

			// прогресс-бар
			float _size = 42 + value2 * 344;
			// Width grows linearly from 42 at progress 0 to 386 at progress 1, so 0.5 gives 214.
			Vector2 _dimensions = progressSpr.dimensions;
			_dimensions.x = _size;
			progressSpr.dimensions = _dimensions;
		}
	}

	 public virtual void Update () {
		// Scales the backdrop to screen height against a 768-pixel reference, so a 1536-pixel-high
		// screen gives 2.
		float scale = 1/(768f/Screen.height);
		back.localScale = new Vector3(scale,scale,1);
	}

    public virtual void OnEnable() { }
    public virtual void OnDisable() { }
	 

	 public virtual void Open () {
		Progress = 0;
		transform.GetChild(0).gameObject.active = true;
		
		string _level = null;
		// MapController.LoadLevel sets RegularMap before this fade callback runs; otherwise the
		// level comes from CEMapController.
		if (iUI.instance.RegularMap) {
		    _level = MapController.instance.selectedLevel;
			MapController.instance.Close();
		} else {
		   _level = CEMapController.instance.selectedLevel; 
		    CEMapController.instance.Close();
		}
		
		Cinematic.instance.Close();

		
		StartCoroutine(WaitAndLoad(_level));
		// With int bounds the upper limit 11 is excluded, giving 1 to 10; single digits get a
		// leading zero, producing keys like "UI.hint03" or "UI.hint10".
		int random = UnityEngine.Random.Range(1, 11);
        string prifix = random>=10 ? string.Empty : "0";		
		string text = LanguageManager_js.GetText("UI.hint"+prifix+random.ToString());
        tk2dTextMesh textmes = null;
        textmes = (tk2dTextMesh)transform.FindChild("back/text/text").GetComponent(typeof(tk2dTextMesh));
		textmes.text = text;
		textmes.Commit();

		PreparedSound = false;
	}

	public IEnumerator WaitAndLoad(string level) {
		// The previous level is unloaded first, and Load is called only once the fade reports
		// closed.
		Loader.instance.Unload();
		while (fade.instance.state!=WindowState.closed) yield return null;
		Load(level);
	}

	 public virtual void Load (string name) {
		LevelController.instance.Open();
		// LevelName must be set here because PrepareSound later parses it.
		LevelController.instance.LevelName = name;
		StartCoroutine(Loader.instance.Load(name));
		LevelController.instance.UpdateTimer();
		StartCoroutine(_waitForLoading());
	}

	public IEnumerator _waitForLoading() {
		while (!iUI.instance.LevelLoaded) yield return null;
		// t counts up by Time2.deltaTime to 1, so the bar fills over roughly one second, and sound
		// is prepared once t passes 0.2.
		float t = 0;
		while (t<1) {
			t += Time2.deltaTime;
			Progress = Mathf.Clamp(t,0,1);
			if (t>.2 && !PreparedSound) PrepareSound();
			yield return null;
		}
		
		iUI.instance.transform.FindChild("root/pause/collider").GetComponent<Collider>().enabled = false;
		
		// Close runs as the fade callback, hiding this screen and re-enabling the UI.
		StartCoroutine(fade.instance.In(Close));
		
		bool _cutscene = CinemaController.instance.IsThere("start");
		// Without a start cutscene the game is paused at once; with one, RunCutscene unpauses
		// first and pauses again afterwards.
		if (!_cutscene) iUI.instance.PauseFast();
		
		while (fade.instance.state!=WindowState.closed) yield return null;
		
		if (_cutscene) StartCoroutine(RunCutscene()); 
		else  RunGame();
			
		yield break;
	}

	 public virtual void PrepareSound () {
		// готовим звуки
		PreparedSound = true;
		LevelController.instance.ambientSound = string.Empty;
		LevelController.instance.musicSound = string.Empty;
		string _level = LevelController.instance.LevelName;
            // The last two characters of the level name pick the ambient: "L27" gives 27, which is
            // under 33 and selects "cave_ambient", while "L05" or "L40" select "forest".
            if (UnityBuiltins.parseInt(_level.Substring(_level.Length-2,2))<9) LevelController.instance.ambientSound = "forest";
            else if (UnityBuiltins.parseInt(_level.Substring(_level.Length-2,2))<17) LevelController.instance.ambientSound = "forest";
            else if (UnityBuiltins.parseInt(_level.Substring(_level.Length-2,2))<25) LevelController.instance.ambientSound = "forest";
            else if (UnityBuiltins.parseInt(_level.Substring(_level.Length-2,2))<33) LevelController.instance.ambientSound = "cave_ambient";
            else LevelController.instance.ambientSound = "forest";
		// parseInt truncates 1 + Random.value*3, so a random value of 0.5 yields track 2.
		LevelController.instance.musicSound = "el2_music_track"+ UnityBuiltins.parseInt(1+UnityEngine.Random.value*3);
		LevelController.instance.PlayAmbient();
	}

	 public virtual IEnumerator RunCutscene () {
		// The cutscene runs at the editor time scale, and the briefing starts only after both the
		// cutscene and the creature window have finished.
		Time.timeScale = 1.0f * EditorController.instance.TimeScale;
		iUI.instance.UnPause2();
		CinemaController.instance.Show("start");
		while (CinemaController.instance.IsPlaying) yield return null;
		while (windowCreature.instance.windowState!=WindowState.closed) yield return null;
		iUI.instance.Pause();	
		RunGame();
		yield break;
	}
	 
	 public virtual void RunGame () {
		windowBriffing.instance.Show();
	}

	 public virtual void LoadingCompleete () {
	
	}
	 

	 public virtual void Close () {
		transform.GetChild(0).gameObject.active = false;
		iUI.instance.Enable();
	}
}
