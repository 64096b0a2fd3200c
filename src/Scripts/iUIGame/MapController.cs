/*
 * Runs the level-select map. It builds the location list from buttons that have a level file and
 * tracks lock state, best stars and best score for each location. A second click on the selected
 * button starts loading. Open is called on returning from a level: depending on flags set by
 * UpdateInfo, it either plays the outro or tears the level down, then refreshes lock icons and
 * stars and saves progress. LoadLevel and Play hand off to Cinematic or Loading through a fade.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class MapController : MonoBehaviour {
	[NonSerialized]
	public static MapController instance;
	/// <summary>
	/// _Start fills this in button order, and only the first LocationCount entries are valid; slot
	/// indexes stop matching level numbers whenever a level file is missing.
	/// </summary>
	public Location[] Locations = new Location[40];
	 public virtual void Awake () {
		selected = transform.FindChild("Screen/back/selected");
		selected.active = false;
		selectedSpr = (tk2dSprite) selected.GetComponent(typeof(tk2dSprite));
		
		instance = this;
		back = transform.FindChild("Screen/back");
		_Start();
	}
	
	 public virtual void _Start () {
		LocationCount = 0;
		// Builds the names L01 to L40; a button without a level XML is hidden and gets no slot.
		for (int i=1; i<41; i++) {
			string name = "L"+(i<10?"0":"")+i.ToString();
			Transform _window = transform.FindChild("Screen/back/Buttons/"+name);
			if (!_window) continue;
			string path = System.IO.Path.Combine(Application.streamingAssetsPath, "Levels/"+name+".xml");
			bool mapExit = System.IO.File.Exists(path);
			_window.gameObject.active = mapExit;
			if (mapExit) {
				clickable _clickable = (clickable) _window.GetComponent(typeof(clickable));
				_clickable.OnClick = LoadLevel;
				_clickable.OnIn = LocIn;
				_clickable.OnOut = LocOut;
				Locations[LocationCount].name = name;
				// Only level 1 starts unlocked.
				Locations[LocationCount].locked = (i!=1);
				Locations[LocationCount].stars = 0; Locations[LocationCount].score = 0;
				// The developer score is indexed by level number, not slot: with L03 absent, L04
				// takes slot 2 but gets developerscores[3], which is 3050.
				Locations[LocationCount].developerscore = developerscores[i-1];
				LocationCount++;
			}
		}
		
		((clickable) transform.FindChild("Screen/buttons/btnMenu").GetComponent(typeof(clickable))).OnClick = (go) => MenuOpen();
		((clickable) transform.FindChild("Screen/buttons/btnPlay").GetComponent(typeof(clickable))).OnClick = (go) => Play();
				
		infoPanel = transform.FindChild("Screen/back/locationInfo_panel");
		infoPanel.gameObject.active = false;
		
		selectedLevel = string.Empty;
		selected.active = false;
		unlockBonusContent = false;
		StartCoroutine(UpdateSelect());
	}
	[DoNotSerialize]
	public int LocationCount;
	 public virtual void OnDeserialized () {
		StartCoroutine(UpdateSelect());
		// Restarts the highlight once saved state is restored and, outside survey mode, opens slot
		// 8 after slot 7 has stars; UpdateInfo skips that unlock when survey mode is on.
		if (!GameModes.instance.Survey && Locations[7].stars>0 && Locations[8].locked) Locations[8].locked = false;
	}
	public float scale;
	private Transform back;
	private Transform infoPanel;
	public string selectedLevel;
	private Transform selected;
	private tk2dSprite selectedSpr;

	 public virtual void Update () {
		// Scales the map to a 1366-pixel-wide reference, so a 2732-wide screen gives 2.
		scale = Screen.width/1366F;
		if (back.localScale.x!=scale) back.localScale = new Vector3(scale,scale,1);
		if (selected && selected.active) {
			// The highlight alpha swings between 0 and 1, about 1.6 times a second.
			float _alpha = 0.5F+Mathf.Sin(Time.realtimeSinceStartup*10)*0.5f;
			Color _color = selectedSpr.color;
			_color.a = _alpha;
			selectedSpr.color = _color;
		}
	}
	
	 public virtual void Play () {
		// The selected level already equals the button name, so LoadLevel takes its second-click
		// branch and starts loading.
		if (selectedLevel!=string.Empty) LoadLevel(transform.FindChild("Screen/back/Buttons/"+selectedLevel).gameObject);
	}
	
	public int CurrentLevel;
	
	public virtual IEnumerator UpdateSelect () {
		if (selectedLevel==string.Empty) selectedLevel = "L01";

		Transform btn = transform.FindChild("Screen/back/Buttons/"+selectedLevel);
		// перемещаем подсветку
		selected.transform.position = btn.position + new Vector3(0,0,-0.1f);
		selected.active = true;
		
		// выбранное прыгает
		float tmr = 0;
		while (tmr<1) {
			// tmr gains 5 per second, so the bounce lasts 0.2 s. Scale peaks at 1.1 when tmr is
			// 0.5, and both transforms are reset to 1 afterwards.
			tmr+=Time.deltaTime*5;
			btn.localScale = Vector3.one+(Vector3)(Vector2.one*Mathf.Sin(tmr*Mathf.PI)*0.1f);
			selected.localScale = Vector3.one+(Vector3)(Vector2.one*Mathf.Sin(tmr*Mathf.PI)*0.1f);
			yield return null;
		}
		
		
		btn.localScale = Vector3.one;
		selected.localScale = Vector3.one;
	}
	 
	 public virtual void LoadLevel (GameObject ob) {
		if (EditorController.EditMode) return;
		// loading is set on the starting click and cleared only by Open, so clicks during a load
		// are ignored.
		if (loading) {
			Debug.LogWarning("double click");
			return;
		}

		Location l = new Location();
		l.name = string.Empty;
		for (int i=0; i<LocationCount; i++) if (Locations[i].name==ob.name) l = Locations[i];
		
		if (l.locked && !GameController.instance.CheatModeOn) return;
		
		// A first click on a location only selects it; clicking the already-selected one starts
		// the level.
		if (selectedLevel!=ob.name) {
			selectedLevel = ob.name;
			StartCoroutine(UpdateSelect());
		} else {
			
			loading = true;
			// RegularMap tells Loading.Open to read the level from this controller.
			iUI.instance.RegularMap = true;
	
			if (Cinematic.instance.isPlayable(selectedLevel)) StartCoroutine(fade.instance.In(Cinematic.instance.Open));
			else StartCoroutine(fade.instance.In(Loading.instance.Open));			
		}
	}
	
	 public virtual void LocIn (GameObject go) {
		tk2dSlicedSprite panel = (tk2dSlicedSprite) infoPanel.FindChild("back").GetComponent(typeof(tk2dSlicedSprite));
		Vector2 _dimensions = panel.dimensions;
		// A locked or unmatched location gets a 60-high panel with at most one line; an open
		// location gets an 80-high panel with three lines.
		_dimensions.y = 60;
		panel.dimensions = _dimensions;
		tk2dTextMesh textmesh = (tk2dTextMesh) infoPanel.FindChild("back/text").GetComponent(typeof(tk2dTextMesh));
        int id=0;
        textmesh.text = string.Empty;
        for (id=0;id<LocationCount;id++) {
			Location l = Locations[id];
			if (l.name==go.name) {
				if (l.locked) {
                    textmesh.text = LanguageManager_js.GetText("UI.levelnotopened");
                } else {
					Vector2 _openDimensions = panel.dimensions;
					_openDimensions.y = 80;
					panel.dimensions = _openDimensions;
					// The level number comes from the name after its first character, so "L07"
					// gives 7.
					textmesh.text = LanguageManager_js.GetText("UI.playlevel")+UnityBuiltins.parseInt(go.name.Substring(1)).ToString()+"\n"+
                            LanguageManager_js.GetText("UI.topscore")+l.score.ToString()+"\n"+
                            LanguageManager_js.GetText("UI.developerscore")+l.developerscore.ToString();
				}
			}
		}
		textmesh.Commit();
		
		infoPanel.position = go.transform.position+new Vector3(0,100,-50);
		float _scale = 768F/Screen.height;
		
		// Keeps the panel on screen horizontally in 768-high UI units: at 1024x768 with a 200-wide
		// panel, x is limited to -412..412.
		if (infoPanel.localPosition.x < -Screen.width/2*_scale+panel.dimensions.x/2) {
			Vector3 _pos = infoPanel.localPosition;
			_pos.x = -Screen.width/2*_scale+panel.dimensions.x/2;
			infoPanel.localPosition = _pos;
		}
		else if (infoPanel.localPosition.x > Screen.width/2*_scale-panel.dimensions.x/2) {
			Vector3 _pos = infoPanel.localPosition;
			_pos.x = Screen.width/2*_scale-panel.dimensions.x/2;
			infoPanel.localPosition = _pos;
		}
		infoPanel.gameObject.active = true;
	}
 	 
 	 public virtual void LocOut (GameObject go) {
		infoPanel.gameObject.active = false;
	}
	 
	private bool SurveyOpen;
	private bool OutroOpen;
	private bool loading;
	
	 public virtual void Open () {
		infoPanel.gameObject.active = false;
		
		// A survey queued by UpdateInfo is faded in once.
		if (GameModes.instance.Survey && SurveyOpen) {
			StartCoroutine(fade.instance.In(Survey.instance.Open));
			SurveyOpen = false;
		}
		// When the outro is pending, Outro tears the level down instead, and the map refresh below
		// is skipped.
		if (OutroOpen) {
			StartCoroutine(fade.instance.In(Outro));
			OutroOpen = false;
			return;
		} else {
			loading = false;
			// вырубаем загрузку и уровень
			Loader.instance.Unload();
			LevelController.instance.Close();
			iUI.instance.Disable();
		
			iUI.instance.UnPause2();
		
			if (Achievements.instance.FullUnllock()) {
			}
		}

		GameObject.Find("/Intro").transform.FindChild("btn").gameObject.active = false;

		transform.GetChild(0).gameObject.active = true;

		bgMusic.inst.play("map_ambient",true);
		// The island number picks the ambient; a value outside 1 to 5 keeps the previous
		// ambientMap.
		if (currentIsland==1) ambientMap = "forest";
		else if (currentIsland==2) ambientMap = "swamp";
		else if (currentIsland==3) ambientMap = "rocks";
		else if (currentIsland==4) ambientMap = "desert";
		else if (currentIsland==5) ambientMap = "deadland";
		if (ambientMap!=string.Empty) bgMusic.inst.play(ambientMap,true);
		
		// доступные/закрытые уровни
		for (int i=0; i<LocationCount; i++) {
			Transform child = transform.FindChild("Screen/back/Buttons/"+Locations[i].name);
			child.FindChild("lock").gameObject.active = Locations[i].locked;
			Transform childStar = child.FindChild("stars"); 
			// Stars show only for unlocked locations, and only when LevelController.Mode is above
			// 1.
			childStar.gameObject.active = !Locations[i].locked && LevelController.instance.Mode>1;

			// открытые звёзды
			int index = 1;
			if (childStar.gameObject.active) foreach (Transform st in childStar) {
				Transform childStarActive = st.GetChild(0);
				// index counts star children from 1, so with 2 stars the first two star children
				// show their active child.
				childStarActive.gameObject.active = index++<=Locations[i].stars;
			}
		}
	
		UserSettings.instance.Save();
		windowTableOfRecords.instance.SaveScore();
	}
	
	 public virtual void UpdateInfo (string level, int stars, int score) {
		for (int i=0; i<LocationCount; i++) if (Locations[i].name==level) {
			Locations[i].locked = false;
			// Any call unlocks the location, and stars and score keep the best result.
			if (Locations[i].stars<stars) Locations[i].stars = stars;
			if (Locations[i].score<score) Locations[i].score = score;
			// A level counts as completed with at least one star, or in mode 1 regardless of
			// stars.
			if (Locations[i].stars>0 || LevelController.instance.Mode==1) {
				
				SurveyOpen = false; OutroOpen = false;
				// In survey mode, slot 7 queues the survey and does not unlock the next slot. Slot
				// 39, the fortieth, queues the outro and bonus content. Otherwise the next slot is
				// unlocked and selected. Open acts on these flags.
				if (i==7 && GameModes.instance.Survey) SurveyOpen = true; 
				else
				if (i==39) { print("Win!!!"); OutroOpen = true;
					UnlockBonusContent();
				} else {
					if (Locations[i+1].locked) {
						Locations[i+1].locked = false;
						selectedLevel = Locations[i+1].name;
					}
				}
				
				StartCoroutine(UpdateSelect());
				break;
			}
		}
		
		// analyze achievements
		Achievements.instance.CheckWinner();
		Achievements.instance.CheckExcellence();
		Achievements.instance.CheckFanat();
		Achievements.instance.CheckLevels();
	}

	public bool unlockBonusContent;	
	/// <summary>
	/// Forty developer scores, indexed by level number minus one.
	/// </summary>
	int[] developerscores = new int[] { 1170,1650,2210,3050,4370,
	 									4470,5810,5710,6180,5580,
										6440,6590,6790,7700,7070,
										8990,7050,7670,10430,8700,
										7630,8950,8040,6950,8080,
										9010,7730,8100,7310,8350,
										9520,8920,9570,9500,9340,
										8920,10210,8530,9480,8160
										};
	
	 public virtual void UnlockBonusContent () {
		unlockBonusContent = true;
	}
	 

	 public virtual void Close () {
		bgMusic.inst.stop("map_ambient");
		// ambientMap stays empty until Open picks an island ambient, so before that only the map
		// ambient is stopped.
		if (ambientMap!=string.Empty) bgMusic.inst.stop(ambientMap);
		transform.GetChild(0).gameObject.active = false;
	}
	 
	 public virtual void MenuOpen () {
		// The map closes and the menu opens only when the fade reaches its callback.
		StartCoroutine(fade.instance.In(_MenuOpen));
	}
	
	 public virtual void _MenuOpen () {
		Close();
		MenuController.instance.Open();
	}
	 
	 public virtual void Outro () {
		// Nothing happens unless an "Outro" cinematic is playable.
		if (Cinematic.instance.isPlayable("Outro")) {
			Loader.instance.Unload();
			LevelController.instance.Close();
			iUI.instance.Disable();
			Cinematic.instance.Open();
		}
	}
	
	 public virtual IEnumerator _Outro () {
        print("outro");
		yield break;
	}
	
	 public virtual void SkipOutro () {
		MenuController.instance.outro.Stop();
	}
 
 	 public virtual void TestUnlock () {
		print("test map unlock");
		print(LocationCount);
		for (int i=0; i<LocationCount; i++) {
			Locations[i].locked = false;
			Locations[i].stars = 3;
		}
		// After every slot is unlocked with three stars, slot 39 is reset to none and slot 12 to
		// one.
		Locations[39].stars = 0;
		Locations[12].stars = 1;
	}
	
	public int smokespeed = 2;
	public int currentIsland = 1;
	public string ambientMap = string.Empty;
			
}
