/*
 * Runs an in-game level editor as a MonoBehaviour. Enabling it sets the static EditMode flag,
 * switches the waypoint, building and decor controllers into editing, and draws immediate-mode GUI
 * windows on every OnGUI pass. The main window has six tabs for level-wide settings: background
 * and water, starting resources and CE toggles, waypoints, a building palette, decor packs, and
 * time limits and bonuses. It forwards Load, Save and Add requests to loader and controller
 * singletons. OpenParamWindow fills a set of typed selection slots, and OnGUI shows the parameter
 * window of the first filled slot. Update links waypoints after a one-second dwell and attaches a
 * dragged building to the waypoint nearest the mouse.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EditorController: MonoBehaviour {
	[System.NonSerialized]
	public static bool MouseOnGUI = false;
	
	[System.NonSerialized]
	public static bool EditMode = false;
	[System.NonSerialized]
	public static bool EditWayPoints = false;
	[System.NonSerialized]
	public static bool EditBuildings = false;
	[System.NonSerialized]
	public static bool EditDecors = false;	
	
	/// <summary>
	/// Backing value for FastGameplay. Write it through the property, because only the setter also
	/// updates Time.timeScale.
	/// </summary>
	bool _FastGameplay=false;
	
	[System.NonSerialized]
	public static EditorController instance;
	
	/// <summary>
	/// Backing fields for ActiveWayPoint and ActiveBuilding. Assign them through the properties so
	/// the circle highlight follows the selection. Update and the Delete shortcut read the fields
	/// directly.
	/// </summary>
	WayPoint activeWayPoint;
	Building activeBuilding;
	
	/// <summary>
	/// Neighbor waypoint currently being timed for a connect or disconnect. tryConnectToTmr holds
	/// the seconds it has stayed nearest, and activeWayPointState holds the direction of the
	/// pending change. Update resets all three together whenever an attempt ends or its target
	/// changes.
	/// </summary>
	WayPoint tryConnectToWayPoint;
	float tryConnectToTmr = 0;
	/// <summary>
	/// undefined means no attempt is running. TryToAttach and TryToDeattach mean a blue or yellow
	/// countdown is running against tryConnectToWayPoint.
	/// </summary>
	AttachingState activeWayPointState = AttachingState.undefined;

	/// <summary>
	/// Selection slots filled by OpenParamWindow with as-casts: each slot holds the object only if
	/// it has that slot's type, otherwise null. OnGUI opens the parameter window of the first
	/// non-null slot in its own fixed order, so an object matching several slots is edited through
	/// the earliest one in that chain.
	/// </summary>
	public WayPoint selectedWayPoint = null;
	MainBuilding selectedMainBuilding = null;
	Sawmill selectedSawmill = null;
	Farm selectedFarm = null;
	Mine selectedMine = null;
	Well selectedWell = null;
	Griffin selectedGriffin = null;
	MirtessaPlace selectedMI = null;
	TreeOfLife selectedTreeOfLife = null;
	TreeOfLife_place selectedTreeOfLife_p = null;
	Decor selectedDecor = null;
	Building selectedResOrBlock = null;
	Building selectedResStore = null;
	Building selectedRenewable = null;
	Building selectedNeutral = null;
	Building selectedItem = null;
	Building selectedDruidsAltar = null;
	Building selectedLighthouse = null;
	Building selectedStoneGiant = null;
	Building selectedMarket = null;
	Building selectedNeutralAnimal = null;
	Building selectedNeutralHuman = null;
	/// <summary>
	/// The raw object last passed to OpenParamWindow, whatever its type. The task window uses its
	/// runtime type name, and tab 2 hands it to drawOrder when it is a Building.
	/// </summary>
	public System.Object selectedObject = null;
	
	/// <summary>
	/// Icon folder for each decor pack, indexed by envpack just like DecorSprites. The pack buttons
	/// on tab 4 choose 0 to 14, and this array has one entry for each of them. Example: envpack 3
	/// reads "1", so that pack's icons load from Editor_Icons/1/.
	/// </summary>
	string[] DecorCollectionName = {"1","1","1","1","1","2","2","2","2","3","3","3","3","3","CE"};
	/// <summary>
	/// Index of the decor pack shown on tab 4. Only the pack buttons change it, and each of them
	/// also reallocates sliderDecor to match the new pack.
	/// </summary>
	int envpack = 0;
	/// <summary>
	/// Sprite names per decor pack. Each dictionary key becomes one horizontal scroll row on tab 4,
	/// and each name in its array becomes one icon button. The button loads its texture from
	/// Editor_Icons/&lt;folder&gt;/&lt;name&gt; and passes the same name to DecorsController.Add.
	/// Example: pack 3 has two keys, so it shows two rows, one of 3 buttons and one of 6.
	/// </summary>
	System.Collections.Generic.Dictionary<string, string[]>[] DecorSprites=new System.Collections.Generic.Dictionary<string, string[]>[]{
		new System.Collections.Generic.Dictionary<string, string[]>(){{"farm",new string[]{"farm_1","farm_2","farm_3"}},
			{"farm_decorations",new string[]{"farm_decorations_1","farm_decorations_2"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"mine",new string[]{"mine1","mine2","mine3"}},
			{"mine_decorations",new string[]{"mine_decorations1","mine_decorations2","mine_decorations3"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"well",new string[]{"well1","well2"}},
			{"well_decorations",new string[]{"well_decorations1","well_decorations2","well_decorations3"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"sawmill",new string[]{"sawmill1","sawmill2","sawmill3"}},
			{"sawmill_decorations",new string[]{"sawmill_decorations1","sawmill_decorations2","sawmill_decorations3","sawmill_decorations4","sawmill_decorations5","sawmill_decorations6"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"town",new string[]{"town1","town2","town3","town4"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"crystal_caves",new string[]{"crystal_cave1","crystal_cave2","crystal_cave3"}},
			{"crystal_caves_decorations",new string[]{"crystal_caves_decorations1","crystal_caves_decorations2","crystal_caves_decorations3","crystal_caves_decorations4"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"workshop",new string[]{"workshop1","workshop2","workshop3","workshop4"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"library",new string[]{"library1","library2","library3","library4"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"port",new string[]{"port1","port2","port3"}},
			{"port_decorations",new string[]{"port_decorations1","port_decorations2","port_decorations3","port_decorations4","port_decorations5"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"big_cave",new string[]{"big_cave1","big_cave2","big_cave3"}},
			{"big_cave_decorations",new string[]{"big_cave_decorations1","big_cave_decorations2","big_cave_decorations3","big_cave_decorations4"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"winter",new string[]{"winter1","winter2"}},
			{"winter_decorations",new string[]{"winter_decorations1","winter_decorations2","winter_decorations3","winter_decorations4","winter_decorations5"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"fished",new string[]{"fished1","fished2"}},
			{"fished_decorations",new string[]{"fished_decorations1","fished_decorations2","fished_decorations3","fished_decorations4","fished_decorations5","fished_decorations6","fished_decorations7"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"martess_castle",new string[]{"martess_castle1","martess_castle2"}},
			{"martess_castle_decorations",new string[]{"martess_castle_decorations1","martess_castle_decorations2"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"dragon",new string[]{"dragon_cave1","dragon_cave2"}},
			{"dragon_cave_decorations",new string[]{"dragon_cave_decorations"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"swamp_castle",new string[]{"swamp_castle1","swamp_castle2"}},
			{"swamp_castle_decorations",new string[]{"swamp_castle_decorations1","swamp_castle_decorations2","swamp_castle_decorations3","swamp_castle_decorations4"}}},
		new System.Collections.Generic.Dictionary<string, string[]>(){{"default",new string[]{"Workshop (1)","III-MainBuilding","III-Mine"}}}
	};
	
	/// <summary>
	/// One scroll offset per row of the current decor pack, consumed in key enumeration order. Its
	/// length must equal the pack's key count, which is why every pack switch allocates a new array
	/// before the rows are drawn.
	/// </summary>
	Vector2[] sliderDecor;
	
	/// <summary>
	/// Background names offered as buttons on tab 0. Clicking one assigns it to
	/// LevelController.BackgroundImage and copies it into the text field buffer, so the field shows
	/// what was chosen.
	/// </summary>
	string[] backgrounds = {"EL_1.1","EL_1.2","EL_1.3","EL_1.4","EL_1.5",
							"EL_2.1","EL_2.2","EL_2.3","EL_2.4","EL_2.5",
							"EL_3.1","EL_3.2","EL_3.3","EL_3.4","EL_3.5",
							"field1","field2","mountains1","mountains2",
							"tavern",
							"bg_win","bg_crystall","bg_fish","bg_lava","bg_martessa"};
	
	/// <summary>
	/// tk2d camera found on the main camera in Awake. The zoom slider in the main window writes its
	/// nativeResolutionHeight directly.
	/// </summary>
	tk2dCamera cam = null;
	/// <summary>
	/// Screen rectangles of the main window (id 0), the shared parameter window (id 1) and the task
	/// window (id 2). GUI.Window returns the rectangle after any drag, so OnGUI stores each result
	/// back to keep the window where the user left it.
	/// </summary>
	Rect windowRect;
	Rect paramWindowRect;
	/// <summary>
	/// The task window starts at x 300, just right of the 300-pixel main window.
	/// </summary>
	Rect taskWindowRect  = new Rect(300, 0, 300, 300);
	/// <summary>
	/// Toggled from the main window. When true, OnGUI draws the task window and includes its
	/// rectangle in the MouseOnGUI test.
	/// </summary>
	bool windowTasks = false;
	/// <summary>
	/// The Cinema and Achievements toggles write these public flags. No window is drawn for them in
	/// this class.
	/// </summary>
	public bool windowCinema = false;
	public bool windowAchievements = false;
	
	/// <summary>
	/// Default height of the main window, and the initial y of the parameter window docked below
	/// it. windowBaseEditor resets the main window to this height on each pass before the active
	/// tab overrides it.
	/// </summary>
	private int termline=655;
	
	/// <summary>
	/// Text buffer for the background field on tab 0. Typing only edits the buffer; the set button
	/// applies it. UpdateData reloads it from LevelController.
	/// </summary>
	string _backgroundImage=string.Empty;
	
	/// <summary>
	/// Selected tab, 0 to 5, returned by the six-column selection grid. Each tab branch sets its
	/// own window height.
	/// </summary>
	private int editorTools;
	/// <summary>
	/// Six textures each. The first array gives one image per tab of the tool grid. The second
	/// gives one image per bonus type, used for both the bonus buttons and the bonus list icons on
	/// tab 5.
	/// </summary>
	private Texture2D[] editorToolsPanelImages = new Texture2D[6];
	private Texture2D[] editorToolsBonusImages = new Texture2D[6];
	/// <summary>
	/// Sub-tab of tab 1: 0 shows the morph toggles and 1 shows the collectable toggles.
	/// </summary>
	private int ceTools;
	
	/// <summary>
	/// Scroll offsets kept between passes, since a GUILayout scroll view must be given its previous
	/// offset back every frame. background3ScrollPos wraps the whole building palette; the others
	/// scroll a single row each.
	/// </summary>
	public Vector2 buildingsMainScrollPos;
	public Vector2 buildingsResourceScrollPos;
	public Vector2 buildingsBlockerScrollPos;
	public Vector2 buildingsNeutralScrollPos;
	public Vector2 buildingsEL3ScrollPos;
	public Vector2 backgroundScrollPos;
	public Vector2 background3ScrollPos;
	/// <summary>
	/// Colour channel chosen for butterfly tinting in the animal window: 0 red, 1 green, 2 blue.
	/// </summary>
	public int curcolor;
	
	/// <summary>
	/// Runs when Unity creates the component, before Awake, so it only sets values that need no
	/// scene objects. sliderDecor starts sized for pack 0, which has two keys and matches the
	/// initial envpack of 0.
	/// </summary>
	public EditorController() {
		windowRect = new Rect(0, 0, 300, termline);
		paramWindowRect = new Rect(0, termline, 300, 350);
		sliderDecor = new Vector2[DecorSprites[0].Count];
	}
	
	/// <summary>
	/// Publishes this instance and caches the camera. The main camera must carry a tk2dCamera,
	/// because windowBaseEditor reads cam on every pass.
	/// </summary>
	public virtual void Awake() {
		instance = this;
		cam = (tk2dCamera)Camera.main.GetComponent(typeof(tk2dCamera));
    }
	
	/// <summary>
	/// Setting the property rewrites Time.timeScale at once: 3 when true, 1 when false. This also
	/// scales Time.deltaTime, so the one-second dwell in Update takes about a third of a second of
	/// real time while fast gameplay is on.
	/// </summary>
	public virtual bool FastGameplay {
		get { return _FastGameplay; }
		set {
			_FastGameplay = value;
			Time.timeScale=TimeScale;
		}
	}
	
	public virtual float TimeScale {
		// Derived from FastGameplay alone; there is no separate stored value.
		get { return FastGameplay?3.0f:1.0f; }
	}
	
	/// <summary>
	/// Enters edit mode. The flag is set first so that EnableEditor receives true.
	/// DecorsController.instance is used without a check and must exist. The other controllers are
	/// skipped when their instance is absent, and the level view opens while the map, CE map and
	/// menu screens close.
	/// </summary>
	public virtual void OnEnable() {
		EditMode = true;
		
		DecorsController.instance.EnableColliders(true);
		if (WayPointsController.instance) WayPointsController.instance.EnableEditor(EditMode);
		if (BuildingsController.instance) BuildingsController.instance.EnableEditor(EditMode);
		
		if (LevelController.instance) LevelController.instance.Open();
		if (MapController.instance) MapController.instance.Close();
		if (CEMapController.instance) CEMapController.instance.Close();
		if (MenuController.instance) MenuController.instance.Close();

		// Turns on the first child of the iUI object.
		iUI.instance.transform.GetChild(0).active=true;
	}
	
	/// <summary>
	/// Leaves edit mode, normally through CloseEditor. The controllers receive false, decor
	/// colliders are switched off, and MouseOnGUI is cleared because OnGUI stops running and would
	/// otherwise keep its last value.
	/// </summary>
	public virtual void OnDisable() {
		EditMode = false;
		
		DecorsController.instance.EnableColliders(false);
		if (WayPointsController.instance) WayPointsController.instance.EnableEditor(EditMode);
		if (BuildingsController.instance) BuildingsController.instance.EnableEditor(EditMode);
		
		MouseOnGUI = false;
		
		// Sets the iUI LevelLoaded flag as the last step of leaving the editor.
		iUI.instance.LevelLoaded = true;
	}
	
	/// <summary>
	/// Passes straight through to LevelController.LevelName. The main window's text field edits
	/// that value every pass, and Load, Reset and Save all use it as the level name.
	/// </summary>
	public virtual string levelName {
		get {
			return LevelController.instance.LevelName;
		}
		set {
			LevelController.instance.LevelName = value;
		}
	}

	/// <summary>
	/// Clears the raw selection and every typed slot except selectedWayPoint. After this, no
	/// building or decor parameter window opens on the next OnGUI pass.
	/// </summary>
	public virtual void backgroundClick() {
		selectedObject = null;

		selectedMainBuilding = null;
		selectedSawmill = null;
		selectedFarm = null;
		selectedMine = null;
		selectedWell = null;
		selectedGriffin = null;
		selectedMI = null;
		selectedTreeOfLife = null;
		selectedTreeOfLife_p = null;
		selectedDecor = null;
		selectedResOrBlock = null;
		selectedResStore = null;
		selectedRenewable = null;
		selectedNeutral = null;
		selectedItem = null;
		selectedDruidsAltar = null;
		selectedLighthouse = null;
		selectedStoneGiant = null;
		selectedMarket = null;
		selectedNeutralAnimal = null;
		selectedNeutralHuman = null;
	}
	
	/// <summary>
	/// Draws the editor windows on each GUI pass. The main window is always drawn, the task window
	/// only when toggled, and the parameter window for the first non-null selection slot in the
	/// chain below. All parameter windows can share id 1 because at most one is drawn per pass.
	/// </summary>
	public virtual void OnGUI() {
		// The lambdas drop the window id, since each callback draws a fixed layout.
		windowRect = GUI.Window (0, windowRect, id => windowBaseEditor(), "Редактор");
		
		if (windowTasks)
			taskWindowRect = GUI.Window (2, taskWindowRect, id => windowTaskEditor(), "Цели");
		
		// Docking rule: while the main window sits at the origin and the parameter window at x 0,
		// the parameter window is placed directly under the main one. Example: tab 4 sets the main
		// height to 565, so the parameter window's y becomes 565. Dragging either window away ends
		// the docking.
		if (windowRect.x == 0 && windowRect.y == 0 && paramWindowRect.x == 0) paramWindowRect.y=windowRect.height;
		
		// The order of this chain decides which window an object gets when it fills several slots.
		// Example: a building that fills both selectedNeutral and selectedLighthouse opens the
		// neutral window, because that test comes first. paramWindowOpen records whether any
		// branch drew, for the mouse test at the end.
		bool paramWindowOpen = false;
		if (selectedMarket) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamMarketEditor(), "Параметры (рынок)");
			// Each GUI.Window branch fixes the height after drawing, because GUI.Window does not
			// size itself. The new height takes effect on the next pass.
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedNeutralAnimal) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamNeutralAnimalEditor(), "Параметры (живность)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedNeutralHuman) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamNeutralHumanEditor(), "Параметры (жители)");
			// The resident window is taller than most because it carries a two-column type grid
			// and two 3D sliders.
			paramWindowRect.height = 300;
			paramWindowOpen = true;
		} else if (selectedWayPoint) {
			// Waypoints come after the market, animal and resident slots but before every building
			// slot.
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamWayPointEditor(), "Параметры (Узловая точка)");
			paramWindowRect.height = 100;
			paramWindowOpen = true;
		} else if (selectedMainBuilding) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamMainEditor(), "Параметры (Главное)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedSawmill) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamSawmillEditor(), "Параметры (Лесопилка)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedFarm) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamFarmEditor(), "Параметры (Ферма)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedMine) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamMineEditor(), "Параметры (Шахта)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedWell) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamWellEditor(), "Параметры (Колодец)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedGriffin) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamGriffinEditor(), "Параметры (Дом грифона)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedMI) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamMirtessaPlace(), "Параметры (Дом мортессы)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedTreeOfLife) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamTreeOfLifeEditor(), "Параметры (Дерево жизни)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedTreeOfLife_p) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamTreeOfLifePEditor(), "Параметры (будущее Дерево жизни)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedDecor) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamDecorEditor(), "Параметры (Декор)");
			// The decor window is taller because it stacks seven slider rows.
			paramWindowRect.height = 300;
			paramWindowOpen = true;
		} else if (selectedResOrBlock) {
			// This branch uses GUILayout.Window, which sizes the rectangle from its content. No
			// height is set here, and the window grows with the extra sections drawn for bridges,
			// monsters or 3D models.
			paramWindowRect = GUILayout.Window (1, paramWindowRect, id => windowParamResOrBlockEditor(), "Параметры (ресурсы или блокеры)");
			paramWindowOpen = true;
		} else if (selectedResStore) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamResStoreEditor(), "Параметры (генератор ресурсов)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedRenewable) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamRenewableEditor(), "Параметры (генератор ресурсов)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedNeutral) {
			// The generic neutral window comes after the specific building windows and before the
			// druids altar, lighthouse and stone giant ones.
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamNeutralEditor(), "Параметры (нейтральные)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedItem) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamItemEditor(), "Параметры");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedDruidsAltar) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamDruidsAltarEditor(), "Параметры (Алтарь Друидов)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedLighthouse) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamLighthouseEditor(), "Параметры (Маяк)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		} else if (selectedStoneGiant) {
			paramWindowRect = GUI.Window (1, paramWindowRect, id => windowParamStoneGiantEditor(), "Параметры (Алтарь Друидов)");
			paramWindowRect.height = 200;
			paramWindowOpen = true;
		}
		
		// Input.mousePosition counts y from the bottom of the screen, while GUI rectangles count
		// from the top, so y is flipped. Example: on a 768-pixel screen a mouse at y 700 becomes
		// 68, which lies inside the main window's 0 to 655 band at x 0.
		Vector3 curPos = Input.mousePosition;
		curPos.y = Screen.height - curPos.y;
		
		// Hit test against the rectangles stored in this pass. The parameter and task windows
		// count only when drawn, so a closed window's old rectangle cannot block input.
		MouseOnGUI = (paramWindowOpen && paramWindowRect.Contains(curPos)) 
			|| (windowRect.Contains(curPos)) || (windowTasks && taskWindowRect.Contains(curPos));
	}
	
	/// <summary>
	/// Started by the Continue button inside the main window callback. Yielding one frame lets the
	/// current GUI pass finish before the component is switched off, which then runs OnDisable.
	/// </summary>
	public virtual IEnumerator CloseEditor() {
		yield return null;
		this.active = false;
	}

	/// <summary>
	/// Task window. The add button names a new task after the selected object's runtime type; it is
	/// hidden for waypoints and when nothing is selected. The ITEM button always adds a PICKUP
	/// task. Each existing task is then listed with editable condition and text and a delete
	/// button.
	/// </summary>
	public virtual void windowTaskEditor() {
		string building = string.Empty;
		if (selectedObject != null) {
			// The name comes from Type.ToString, so it includes any namespace of the selected
			// class.
			if (selectedObject.GetType()!=typeof(WayPoint))
				building = selectedObject.GetType().ToString();
			
			if (building != string.Empty)
				if (GUILayout.Button("+ "+building)) Tasks.instance.Add(building, string.Empty, string.Empty);
		}
    	
		if (GUILayout.Button("+ ITEM")) Tasks.instance.Add("PICKUP", string.Empty, string.Empty);
		
		Task task = null;
		// The loop condition calls GetTasksCount on every iteration, so a deletion made in this
		// pass shortens the loop at once.
		for (int i = 0; i < Tasks.instance.GetTasksCount(); i++) {
     		GUILayout.BeginHorizontal();
			task = Tasks.instance.GetTask(i);
			if (task == null) { continue; }
			// The building name is shown, but edits to it are discarded because the return value
			// is not stored. Condition and text are written back every pass.
			GUILayout.TextField(task.building, GUILayout.Width(80));
			task.condition = GUILayout.TextField(task.condition, GUILayout.Width(80));
			task.text = GUILayout.TextField(task.text, GUILayout.Width(80));
			if (GUILayout.Button("-")) Tasks.instance.Del(task);
			GUILayout.EndHorizontal();
   		}

	 	// Called last so the buttons and fields above receive their clicks first; the remaining
	 	// window area drags the window.
	 	GUI.DragWindow();
	}
	
	/// <summary>
	/// Main window body: zoom slider, level name, file buttons, cinemation toolbar, window toggles,
	/// the six-tab tool grid, and then the active tab's controls. Most controls read a live value
	/// from a controller and write the returned value back every pass, so edits apply immediately
	/// with no apply step.
	/// </summary>
	public virtual void windowBaseEditor() {
		int c;
     	GUILayout.BeginHorizontal();
		GUILayout.Label("Масштаб:", GUILayout.Width(70));
		// Zoom: the slider runs from 768 to 1536, and the result is truncated to int before it
		// reaches the camera.
		cam.nativeResolutionHeight = (int)GUILayout.HorizontalSlider (cam.nativeResolutionHeight, 768, 1536);
      	GUILayout.EndHorizontal();
		
		// Writes through levelName, so LevelController.LevelName always matches the field.
		levelName = GUILayout.TextField(levelName);

      	GUILayout.BeginHorizontal();
		// Load clears the UI, unloads the current level and starts loading the level named in the
		// field as a coroutine on this component. It then switches to the level screen. The screen
		// controllers here are called without null checks, so all of them must exist.
		if (GUILayout.Button("Load")){
			iUI.instance.Reset();			
			Loader.instance.Unload();
			StartCoroutine(Loader.instance.Load(levelName));
			MapController.instance.Close();
			CEMapController.instance.Close();
			MenuController.instance.Close();
			LevelController.instance.Open();
		}
		
		// Saves the current level under the name in the text field, with no confirmation step.
		if (GUILayout.Button("Save"))
			Loader.instance.Save(levelName);

		GUILayout.Space(15);

		// Reset runs the same sequence as Load, reloading the level named in the field.
		if(GUILayout.Button("Reset")){
			iUI.instance.Reset();			
			Loader.instance.Unload();
			StartCoroutine(Loader.instance.Load(levelName));
			MapController.instance.Close();
			CEMapController.instance.Close();
			MenuController.instance.Close();
			LevelController.instance.Open();
		}
		
		// Continue leaves the editor through CloseEditor rather than disabling the component at
		// once.
		if (GUILayout.Button("Continue")) StartCoroutine(CloseEditor());
      	GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		// After the loop, c equals the number of cinemations, which sizes the toolbar at 32 pixels
		// per entry. Example: three cinemations give a 96-pixel toolbar. With none, the toolbar is
		// skipped and only the + button shows.
		string[] cinemations = new string[CinemaController.instance.cinemations.Length];
		for(c=0;c<CinemaController.instance.cinemations.Length;c++)
			cinemations[c]=CinemaController.instance.cinemations[c].name;
		if (c>0){
			// The toolbar writes the chosen index straight into cinemationActive.
			CinemaController.instance.cinemationActive = GUILayout.Toolbar(CinemaController.instance.cinemationActive,cinemations,GUILayout.Width(32*c));
			GUILayout.Space(10);
		}
		// NewCinema adds a cinemation, and its toolbar button appears on the next pass.
		if (GUILayout.Button("+",GUILayout.Width(20))) CinemaController.instance.NewCinema();
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		// These toggles only flip flags. OnGUI reads windowTasks to decide whether to draw the
		// task window.
		windowTasks = GUILayout.Toggle(windowTasks,"Tasks");
		windowCinema = GUILayout.Toggle(windowCinema,"Cinema");
		windowAchievements = GUILayout.Toggle(windowAchievements,"Achievements");
		GUILayout.EndHorizontal();
		
		// Tab grid with six columns, one per panel image. The returned index selects the branch
		// below.
		editorTools = GUILayout.SelectionGrid(editorTools, editorToolsPanelImages, 6, new GUILayoutOption[] {GUILayout.Height(50)});

		string str;
		int t,u,cnt;
		// Reset to the default height on each pass. Every tab except tab 0 overrides it below.
		windowRect.height=termline;
		if(editorTools==0){
			// Water controls appear only on water levels. Caustic and wave speed and alpha range
			// from 0 to 1, and their dx and dy offsets from -100 to 100. All of them are written
			// straight to LevelController.
			if(LevelController.instance.IsWater){//Вода и каустика
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
				GUILayout.Label("каустика:");
				GUILayout.BeginHorizontal();
				GUILayout.Label("speed:");
				LevelController.instance.water_caustic_speed = GUILayout.HorizontalSlider(LevelController.instance.water_caustic_speed,0,1.00f,GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("alpha:");
				LevelController.instance.water_caustic_alpha = GUILayout.HorizontalSlider(LevelController.instance.water_caustic_alpha,0,1.00f,GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("dx:");
				LevelController.instance.water_caustic_dx = GUILayout.HorizontalSlider(LevelController.instance.water_caustic_dx,-100,100,GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("dy:");
				LevelController.instance.water_caustic_dy = GUILayout.HorizontalSlider(LevelController.instance.water_caustic_dy,-100,100,GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.BeginVertical();
				GUILayout.Label("волны:");
				GUILayout.BeginHorizontal();
				GUILayout.Label("speed:");
				LevelController.instance.water_waves_speed = GUILayout.HorizontalSlider(LevelController.instance.water_waves_speed,0,1.00f,GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("alpha:");
				LevelController.instance.water_waves_alpha = GUILayout.HorizontalSlider(LevelController.instance.water_waves_alpha,0,1.00f,GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("dx:");
				LevelController.instance.water_waves_dx = GUILayout.HorizontalSlider(LevelController.instance.water_waves_dx,-100,100,GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("dy:");
				LevelController.instance.water_waves_dy = GUILayout.HorizontalSlider(LevelController.instance.water_waves_dy,-100,100,GUILayout.Width(60));
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
			}	
			
			GUILayout.BeginHorizontal();
			// Typing only edits the buffer, and the set button applies it. The list buttons below
			// apply their name immediately and also update the buffer.
			_backgroundImage = GUILayout.TextField(_backgroundImage);
			if(GUILayout.Button("set",GUILayout.Width(30))) LevelController.instance.BackgroundImage = _backgroundImage;
			GUILayout.EndHorizontal();
			
			// Every entry of backgrounds becomes one button inside the scroll view, in array
			// order.
			backgroundScrollPos = GUILayout.BeginScrollView(backgroundScrollPos);
				foreach (string bg in backgrounds) 
					if(GUILayout.Button(bg)) {
							_backgroundImage=bg;
							LevelController.instance.BackgroundImage = bg;
						}
			GUILayout.EndScrollView();
		} else if(editorTools==1){
			// Starting resources: four columns for wood, food, crystal and water, each with an
			// initial amount and a maximum. The tab is shorter than the default, and the CE
			// sub-tabs below raise the height again.
			windowRect.height=490;
			GUILayout.BeginHorizontal();
			
				GUILayout.BeginVertical();
				
				GUILayout.Label("дерево:");
				// Each field parses its text every pass and writes the number back. int.Parse
				// throws on empty or non-numeric text, and the catch then sets the value to 0.
				// Example: clearing the field makes the value 0, so the field shows 0 on the next
				// pass; typing 12 after it gives "012", which parses as 12.
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.initTreeResource.ToString()) ); LevelController.instance.initTreeResource = tmp; }
				catch (System.Exception ex) { LevelController.instance.initTreeResource=0; }

				GUILayout.Label("макс.:"); 
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.treeResourceMax.ToString()) ); LevelController.instance.treeResourceMax = tmp; }
				catch (System.Exception ex) { LevelController.instance.treeResourceMax=0; }
				
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical();
				
				GUILayout.Label("еда:");
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.initFoodResource.ToString()) ); LevelController.instance.initFoodResource = tmp; }
				catch (System.Exception ex) { LevelController.instance.initFoodResource=0; }
				
				GUILayout.Label("макс.:"); 
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.foodResourceMax.ToString()) ); LevelController.instance.foodResourceMax = tmp; }
				catch (System.Exception ex) { LevelController.instance.foodResourceMax=0; }
				
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical();
				
				GUILayout.Label("кристаллы:");
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.initCrystallResource.ToString()) ); LevelController.instance.initCrystallResource = tmp; }
				catch (System.Exception ex) { LevelController.instance.initCrystallResource=0; }

				GUILayout.Label("макс.:"); 
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.crystallResourceMax.ToString()) ); LevelController.instance.crystallResourceMax = tmp; }
				catch (System.Exception ex) { LevelController.instance.crystallResourceMax=0; }
				
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical();
				
				GUILayout.Label("вода:");
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.initWaterResource.ToString()) ); LevelController.instance.initWaterResource = tmp; }
				catch (System.Exception ex) { LevelController.instance.initWaterResource=0; }

				GUILayout.Label("макс.:"); 
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.waterResourceMax.ToString()) ); LevelController.instance.waterResourceMax = tmp; }
				catch (System.Exception ex) { LevelController.instance.waterResourceMax=0; }	
				
				GUILayout.EndVertical();
				
			GUILayout.EndHorizontal(); 
			
			
			// The fields above store their values immediately; this button separately calls
			// SetInitResourceValues on the level controller.
			if (GUILayout.Button("Установить как текущие")) LevelController.instance.SetInitResourceValues();
			
			
			int ind1=0,j=0;
			// Sub-tabs for CE content. Each branch adds its own palette button and toggle grid and
			// sets its own window height.
			ceTools = GUILayout.SelectionGrid(ceTools, new string[] {"morph","collectables"}, 2, new GUILayoutOption[] {GUILayout.Height(30)});
			if(ceTools == 0){
				windowRect.height=520;
				GUILayout.BeginHorizontal();
				// Adds a cemorph object through the building controller, the same route the
				// palette on tab 3 uses.
				if (GUILayout.Button("[CE] добавить морф. объект")) BuildingsController.instance.Add(BuildingsController.buildingType.cemorph);
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
				ind1=0;
				// Twenty-four toggles labelled 1 to 24 write MorphObjects[0] to [23]. ind1 counts
				// toggles in the current row and closes the row after four, giving six rows. The
				// final EndHorizontal closes the last row opened, which is empty. MorphObjects
				// must hold at least 24 entries.
				for(j=1;j<=24;j++) {
					CEController.instance.MorphObjects[j-1]=GUILayout.Toggle(CEController.instance.MorphObjects[j-1], j.ToString());
					if(++ind1==4){
						ind1 = 0;
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();	
					}
				}
				GUILayout.EndHorizontal();	
			} else if(ceTools == 1){
				windowRect.height=650;
				GUILayout.BeginHorizontal();
				// Adds a cebook object through the building controller.
				if (GUILayout.Button("[CE] добавить коллекционный объект")) BuildingsController.instance.Add(BuildingsController.buildingType.cebook);
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				ind1=0;
				// Fifty toggles labelled 1 to 50 write CollectObjects[0] to [49], five per row in
				// ten rows. CollectObjects must hold at least 50 entries.
				for(j=0;j<50;j++) {
					CEController.instance.CollectObjects[j]=GUILayout.Toggle(CEController.instance.CollectObjects[j],(j+1).ToString());
					if(++ind1==5){
						ind1 = 0;
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();	
					}
				}
				GUILayout.EndHorizontal();	
			}
		} else if(editorTools==2){
			windowRect.height=220;
			// Waypoint tab. With editing on, it shows an add button and, when the raw selection is
			// a Building, that building's layer field through drawOrder.
			EditWayPoints = GUILayout.Toggle(EditWayPoints, "редактировать точки");
			if(EditWayPoints){
				windowRect.height=260;
				GUILayout.BeginHorizontal();
				// WayPointsController.Add creates the point. The F key in Update is the other way
				// to add one, and it also moves the new point to the cursor.
				if (GUILayout.Button("добавить")) WayPointsController.instance.Add();
				GUILayout.EndHorizontal();	
				// The as-cast gives null for anything that is not a Building, and drawOrder then
				// draws nothing.
				drawOrder(selectedObject as Building);
			}
		} else if(editorTools==3){
							
			// Building palette. Every button calls BuildingsController.Add with one buildingType
			// value. The outer scroll view wraps the section labels and rows, so the whole palette
			// scrolls inside the main window, which keeps the default height.
			EditBuildings = GUILayout.Toggle(EditBuildings, "редактировать постройки");
			windowRect.height=220;
			if(EditBuildings){
				windowRect.height=termline;
				background3ScrollPos = GUILayout.BeginScrollView(background3ScrollPos);
				GUILayout.Label("Основные");
				
				// Each palette row sits in its own fixed-height scroll view, so a long row scrolls
				// sideways instead of widening the window.
				buildingsMainScrollPos = GUILayout.BeginScrollView(buildingsMainScrollPos, GUILayout.Height(85));
				GUILayout.BeginHorizontal();
					// Icon buttons load their texture through Resources.Load on every GUI pass;
					// Resources.Load gives null when the path is missing. The two tree_of_life
					// icons below add lifetree and lifetree_place respectively.
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/main", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.main); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/sawmill", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.sawmill); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/farm", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.farm); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/mine", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.mine); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/well", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.well); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/griffin", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.griffin); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/fishing_place", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.fishingplace); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/warehouse", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.warehouse); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/mine_large", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.minelarge); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/water_tower", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.watertower); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/tree_of_life", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.lifetree); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/tree_of_life", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.lifetree_place); 
					if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/Buildings/renewable", typeof(Texture2D)), GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.renewable); 
					// The item button has a text label instead of an icon, with the same 60 by 60
					// size.
					if(GUILayout.Button("ITEM", GUILayout.Width(60), GUILayout.Height(60))) BuildingsController.instance.Add(BuildingsController.buildingType.item); 
				GUILayout.EndHorizontal();
   				GUILayout.EndScrollView();
				
				GUILayout.Label("Ресурсы");
				GUILayout.BeginHorizontal();
					// Resource nodes: one text button per resource type, added like the buildings
					// above.
					if(GUILayout.Button("tree", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.tree); 
					if(GUILayout.Button("food", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.food); 
					if(GUILayout.Button("crystall", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.crystall); 
					if(GUILayout.Button("water", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.water); 
				GUILayout.EndHorizontal();
				
				GUILayout.Label("Блокеры");
				// Blockers and a few neutral objects share this row. The buildingType at the end
				// of each line decides what is added, not the label.
				buildingsBlockerScrollPos = GUILayout.BeginScrollView(buildingsBlockerScrollPos, GUILayout.Height(55));
				GUILayout.BeginHorizontal();
					if(GUILayout.Button("яма", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerpit); 
					if(GUILayout.Button("мост", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbrokenbridge); 
					if(GUILayout.Button("камень", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerstone); 
					if(GUILayout.Button("большой\nкамень", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigstone); 
					if(GUILayout.Button("большой\nкамень 2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigstone2); 
					if(GUILayout.Button("огонь", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerfire); 
					if(GUILayout.Button("огонь2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerfire2);
					if(GUILayout.Button("куча\nкамней", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbulkstone); 
					if(GUILayout.Button("куча\nветок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbulksticks); 
					if(GUILayout.Button("большой\nкристалл", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigcrystall); 
					if(GUILayout.Button("животное", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockeranimal); 
					if(GUILayout.Button("король призраков", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerghostking); 
					if(GUILayout.Button("монстр", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockermonster); 
					if(GUILayout.Button("болото", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockermarsh);
					if(GUILayout.Button("ч.промен.", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpromenad); 
				GUILayout.EndHorizontal();
				GUILayout.EndScrollView();
				
				GUILayout.Label("Нейтральные");
				// The longest row. Several labels appear more than once, each tied to the
				// buildingType written on its own line.
				buildingsNeutralScrollPos = GUILayout.BeginScrollView(buildingsNeutralScrollPos, GUILayout.Height(55));
				GUILayout.BeginHorizontal();
					if(GUILayout.Button("яма грфона", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpit); 
					if(GUILayout.Button("маяк", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutrallighthouse); 
					if(GUILayout.Button("хр.посоха", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstickkeeper); 
					if(GUILayout.Button("алтарь1", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldruidsaltar1); 
					if(GUILayout.Button("алтарь2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldruidsaltar2); 
					if(GUILayout.Button("алтарь3", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldruidsaltar3);
					if(GUILayout.Button("гигант", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstonegiant); 
					if(GUILayout.Button("ледяной", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralicecube); 
					if(GUILayout.Button("волк", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralhangrywolf); 
					if(GUILayout.Button("гнездо", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralnest); 
					if(GUILayout.Button("снежок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnowball); 
					if(GUILayout.Button("мельница", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmill); 
					if(GUILayout.Button("шар", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralairballoon); 
					if(GUILayout.Button("дамба2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldam2); 
					if(GUILayout.Button("гейзер", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgeyser); 
					if(GUILayout.Button("водопад", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralicewaterfall); 
					if(GUILayout.Button("бассейн", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpond); 
					if(GUILayout.Button("корни", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralroots); 
					if(GUILayout.Button("корабль", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralship); 
					if(GUILayout.Button("огр", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralogr); 
					if(GUILayout.Button("ети", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralyeti); 
					if(GUILayout.Button("темный", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldarkcrystall); 
					if(GUILayout.Button("лава", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwelllava); 
					if(GUILayout.Button("цепи", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralchains); 
					if(GUILayout.Button("дракон", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralreddragon); 
					if(GUILayout.Button("клетка", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralparents);
					if(GUILayout.Button("мортесса", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmortess);
					if(GUILayout.Button("жители", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcitizen);
					// This button shares its label with the neutralroots button above, but it adds
					// blockerroots.
					if(GUILayout.Button("корни", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockerroots);
					if(GUILayout.Button("пугало", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralscarecrow);
					if(GUILayout.Button("тыква", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemscarecrowpumpkin);
					if(GUILayout.Button("тряпье", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemscarecrowrag);
					if(GUILayout.Button("грабли", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemscarecrowrake);
					if(GUILayout.Button("клетка знахаря", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralznahar);
					if(GUILayout.Button("травка", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemgrass);
					if(GUILayout.Button("листик", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemgoldleaf);
					if(GUILayout.Button("рынок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.market);
					if(GUILayout.Button("живность", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralanimal);
					if(GUILayout.Button("люди", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralhuman);
					if(GUILayout.Button("злойэнт", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockereviltreant);
					if(GUILayout.Button("сталагмит", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstalagmit);
					if(GUILayout.Button("коисталл", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemcrystall);
					if(GUILayout.Button("гном", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockergnom);
					if(GUILayout.Button("гном кинг", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockergnomking);
					if(GUILayout.Button("лютень", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemluten);
					if(GUILayout.Button("б.троль", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockertroll);
					if(GUILayout.Button("горн", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemhorn);
					if(GUILayout.Button("крот", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.blockermole);
					if(GUILayout.Button("очки1", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemglasses_g1);
					if(GUILayout.Button("очки2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemglasses_g2);
					if(GUILayout.Button("очки3", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemglasses_op);
					if(GUILayout.Button("завал", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldam);
					if(GUILayout.Button("лампа", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutrallamp);
					if(GUILayout.Button("пус.обоз", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwagonempty);
					if(GUILayout.Button("обоз", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwagon);
					if(GUILayout.Button("м.обоза", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwagonplace);
					if(GUILayout.Button("катапульта", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcatapult);
					if(GUILayout.Button("пут.кам.", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstone);
					if(GUILayout.Button("снежок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnow);
					if(GUILayout.Button("котелок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralkotelok);
					if(GUILayout.Button("жаровня", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraljarovnya);
					if(GUILayout.Button("статуя", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralstatue);
					if(GUILayout.Button("л.гигант", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.icegiant);
					if(GUILayout.Button("таверна", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltavern);
					if(GUILayout.Button("дом ети", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralyetihouse);
					if(GUILayout.Button("гол.огр", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralhangryogr);
					if(GUILayout.Button("льдина", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraliceplato);
					if(GUILayout.Button("добр.ети", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralyeti2);
					if(GUILayout.Button("врата", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgate);
					if(GUILayout.Button("ключ", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemgatekey);
					if(GUILayout.Button("льдина", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraliceplato);
					if(GUILayout.Button("б.сорняк", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralbigweed);
					if(GUILayout.Button("х.лоза", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralloza);
					if(GUILayout.Button("х.лиана", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralliana);
					if(GUILayout.Button("алтарь", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraljunglealtar);
					if(GUILayout.Button("алт.чист.", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcleanaltar);
					if(GUILayout.Button("ч.промен.", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpromenad); 
					if(GUILayout.Button("улитка", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnail); 
					if(GUILayout.Button("место улитки", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsnailplace);
					if(GUILayout.Button("листик", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.itemleaf);
					if(GUILayout.Button("врата2", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgate2);
					if(GUILayout.Button("м.энт", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsmalltreeant);
					if(GUILayout.Button("цветок", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralflower);
					if(GUILayout.Button("грибы", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmushrooms);
					if(GUILayout.Button("кл.из лиан", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutrallianacage);
					if(GUILayout.Button("б.лист", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralleaf);
					if(GUILayout.Button("рук.энт", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltreeanthand);
					if(GUILayout.Button("пилон", GUILayout.Width(60), GUILayout.Height(30))) BuildingsController.instance.Add(BuildingsController.buildingType.neutralpylon);
					
				GUILayout.EndHorizontal();
				GUILayout.EndScrollView();
				
				GUILayout.Label("el3");
				// Buttons in this row have no size options, so GUILayout sizes each to its label
				// text.
				buildingsEL3ScrollPos = GUILayout.BeginScrollView(buildingsEL3ScrollPos, GUILayout.Height(55));
				GUILayout.BeginHorizontal();
					// mirtessaplace objects open the window backed by selectedMI once selected,
					// since OpenParamWindow casts them to MirtessaPlace.
					if(GUILayout.Button("мортесса")) BuildingsController.instance.Add(BuildingsController.buildingType.mirtessaplace);
					if(GUILayout.Button("маг.врата")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmagicgates);
					if(GUILayout.Button("маг.сундук")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmagiccasket);
					if(GUILayout.Button("плющ")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralbigivy);
					if(GUILayout.Button("кандалы")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralshackles);
					if(GUILayout.Button("цв.клумба")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralflowerbush);
					if(GUILayout.Button("порт")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralport);
					if(GUILayout.Button("лодка")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralboat);
					if(GUILayout.Button("пар.маш.")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsteammachine);
					if(GUILayout.Button("посох1")) BuildingsController.instance.Add(BuildingsController.buildingType.itemstaff1);
					if(GUILayout.Button("посох2")) BuildingsController.instance.Add(BuildingsController.buildingType.itemstaff2);
					if(GUILayout.Button("посох3")) BuildingsController.instance.Add(BuildingsController.buildingType.itemstaff3);
					if(GUILayout.Button("паутина")) BuildingsController.instance.Add(BuildingsController.buildingType.itemspiderweb);
					if(GUILayout.Button("шип.куст")) BuildingsController.instance.Add(BuildingsController.buildingType.itemstuddedbush);
					if(GUILayout.Button("энт")) BuildingsController.instance.Add(BuildingsController.buildingType.blockerant);
					if(GUILayout.Button("кр.монстр")) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigmonster);
					if(GUILayout.Button("врата дюка")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralchambergates);
					if(GUILayout.Button("герцог8")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralduke8);
					// randomresource adds the object type that the resource window edits through
					// its RandomResource section.
					if(GUILayout.Button("случ.рес")) BuildingsController.instance.Add(BuildingsController.buildingType.randomresource);
					if(GUILayout.Button("тём.корни")) BuildingsController.instance.Add(BuildingsController.buildingType.blockerdarkroot);
					if(GUILayout.Button("б.цв.клумба")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralbigflowerbush);
					if(GUILayout.Button("дом троллей")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltrollhouse);
					if(GUILayout.Button("котел троллей")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralkoteloktroll);
					if(GUILayout.Button("травка троллей")) BuildingsController.instance.Add(BuildingsController.buildingType.itemgrasstroll);
					if(GUILayout.Button("король троллей")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltrollking);
					if(GUILayout.Button("алтарь")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltrollaltar);
					if(GUILayout.Button("тролль-шаман")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltrollshaman);
					if(GUILayout.Button("лавовый насос")) BuildingsController.instance.Add(BuildingsController.buildingType.neutrallavapump);
					if(GUILayout.Button("дамба1")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldamb1);
					if(GUILayout.Button("дамба2")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldamb2);
					if(GUILayout.Button("большое дерево")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralbigtree);
					if(GUILayout.Button("смотровая башня")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltower);
					if(GUILayout.Button("ворота крепости")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcastlegate);
					if(GUILayout.Button("винт дирижабля")) BuildingsController.instance.Add(BuildingsController.buildingType.itemzeppelinvint);
					if(GUILayout.Button("дирижабль")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralzeppelin);
					if(GUILayout.Button("скруч.корни")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraltwistedroots);
					if(GUILayout.Button("клетка с грифоном")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgryphon);
					if(GUILayout.Button("королевский грифон")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgryphonking);
					if(GUILayout.Button("креп.корни")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralhardroots);
					if(GUILayout.Button("мортесса в западне")) BuildingsController.instance.Add(BuildingsController.buildingType.mirtessaplace2);
					if(GUILayout.Button("домик грифонов")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralgriffins);
					if(GUILayout.Button("колонна")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcolumn);
					if(GUILayout.Button("возд.корабль")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralflyship);
					if(GUILayout.Button("алтарь")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralaltarcrystall);
					if(GUILayout.Button("кристалл")) BuildingsController.instance.Add(BuildingsController.buildingType.itemaltarcrystall);
					if(GUILayout.Button("большая ракушка")) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigshell);
					if(GUILayout.Button("краб")) BuildingsController.instance.Add(BuildingsController.buildingType.blockeromar);
					if(GUILayout.Button("место для краба")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralomarplace);
					if(GUILayout.Button("водоросли")) BuildingsController.instance.Add(BuildingsController.buildingType.itemseaweed);
					if(GUILayout.Button("Раковина с жемчуженой")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralshell);
					if(GUILayout.Button("Морской конёк")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralblackhead);
					if(GUILayout.Button("Король морей")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralseaking);
					if(GUILayout.Button("Острый коралл")) BuildingsController.instance.Add(BuildingsController.buildingType.itemsharpcorall);
					if(GUILayout.Button("Плотный пузырь")) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbubble);
					if(GUILayout.Button("Домик Русалок")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmermaindhome);
					if(GUILayout.Button("Водяная мельница")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwatermill);
					if(GUILayout.Button("Сточная труба")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsewer);
					if(GUILayout.Button("Большой мост")) BuildingsController.instance.Add(BuildingsController.buildingType.blockerbigbridge);
					if(GUILayout.Button("Промышленная труба")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralindustrialpipe);
					if(GUILayout.Button("Завод")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralfactory);
					if(GUILayout.Button("Грязное поле")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldirtymeadow);
					if(GUILayout.Button("Грязный пруд")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldirtypond);
					if(GUILayout.Button("Серный источник")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsulfur);
					if(GUILayout.Button("Серный блокер")) BuildingsController.instance.Add(BuildingsController.buildingType.blockersulfur);
					if(GUILayout.Button("Жерло вулкана")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralvolcano);
					if(GUILayout.Button("Молот кузнцеца")) BuildingsController.instance.Add(BuildingsController.buildingType.itemblacksmithhummer);
					if(GUILayout.Button("Шахта руды")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmine);
					if(GUILayout.Button("Аквариум")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralaquarium);
					if(GUILayout.Button("Точка для Аквариума")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralaquariumplace);
					if(GUILayout.Button("Большой кристалл")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralbigcrystal);
					if(GUILayout.Button("Малый кристалл")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsmallcrystall);
					if(GUILayout.Button("Куст для Мех.Монстра")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralmechanohardroots);
					if(GUILayout.Button("Мех.Монстр")) BuildingsController.instance.Add(BuildingsController.buildingType.mechamonstro);
					if(GUILayout.Button("Водяная катапульта")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralwatercatapult);
					if(GUILayout.Button("Кузня")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralsmith);
					if(GUILayout.Button("Герцог")) BuildingsController.instance.Add(BuildingsController.buildingType.neutraldutch);
					if(GUILayout.Button("плот")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL01ceraft);
					if(GUILayout.Button("парус")) BuildingsController.instance.Add(BuildingsController.buildingType.itemL01cesail);
					if(GUILayout.Button("веревка")) BuildingsController.instance.Add(BuildingsController.buildingType.itemL01cerope);
					if(GUILayout.Button("смола")) BuildingsController.instance.Add(BuildingsController.buildingType.itemL01cemarsh);
					if(GUILayout.Button("дверь")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL03cedoor);
					if(GUILayout.Button("засов")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL03celever);
					if(GUILayout.Button("яма")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL04cepit);					
					if(GUILayout.Button("ворота")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL04cegate);					
					if(GUILayout.Button("хижина пиратов")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL05cepirathouse);					
					if(GUILayout.Button("таверна")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL06cetavern);					
					if(GUILayout.Button("куб")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL06cecube);					
					if(GUILayout.Button("ягода")) BuildingsController.instance.Add(BuildingsController.buildingType.itemL06cebush);					
					if(GUILayout.Button("кораб.хлам")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL07ceship);					
					if(GUILayout.Button("расщелина")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL07cefire);
					if(GUILayout.Button("сноп")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralL07cesnop);
					if(GUILayout.Button("Пушка 9")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcannon1);
					if(GUILayout.Button("Закопан.Кристалл")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcrystalplace);
					if(GUILayout.Button("АлтарьКракена")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcrakenaltarempty);
					if(GUILayout.Button("АлтарьКракена-Место")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcrakenaltarplace);
					if(GUILayout.Button("АлтарьКракена-Двиг.")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcrakenaltar);
					if(GUILayout.Button("Пушка 10")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcannon2);
					if(GUILayout.Button("Ядра")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcannonbullets);
					if(GUILayout.Button("Кракен")) BuildingsController.instance.Add(BuildingsController.buildingType.neutralcraken);
				GUILayout.EndHorizontal();
				GUILayout.EndScrollView();
				
				GUILayout.EndScrollView();
			}
		} else if(editorTools==4){
			// Decor tab. Three rows of pack buttons choose envpack 0 to 4, 5 to 8 and 9 to 14.
			// Then each key of the chosen pack gets one scroll row listing its sprites.
			windowRect.height=220;
			EditDecors = GUILayout.Toggle(EditDecors, "редактировать декор");
			if(EditDecors){
				GUILayout.BeginHorizontal();
				GUILayout.Label("EL1");
					// Every pack button also replaces sliderDecor with a fresh array sized to that
					// pack's key count, which resets all row scroll positions. Example: pack 4 has
					// one key, so the array shrinks to one entry.
					if(GUILayout.Button("1",GUILayout.Width(40))){envpack=0;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("2",GUILayout.Width(40))){envpack=1;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("3",GUILayout.Width(40))){envpack=2;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("4",GUILayout.Width(40))){envpack=3;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("5",GUILayout.Width(40))){envpack=4;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label("EL2");
					if(GUILayout.Button("1",GUILayout.Width(40))){envpack=5;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("2",GUILayout.Width(40))){envpack=6;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("3",GUILayout.Width(40))){envpack=7;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("4",GUILayout.Width(40))){envpack=8;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
				GUILayout.EndHorizontal();	
				GUILayout.BeginHorizontal();
				GUILayout.Label("EL3");
					if(GUILayout.Button("1",GUILayout.Width(40))){envpack=9 ;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("2",GUILayout.Width(40))){envpack=10;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("3",GUILayout.Width(40))){envpack=11;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("4",GUILayout.Width(40))){envpack=12;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("5",GUILayout.Width(40))){envpack=13;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
					if(GUILayout.Button("CE",GUILayout.Width(40))){envpack=14;sliderDecor = new Vector2[DecorSprites[envpack].Count];}
				GUILayout.EndHorizontal();	
				// The height is fixed once the decor rows are shown, whatever the pack.
				windowRect.height=565;
				// u walks sliderDecor in step with the key enumeration. u++ inside the call reads
				// the current index and then advances.
				u=0;
				foreach(string i in DecorSprites[envpack].Keys){
					sliderDecor[u]=GUILayout.BeginScrollView(sliderDecor[u++],GUILayout.Height(85));
					GUILayout.BeginHorizontal();
					// Each button loads Editor_Icons/<folder>/<sprite> and, when clicked, passes
					// the sprite name and folder to DecorsController.Add. Example: envpack 8, key
					// port, index 0 loads Editor_Icons/2/port1.
					for(cnt=0,str="",t=0;cnt<DecorSprites[envpack][i].Length;cnt++)
						if(GUILayout.Button((Texture2D)Resources.Load("Editor_Icons/"+DecorCollectionName[envpack]+"/"+DecorSprites[envpack][i][cnt], typeof(Texture2D)), GUILayout.Width(50), GUILayout.Height(60))) DecorsController.instance.Add(DecorSprites[envpack][i][cnt],DecorCollectionName[envpack]);
					GUILayout.EndHorizontal();
					GUILayout.EndScrollView();
				}
			}
		} else if(editorTools==5){
			// Timing tab: level time limits, bonus time limit, star thresholds, bonus placement
			// and the fast-gameplay switch.
			windowRect.height=620;
			GUILayout.BeginHorizontal();
				GUILayout.Label("Лимит (сек):", GUILayout.Width(85));
				// Two limits share the label, LevelTimeLimitNorm first and LevelTimeLimitPro
				// second. On unparsable text each falls back to 300 rather than 0.
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.LevelTimeLimitNorm.ToString(), GUILayout.Width(40))); LevelController.instance.LevelTimeLimitNorm = tmp; }
				catch (System.Exception ex) { LevelController.instance.LevelTimeLimitNorm=300; }
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.LevelTimeLimitPro.ToString(), GUILayout.Width(40))); LevelController.instance.LevelTimeLimitPro = tmp; }
				catch (System.Exception ex) { LevelController.instance.LevelTimeLimitPro=300; }
				GUILayout.Space(10);
			
				GUILayout.Label("Сейчаc:", GUILayout.Width(50));
				// LevelTime is a float. It is shown with ToString and read back with float.Parse,
				// both in the current culture, and invalid text resets it to 0.
				try { float tmp = float.Parse(GUILayout.TextField(LevelController.instance.LevelTime.ToString(), GUILayout.Width(40))); LevelController.instance.LevelTime = tmp; }
				catch (System.Exception ex) { LevelController.instance.LevelTime=0; }
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
				GUILayout.Label("Лимит бонуса (сек):", GUILayout.Width(130));
				// The bonus limit falls back to 60 on bad input, while the current bonus time
				// below falls back to 0.
				try { int tmp = int.Parse(GUILayout.TextField(BonusController.instance.BonusTimeLimit.ToString(), GUILayout.Width(40))); BonusController.instance.BonusTimeLimit = tmp; }
				catch (System.Exception ex) { BonusController.instance.BonusTimeLimit=60; }
				GUILayout.Space(10);

				GUILayout.Label("Сейчаc:", GUILayout.Width(50));
				try { float tmp = float.Parse(GUILayout.TextField(BonusController.instance.BonusTime.ToString(), GUILayout.Width(40))); BonusController.instance.BonusTime = tmp; }
				catch (System.Exception ex) { BonusController.instance.BonusTime=0; }
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
				GUILayout.Label("3(*):", GUILayout.Width(50));
				// Star thresholds Stars3 and Stars2 fall back to 50 and 25 on bad input.
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.Stars3.ToString(), GUILayout.Width(40))); LevelController.instance.Stars3 = tmp; }
				catch (System.Exception ex) { LevelController.instance.Stars3=50; }
				GUILayout.Space(10);
				
				GUILayout.Label("2(*):", GUILayout.Width(50));
				try { int tmp = int.Parse(GUILayout.TextField(LevelController.instance.Stars2.ToString(), GUILayout.Width(40))); LevelController.instance.Stars2 = tmp; }
				catch (System.Exception ex) { LevelController.instance.Stars2=25; }
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
				// Each bonus button adds one bonus of its type at position 50, the middle of the 0
				// to 100 range of the sliders below. Bonus image i belongs to the i-th button.
				if(GUILayout.Button(editorToolsBonusImages[0])) 
					BonusController.instance.Add(BonusController.BonusType.speed,50); 
				if(GUILayout.Button(editorToolsBonusImages[1])) 
					BonusController.instance.Add(BonusController.BonusType.freeze,50); 
				if(GUILayout.Button(editorToolsBonusImages[2]))
			    	BonusController.instance.Add(BonusController.BonusType.worker,50)	;
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
				if(GUILayout.Button(editorToolsBonusImages[3])) 
					BonusController.instance.Add(BonusController.BonusType.incpickup,50); 
				if(GUILayout.Button(editorToolsBonusImages[4])) 
					BonusController.instance.Add(BonusController.BonusType.renew,50); 
				if(GUILayout.Button(editorToolsBonusImages[5])) 
				    BonusController.instance.Add(BonusController.BonusType.incgenerate,50);
			GUILayout.EndHorizontal();
			
			// Lists every placed bonus. Its icon index is (int)Type - 1, which requires the bonus
			// types to be numbered from 1, in the same order as the buttons above.
			for(int t1=0;t1<BonusController.instance.Bonuses.Length;t1++){
				GUILayout.BeginHorizontal();
					GUILayout.Label(editorToolsBonusImages[(int)BonusController.instance.Bonuses[t1].Type-1],GUILayout.Width(40),GUILayout.Height(40));
					// The text field only shows Pos; its return value is not stored.
					GUILayout.TextField(BonusController.instance.Bonuses[t1].Pos.ToString(),GUILayout.Width(30));
					// The slider edits Pos from 0 to 100, and the cast truncates the result to a
					// whole number.
					BonusController.instance.Bonuses[t1].Pos = (int)GUILayout.HorizontalSlider((float)BonusController.instance.Bonuses[t1].Pos,0,100);
													
					if (GUILayout.Button("x",GUILayout.Width(30))) 
						BonusController.instance.Del(BonusController.instance.Bonuses[t1]);
				GUILayout.EndHorizontal();
			}
					            
			// Writing through the property also updates Time.timeScale.
			FastGameplay = GUILayout.Toggle(FastGameplay, "Ускорить геймплей");
		}
		
		// Makes the whole main window draggable. It comes last so the controls above get their
		// events first.
		GUI.DragWindow();
	}

	/// <summary>
	/// Main building window: current and maximum level sliders, a read-only worker count, the
	/// mirror toggle and delete.
	/// </summary>
	public virtual void windowParamMainEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		// The text field only displays the level; its return value is dropped, so the slider is
		// the only way to change it. The cast truncates, so the slider steps in whole levels
		// between MinAccessLevels and MaxAccessLevels.
		GUILayout.TextField(selectedMainBuilding.Level.ToString(), GUILayout.Width(50));
		selectedMainBuilding.Level = (int)GUILayout.HorizontalSlider (selectedMainBuilding.Level, selectedMainBuilding.MinAccessLevels, selectedMainBuilding.MaxAccessLevels);
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedMainBuilding.LevelMax.ToString(), GUILayout.Width(50));
		// The maximum uses the same MinAccessLevels and MaxAccessLevels bounds as the current
		// level.
		selectedMainBuilding.LevelMax = (int)GUILayout.HorizontalSlider (selectedMainBuilding.LevelMax, selectedMainBuilding.MinAccessLevels, selectedMainBuilding.MaxAccessLevels);
		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Рабочих:");
		// The worker count is display only.
		GUILayout.TextField(selectedMainBuilding.WorkerAmount.ToString(), GUILayout.Width(50));
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		// Inverted is written back every pass from the toggle.
		selectedMainBuilding.Inverted = GUILayout.Toggle(selectedMainBuilding.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		// Removal goes through BuildingsController.Delete with true as the second argument, the
		// same call every building window uses.
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedMainBuilding, true);
		
		GUI.DragWindow();
	}
				
	/// <summary>
	/// Sawmill window: level sliders as in the main building window, plus the wood it produces at
	/// the current level.
	/// </summary>
	public virtual void windowParamSawmillEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedSawmill.Level.ToString(), GUILayout.Width(50));
		selectedSawmill.Level = (int)GUILayout.HorizontalSlider (selectedSawmill.Level, selectedSawmill.MinAccessLevels, selectedSawmill.MaxAccessLevels);
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedSawmill.LevelMax.ToString(), GUILayout.Width(50));
		selectedSawmill.LevelMax = (int)GUILayout.HorizontalSlider (selectedSawmill.LevelMax, selectedSawmill.MinAccessLevels, selectedSawmill.MaxAccessLevels);
		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Приносит ресурсов (дерево):");
		// Looked up in Economics.sawmill_generate by current level and then by the wood index, so
		// Level must index a row of that table. The figure updates as soon as the level slider
		// moves.
		GUILayout.TextField(Economics.sawmill_generate[selectedSawmill.Level][Economics.tree()].ToString(), GUILayout.Width(50));
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedSawmill.Inverted = GUILayout.Toggle(selectedSawmill.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedSawmill, true);
		
		GUI.DragWindow();
	}
		
	/// <summary>
	/// Farm window: same layout as the sawmill, with food output.
	/// </summary>
	public virtual void windowParamFarmEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedFarm.Level.ToString(), GUILayout.Width(50));
		selectedFarm.Level = (int)GUILayout.HorizontalSlider (selectedFarm.Level, selectedFarm.MinAccessLevels, selectedFarm.MaxAccessLevels);
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedFarm.LevelMax.ToString(), GUILayout.Width(50));
		selectedFarm.LevelMax = (int)GUILayout.HorizontalSlider (selectedFarm.LevelMax, selectedFarm.MinAccessLevels, selectedFarm.MaxAccessLevels);
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Приносит ресурсов (еда):");
		// Read from Economics.farm_generate by level and food index; Level must index a row of
		// that table.
		GUILayout.TextField(Economics.farm_generate[selectedFarm.Level][Economics.food()].ToString(), GUILayout.Width(50));
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedFarm.Inverted = GUILayout.Toggle(selectedFarm.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedFarm, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Mine window: same layout as the sawmill, with crystal output.
	/// </summary>
	public virtual void windowParamMineEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedMine.Level.ToString(), GUILayout.Width(50));
		selectedMine.Level = (int)GUILayout.HorizontalSlider (selectedMine.Level, selectedMine.MinAccessLevels, selectedMine.MaxAccessLevels);
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedMine.LevelMax.ToString(), GUILayout.Width(50));
		selectedMine.LevelMax = (int)GUILayout.HorizontalSlider (selectedMine.LevelMax, selectedMine.MinAccessLevels, selectedMine.MaxAccessLevels);
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Приносит ресурсов (кристалл):");
		// Read from Economics.mine_generate by level and crystal index; Level must index a row of
		// that table.
		GUILayout.TextField(Economics.mine_generate[selectedMine.Level][Economics.crystall()].ToString(), GUILayout.Width(50));
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedMine.Inverted = GUILayout.Toggle(selectedMine.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedMine, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Well window: same layout as the sawmill, with water output.
	/// </summary>
	public virtual void windowParamWellEditor() {
      	GUILayout.BeginHorizontal();

		GUILayout.Label("Уровень здания:");
		
		GUILayout.BeginVertical();
		GUILayout.Label("Текущ.:");
		GUILayout.TextField(selectedWell.Level.ToString(), GUILayout.Width(50));
		selectedWell.Level = (int)GUILayout.HorizontalSlider (selectedWell.Level, selectedWell.MinAccessLevels, selectedWell.MaxAccessLevels);
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		GUILayout.Label("Макс.:");
		GUILayout.TextField(selectedWell.LevelMax.ToString(), GUILayout.Width(50));
		selectedWell.LevelMax = (int)GUILayout.HorizontalSlider (selectedWell.LevelMax, selectedWell.MinAccessLevels, selectedWell.MaxAccessLevels);
		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Приносит ресурсов (вода):");
		// Read from Economics.well_generate by level and water index; Level must index a row of
		// that table.
		GUILayout.TextField(Economics.well_generate[selectedWell.Level][Economics.water()].ToString(), GUILayout.Width(50));
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedWell.Inverted = GUILayout.Toggle(selectedWell.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedWell, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Griffin window: one level slider, the mirror toggle and delete.
	/// </summary>
	public virtual void windowParamGriffinEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedGriffin.Level.ToString(), GUILayout.Width(50));
		selectedGriffin.Level = (int)GUILayout.HorizontalSlider (selectedGriffin.Level, selectedGriffin.MinAccessLevels, selectedGriffin.MaxAccessLevels);
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedGriffin.Inverted = GUILayout.Toggle(selectedGriffin.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedGriffin, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Window for MirtessaPlace objects, with the same layout as the griffin window.
	/// </summary>
	public virtual void windowParamMirtessaPlace() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedMI.Level.ToString(), GUILayout.Width(50));
		selectedMI.Level = (int)GUILayout.HorizontalSlider (selectedMI.Level, selectedMI.MinAccessLevels, selectedMI.MaxAccessLevels);
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedMI.Inverted = GUILayout.Toggle(selectedMI.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedMI, true);
		
		GUI.DragWindow();
	}
		
	/// <summary>
	/// Tree of life window: the griffin layout plus the Lenta flag toggle on the same row as the
	/// mirror toggle.
	/// </summary>
	public virtual void windowParamTreeOfLifeEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedTreeOfLife.Level.ToString(), GUILayout.Width(50));
		selectedTreeOfLife.Level = (int)GUILayout.HorizontalSlider (selectedTreeOfLife.Level, selectedTreeOfLife.MinAccessLevels, selectedTreeOfLife.MaxAccessLevels);
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedTreeOfLife.Inverted = GUILayout.Toggle(selectedTreeOfLife.Inverted, "Отразить");
		selectedTreeOfLife.Lenta = GUILayout.Toggle(selectedTreeOfLife.Lenta, "Лента");
		GUILayout.EndHorizontal();

		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedTreeOfLife, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Window for TreeOfLife_place objects, with the griffin layout.
	/// </summary>
	public virtual void windowParamTreeOfLifePEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedTreeOfLife_p.Level.ToString(), GUILayout.Width(50));
		selectedTreeOfLife_p.Level = (int)GUILayout.HorizontalSlider (selectedTreeOfLife_p.Level, selectedTreeOfLife_p.MinAccessLevels, selectedTreeOfLife_p.MaxAccessLevels);
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedTreeOfLife_p.Inverted = GUILayout.Toggle(selectedTreeOfLife_p.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedTreeOfLife_p, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Waypoint window: the point's index, a delete button and the exit toggle.
	/// </summary>
	public virtual void windowParamWayPointEditor() {
		GUILayout.Label(selectedWayPoint.index.ToString());

		if (GUILayout.Button("Удалить")) WayPointsController.instance.Delete(selectedWayPoint);
		
		// The exit toggle is derived from LevelController.WayOut on each pass, so only one
		// waypoint can be the exit. Ticking it moves WayOut to this point, replacing any other.
		// Unticking clears WayOut only if this point holds it.
		bool wayOut = (LevelController.instance.WayOut == selectedWayPoint);
		wayOut = GUILayout.Toggle( wayOut, "Точка выхода");
		if (wayOut && LevelController.instance.WayOut != selectedWayPoint) LevelController.instance.WayOut = selectedWayPoint;
		else if (!wayOut && LevelController.instance.WayOut == selectedWayPoint) LevelController.instance.WayOut = null;
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Resource or blocker window. Sections are added per concrete type, each tested with as, so an
	/// object matching several types shows all of them. The common tail shows either 3D model
	/// controls or the mirror toggle, then delete.
	/// </summary>
	public virtual void windowParamResOrBlockEditor() {
		selectedResOrBlock.Message = GUILayout.Toggle(selectedResOrBlock.Message, "Облачко");
		// Random resource: a type grid of four entries, stored as index 0 to 3, and an amount
		// whose invalid text resets it to 2.
		if (selectedResOrBlock as RandomResource) {
			GUILayout.BeginVertical();
			GUILayout.Label("Тип:");
			RandomResource resource = selectedResOrBlock as RandomResource;
			string[] str={"д","е","к","в"};
			resource.resourceType = GUILayout.SelectionGrid(resource.resourceType,str,4);
			GUILayout.Label("Кол-во:");
			try { int tmp = int.Parse(GUILayout.TextField(resource.resourceAmount.ToString(), GUILayout.Width(40)) );
				resource.resourceAmount = tmp; }
			catch(System.Exception ex) { resource.resourceAmount=2; }
			GUILayout.EndVertical();
		}
		
		// Monster enums are offset by one: the grid shows the enum value minus one, and the chosen
		// index plus one is stored back. Example: picking the second entry, index 1, stores
		// MonsterType value 2.
		if (selectedResOrBlock as BlockerMonster) {
			string[] monstrs = new string[]{"Ghost","Troll","Yeti","Ogr","CaveTroll","Venus","Bandit","Knight","Pirate"};
			(selectedResOrBlock as BlockerMonster).CurrentMonsterType = (BlockerMonster.MonsterType)(GUILayout.SelectionGrid( (int)(selectedResOrBlock as BlockerMonster).CurrentMonsterType - 1, monstrs, 3)+1);
		}
		
		// The big-monster grid uses the same offset by one, over three entries.
		if (selectedResOrBlock as BlockerBigMonster) {
			string[] monstrs = new string[]{"Yeti","WinterBeast","GateGuard"};
			(selectedResOrBlock as BlockerBigMonster).CurrentMonsterType = (BlockerBigMonster.MonsterType)(GUILayout.SelectionGrid( (int)(selectedResOrBlock as BlockerBigMonster).CurrentMonsterType - 1, monstrs, 3)+1);
		}
		
		// Tree and bridge types are stored as the plain grid index, with no offset.
		if (selectedResOrBlock as BlockerBulkSticks) {
			string[] treetypes = new string[]{"Sticks","Tree1","Tree2","Tree3","Tree4"};
			(selectedResOrBlock as BlockerBulkSticks).TreeType = (GUILayout.SelectionGrid( (selectedResOrBlock as BlockerBulkSticks).TreeType, treetypes, 5));
		}
		
		// Bridges also get a level slider, bounded by MinAccessLevels and MaxAccessLevels like
		// building levels.
		if (selectedResOrBlock as BlockerBridge) {
			string[] bridgetypes = new string[]{"wood","stone","stone2","stone3","stone4","L29"};
			(selectedResOrBlock as BlockerBridge).BridgeType = (GUILayout.SelectionGrid( (selectedResOrBlock as BlockerBridge).BridgeType, bridgetypes, 3));
			GUILayout.BeginHorizontal();
			GUILayout.Label("Пломан/Целый:");
			GUILayout.TextField(selectedResOrBlock.Level.ToString(), GUILayout.Width(50));
			selectedResOrBlock.Level = (int)GUILayout.HorizontalSlider (selectedResOrBlock.Level, selectedResOrBlock.MinAccessLevels, selectedResOrBlock.MaxAccessLevels);
			GUILayout.EndHorizontal();
		}
		
		// 3D model objects get a facing angle from 0 to 360 and a distance from 0 to 300,
		// truncated to int. Flat objects get the mirror toggle instead.
		if (selectedResOrBlock.Model3d) {
			GUILayout.Label("Направление 3D модели");
			selectedResOrBlock.Angle3d = GUILayout.HorizontalSlider(selectedResOrBlock.Angle3d,0,360);
			
			GUILayout.Label("отдаленность 3D модели");
			selectedResOrBlock.Distance3d = (int)GUILayout.HorizontalSlider(selectedResOrBlock.Distance3d,0,300);
		}
		else
			selectedResOrBlock.Inverted = GUILayout.Toggle(selectedResOrBlock.Inverted, "Отразить");
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedResOrBlock, true);
		
		GUI.DragWindow();
	}

	/// <summary>
	/// Resource store window, reached through IResourceStorage. Unlike the Parse fields elsewhere,
	/// TryParse leaves the amount unchanged on invalid text. Clearing the field therefore does not
	/// zero it; the old amount reappears on the next pass.
	/// </summary>
	public virtual void windowParamResStoreEditor() {
      	GUILayout.BeginHorizontal();
		GUILayout.Label("Количество ресурса:");
		int amount;
		if (int.TryParse(GUILayout.TextField((selectedResStore as IResourceStorage).GetAmount().ToString(), GUILayout.Width(50)), out amount))
			(selectedResStore as IResourceStorage).SetAmount(amount);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedResStore.Inverted = GUILayout.Toggle(selectedResStore.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedResStore, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Renewable window, reached through IResourcePostament. The resource type is stored as grid
	/// index 0 to 3.
	/// </summary>
	public virtual void windowParamRenewableEditor() {
		GUILayout.Label("Тип ресурса:");
		IResourcePostament pres = selectedRenewable as IResourcePostament;
		string[] resourceTypes={"wood","food","crystall","water"};
		pres.SetResourceType(GUILayout.SelectionGrid(pres.GetResourceType(),resourceTypes,4));
		
		GUILayout.Label("Время генерации:");
		// An unparsable generation time resets genTime to 40.
		try { int tmp = int.Parse(GUILayout.TextField(pres.genTime.ToString(), GUILayout.Width(40)) );
				pres.genTime = tmp; }
		catch(System.Exception ex) { pres.genTime = 40; }
		
		GUILayout.BeginHorizontal();
		selectedRenewable.Inverted = GUILayout.Toggle(selectedRenewable.Inverted, "Отразить");
		GUILayout.EndHorizontal();

		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedRenewable, true);
		
		GUI.DragWindow();
	}

	/// <summary>
	/// Market window: resource type grid and mirror toggle. The cast cannot give null here, because
	/// selectedMarket was itself filled by an as-cast to Market.
	/// </summary>
	public virtual void windowParamMarketEditor() {
		GUILayout.Label("Тип ресурса:");
		Market market = selectedMarket as Market;
		string[] resourceTypes={"wood","food","crystall","water"};
		market.SetResourceType(GUILayout.SelectionGrid(market.GetResourceType(),resourceTypes,4));
		
		GUILayout.BeginHorizontal();
		selectedMarket.Inverted = GUILayout.Toggle(selectedMarket.Inverted, "Отразить");
		GUILayout.EndHorizontal();

		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedMarket, true);
		
		GUI.DragWindow();
	}

	/// <summary>
	/// Animal window: a type grid with the same offset by one as the monster grids.
	/// </summary>
	public virtual void windowParamNeutralAnimalEditor() {
		GUILayout.Label("Тип живности:");
		NeutralAnimal neutralAnimal = selectedNeutralAnimal as NeutralAnimal;
		string[] animalTypes={"rabbitwhite","rabbitgray","duck","butterfly"};
		neutralAnimal.CurrentAnimalType=(NeutralAnimal.AnimalType)(GUILayout.SelectionGrid( (int)neutralAnimal.CurrentAnimalType - 1, animalTypes, 4)+1);
		
		// Butterflies get one colour slider at a time, with curcolor choosing the channel. c is a
		// copy of the colour, so it must be assigned back to neutralAnimal.color for the change to
		// take effect.
		if (neutralAnimal.CurrentAnimalType == NeutralAnimal.AnimalType.Butterfly) {
			GUILayout.BeginHorizontal();
			string[] colors={"r","g","b"};
			curcolor=GUILayout.SelectionGrid(curcolor,colors,3);
			Color c = neutralAnimal.color;
			if(curcolor==0) c.r = GUILayout.HorizontalSlider(c.r,0,1,GUILayout.Width(80));
			else if(curcolor==1) c.g = GUILayout.HorizontalSlider(c.g,0,1,GUILayout.Width(80));
			else if(curcolor==2) c.b = GUILayout.HorizontalSlider(c.b,0,1,GUILayout.Width(80));
			neutralAnimal.color = c;
			GUILayout.EndHorizontal();
		}		
		
		GUILayout.BeginHorizontal();
		selectedNeutralAnimal.Inverted = GUILayout.Toggle(selectedNeutralAnimal.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedNeutralAnimal, true);
		
		GUI.DragWindow();
	}

	/// <summary>
	/// Resident window: eight types in two columns, offset by one like the animal grid, plus 3D
	/// angle and distance sliders. There is no mirror toggle.
	/// </summary>
	public virtual void windowParamNeutralHumanEditor() {
		GUILayout.Label("Тип жителя:");
		NeutralHuman neutralHuman = selectedNeutralHuman as NeutralHuman;
		string[] humanTypes={"мужчина","женщина","гном","холод","жара","шаман","пират","капитан"};
		neutralHuman.CurrentHumanType=(NeutralHuman.HumanType)(GUILayout.SelectionGrid( (int)neutralHuman.CurrentHumanType - 1, humanTypes, 2)+1);
		
		GUILayout.Label("Направление 3D модели");
		selectedNeutralHuman.Angle3d = GUILayout.HorizontalSlider(selectedNeutralHuman.Angle3d,0,360);
		
		GUILayout.Label("отдаленность 3D модели");
		selectedNeutralHuman.Distance3d = (int)GUILayout.HorizontalSlider(selectedNeutralHuman.Distance3d,0,300);
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedNeutralHuman, true);
		GUI.DragWindow();
	}	
	
	/// <summary>
	/// Decor window: layer order from -100 to 100, per-part toggles for DecorComplex, overall and
	/// per-axis scales, light and RGBA colour, then delete through DecorsController.
	/// </summary>
	public virtual void windowParamDecorEditor() {
		GUILayout.BeginHorizontal();
		GUILayout.Label("Слой:");
		GUILayout.TextField(selectedDecor.Order.ToString(), GUILayout.Width(30));
		selectedDecor.Order=(int)GUILayout.HorizontalSlider(selectedDecor.Order,-100,100,GUILayout.Width(80));
		GUILayout.EndHorizontal();
		
		// DecorComplex parts: one toggle per entry of names, read with getName and written back
		// with setName on every pass.
		DecorComplex dcomplex = selectedDecor as DecorComplex;
		if (dcomplex) {
			string[] lst = dcomplex.names;
			GUILayout.BeginHorizontal();
			foreach (string nm in lst) dcomplex.setName(nm,GUILayout.Toggle(dcomplex.getName(nm),nm));
			GUILayout.EndHorizontal();
		}
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("масштаб:");
		// The standard button resets the scale to 1 before the slider is drawn, so the slider
		// shows the reset value in the same pass. The overall scale runs from 0.2 to 2, and ScaleX
		// and ScaleY run from -1 to 1.
		if (GUILayout.Button("стандарт",GUILayout.Width(70))) selectedDecor.Scale=1.00f;
		GUILayout.TextField(selectedDecor.Scale.ToString(),GUILayout.Width(30));
		selectedDecor.Scale = GUILayout.HorizontalSlider(selectedDecor.Scale,0.20f,2.00f,GUILayout.Width(80));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("масштаб (x):");
		if (GUILayout.Button("стандарт",GUILayout.Width(70))) selectedDecor.ScaleX=1.00f;
		GUILayout.TextField(selectedDecor.ScaleX.ToString(),GUILayout.Width(30));
		selectedDecor.ScaleX = GUILayout.HorizontalSlider(selectedDecor.ScaleX,-1.00f,1.00f,GUILayout.Width(80));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("масштаб (y):");
		if (GUILayout.Button("стандарт",GUILayout.Width(70))) selectedDecor.ScaleY=1.00f;
		GUILayout.TextField(selectedDecor.ScaleY.ToString(),GUILayout.Width(30));
		selectedDecor.ScaleY = GUILayout.HorizontalSlider(selectedDecor.ScaleY,-1.00f,1.00f,GUILayout.Width(80));
		GUILayout.EndHorizontal();

		// Color32 channels are bytes, copied into ints so the float sliders can edit them. The
		// casts back to byte rely on the sliders staying within 0 to 255. The colour is rebuilt
		// and assigned once all four channels are read.
		int r,g,b,a;
		r=selectedDecor.DecorColor.r;
		g=selectedDecor.DecorColor.g;
		b=selectedDecor.DecorColor.b;
		a=selectedDecor.DecorColor.a;
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Light:");
		// DecorLight is a separate 0 to 255 value, written straight back.
		selectedDecor.DecorLight=(int)GUILayout.HorizontalSlider(selectedDecor.DecorLight,0,255,GUILayout.Width(80));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("R:");
		r=(int)GUILayout.HorizontalSlider(r,0,255,GUILayout.Width(80));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("G:");
		g=(int)GUILayout.HorizontalSlider(g,0,255,GUILayout.Width(80));
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("B:");
		b=(int)GUILayout.HorizontalSlider(b,0,255,GUILayout.Width(80));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("A:");
		a=(int)GUILayout.HorizontalSlider(a,0,255,GUILayout.Width(80));
		GUILayout.EndHorizontal();
		
		selectedDecor.DecorColor=new Color32((byte)r,(byte)g,(byte)b,(byte)a);

		// Decor is removed through DecorsController, not the building controller.
		if (GUILayout.Button("Удалить")) DecorsController.instance.Delete(selectedDecor);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Neutral window. Gold leaves and CE morphs first get an index field capped at 24. CE morphs
	/// then show only delete and return early, while gold leaves continue to the common controls.
	/// </summary>
	public virtual void windowParamNeutralEditor() {
		int nm=0;
		if (selectedNeutral as ItemGoldLeaf){
			ItemGoldLeaf tmpBuilding = selectedNeutral as ItemGoldLeaf;
			GUILayout.Label("индекс:");
			
			// Values above 24 become 24, and invalid text sets the index to 0.
			try { 
				nm = int.Parse(GUILayout.TextField(tmpBuilding.index.ToString(),GUILayout.Width(40)));
				if(nm>24) nm=24;
				tmpBuilding.index=nm;
			}
			catch(System.Exception ex){ tmpBuilding.index = 0; }
		} else if (selectedNeutral as CEMorph){
			CEMorph tmpBuilding = selectedNeutral as CEMorph;
			GUILayout.Label("индекс:");
			try { 
				nm = int.Parse(GUILayout.TextField(tmpBuilding.index.ToString(),GUILayout.Width(40)));
				if(nm>24) nm=24;
				tmpBuilding.index=nm;
			}
			catch(System.Exception ex){ tmpBuilding.index = 0; }
			
			// CE morphs skip the Message toggle and level controls, so DragWindow must be called
			// here before the early return.
			if (GUILayout.Button("Удалить")) 
				BuildingsController.instance.Delete(selectedNeutral, true);
			
			GUI.DragWindow();
			return;			
		}

		// Every other neutral gets the Message toggle, then one type-specific row below, chosen by
		// the first matching as-test.
		selectedNeutral.Message = GUILayout.Toggle(selectedNeutral.Message, "Облачко");
		
		GUILayout.BeginHorizontal();
		
		// Only the first matching branch draws. Types without a branch fall to the final else,
		// which shows a bare level slider.
		if (selectedNeutral as NeutralTwistedRoots) {
			NeutralTwistedRoots tmpBuilding = selectedNeutral as NeutralTwistedRoots;
			string[] rootstrings={"0","1","2","3","4","5"};
			// Root type is the grid index 0 to 5. The level slider beside it is bounded like
			// building levels.
			tmpBuilding.rootType = GUILayout.SelectionGrid (tmpBuilding.rootType, rootstrings, 3);
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("Закр./Откр.:");
			GUILayout.TextField(selectedNeutral.Level.ToString(), GUILayout.Width(50));
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider (selectedNeutral.Level, selectedNeutral.MinAccessLevels, selectedNeutral.MaxAccessLevels);
			GUILayout.EndHorizontal();
		} else if (selectedNeutral as ItemZeppelinVint) {
			GUILayout.BeginVertical();
			GUILayout.Label("Тип винта:");
			ItemZeppelinVint tmpBuilding = selectedNeutral as ItemZeppelinVint;
			string[] rootstrings={"t1","t2","t3"};
			// Enum-typed choices in these branches store the grid index cast to the enum, with no
			// offset, unlike the monster and animal grids.
			tmpBuilding.vintType = (ItemZeppelinVint.VintType)GUILayout.SelectionGrid ((int)tmpBuilding.vintType, rootstrings, 3);
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralTrollAltar) {
			GUILayout.BeginVertical();
			GUILayout.Label("Тип алтаря:");
			NeutralTrollAltar tmpBuilding = selectedNeutral as NeutralTrollAltar;
			string[] rootstrings={"a1","a2"};
			tmpBuilding.altarType = (NeutralTrollAltar.AltarType)GUILayout.SelectionGrid ((int)tmpBuilding.altarType, rootstrings, 2);
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralTreeAntHand) {
			GUILayout.BeginVertical();
			NeutralTreeAntHand tmpBuilding = selectedNeutral as NeutralTreeAntHand;
			GUILayout.Label("Рука:");
			string[] rootstrings={"?","L","R"};
			// hand is stored as 0, 1 or 2 for the three entries.
			tmpBuilding.hand = GUILayout.SelectionGrid (tmpBuilding.hand, rootstrings, 3);
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralLoza) {
			GUILayout.BeginVertical();
			GUILayout.Label("Тип:");
			NeutralLoza tmpBuilding = selectedNeutral as NeutralLoza;
			string[] rootstrings={"t1","t2"};
			tmpBuilding.lozaType = (NeutralLoza.LozaType)GUILayout.SelectionGrid ((int)tmpBuilding.lozaType, rootstrings, 2);
			GUILayout.EndVertical();
		}  else if (selectedNeutral as NeutralStone) {
			GUILayout.BeginVertical();
			GUILayout.Label("Тип:");
			NeutralStone tmpBuilding = selectedNeutral as NeutralStone;
			string[] rootstrings={"L17","L28","L32"};
			// Three stone types are laid out in two columns, so the third wraps to a second row.
			tmpBuilding.stoneType = (NeutralStone.StoneType)GUILayout.SelectionGrid ((int)tmpBuilding.stoneType, rootstrings, 2);
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralJungleAltar){
			GUILayout.BeginVertical();
			GUILayout.Label("Тип живности:");
			NeutralJungleAltar tmpBuilding = selectedNeutral as NeutralJungleAltar;
			string[] rootstrings={"a1","a2","a3","a4"};
			tmpBuilding.altarType = (NeutralJungleAltar.AltarType)GUILayout.SelectionGrid ((int)tmpBuilding.altarType, rootstrings, 4);
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralTower) {
			GUILayout.BeginVertical();
			GUILayout.Label("Тип башни:");
			NeutralTower tmpBuilding = selectedNeutral as NeutralTower;
			string[] towertype={"1","2"};
			// Tower, meadow, bridge, pipe, crystal, mine and factory types below are plain int
			// indices from their grids.
			tmpBuilding.NeutralTowerType = (GUILayout.SelectionGrid (tmpBuilding.NeutralTowerType, towertype, 2));
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralDirtyMeadow) {
			GUILayout.BeginVertical();
			GUILayout.Label("Тип поля:");
			NeutralDirtyMeadow tmpBuilding = selectedNeutral as NeutralDirtyMeadow;
			string[] towertype={"1","2","3"};
			tmpBuilding.MeadowType = (GUILayout.SelectionGrid (tmpBuilding.MeadowType, towertype, 3));
			GUILayout.EndVertical();
		} else if (selectedNeutral as BlockerBigBridge){
			GUILayout.BeginVertical();
			// Big bridges get a level slider and a type grid with four entries.
			GUILayout.Label("Уровень здания:");
			GUILayout.TextField(selectedNeutral.Level.ToString(), GUILayout.Width(50));
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider (selectedNeutral.Level, selectedNeutral.MinAccessLevels, selectedNeutral.MaxAccessLevels);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			GUILayout.Label("Тип моста:");
			BlockerBigBridge tmpBuilding = selectedNeutral as BlockerBigBridge;
			string[] towertype={"1","2","3","4"};
			tmpBuilding.BigdridgeType = (GUILayout.SelectionGrid (tmpBuilding.BigdridgeType, towertype, 4));
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralSewer){
			GUILayout.BeginVertical();
			GUILayout.Label("Уровень здания:");
			GUILayout.TextField(selectedNeutral.Level.ToString(), GUILayout.Width(50));
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider (selectedNeutral.Level, selectedNeutral.MinAccessLevels, selectedNeutral.MaxAccessLevels);
			GUILayout.Label("Тип:");
			NeutralSewer tmpBuilding = selectedNeutral as NeutralSewer;
			string[] towertype={"1","2","3"};
			tmpBuilding.PipeType = (GUILayout.SelectionGrid (tmpBuilding.PipeType, towertype, 3));
			GUILayout.EndVertical();
		} else if (selectedNeutral as ItemAltarCrystall) {
			GUILayout.BeginVertical();
			GUILayout.Label("Уровень:");
			GUILayout.TextField(selectedNeutral.Level.ToString(), GUILayout.Width(50));
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider (selectedNeutral.Level, selectedNeutral.MinAccessLevels, selectedNeutral.MaxAccessLevels);
			GUILayout.Label("Тип:");
			ItemAltarCrystall tmpBuilding = selectedNeutral as ItemAltarCrystall;
			string[] towertype={"1","2","3","4"};
			tmpBuilding.ItemCrystallType = (GUILayout.SelectionGrid (tmpBuilding.ItemCrystallType, towertype,4));
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralMine) {
			GUILayout.BeginVertical();
			GUILayout.Label("Тип:");
			NeutralMine tmpBuilding = selectedNeutral as NeutralMine;
			string[] towertype={"1","2","3"};
			tmpBuilding.NeutralMineType = (GUILayout.SelectionGrid (tmpBuilding.NeutralMineType, towertype, 3));
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralFactory) {
			GUILayout.BeginVertical();
			GUILayout.Label("Тип:");
			NeutralFactory tmpBuilding = selectedNeutral as NeutralFactory;
			string[] towertype={"1","2","3"};
			tmpBuilding.NeutralFactoryType = (GUILayout.SelectionGrid (tmpBuilding.NeutralFactoryType, towertype, 3));
			GUILayout.EndVertical();
		} else if (selectedNeutral as NeutralPit){
			GUILayout.BeginVertical();
			GUILayout.Label("Текущ.:");
			GUILayout.TextField(selectedNeutral.Level.ToString(), GUILayout.Width(50));
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider (selectedNeutral.Level, selectedNeutral.MinAccessLevels, selectedNeutral.MaxAccessLevels);
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical();
			GUILayout.Label("Макс.:");
			GUILayout.TextField(selectedNeutral.LevelMax.ToString(), GUILayout.Width(50));
			selectedNeutral.LevelMax = (int)GUILayout.HorizontalSlider (selectedNeutral.LevelMax, selectedNeutral.MinAccessLevels, selectedNeutral.MaxAccessLevels);
			GUILayout.EndVertical();
		} else {
			GUILayout.TextField(selectedNeutral.Level.ToString(), GUILayout.Width(50));
			// Level slider bounded by MinAccessLevels and MaxAccessLevels; the field beside it
			// only displays the level.
			selectedNeutral.Level = (int)GUILayout.HorizontalSlider (selectedNeutral.Level, selectedNeutral.MinAccessLevels, selectedNeutral.MaxAccessLevels);
		}
		GUILayout.EndHorizontal();
		
		// The same 3D-or-mirror choice as in the resource window.
		if(selectedNeutral.Model3d){
			GUILayout.Label("Направление 3D модели");
			selectedNeutral.Angle3d = GUILayout.HorizontalSlider(selectedNeutral.Angle3d,0,360);
			
			GUILayout.Label("отдаленность 3D модели");
			selectedNeutral.Distance3d = (int)GUILayout.HorizontalSlider(selectedNeutral.Distance3d,0,300);
		}
		else
			selectedNeutral.Inverted = GUILayout.Toggle(selectedNeutral.Inverted, "Отразить");
		
		
		// The lamp number uses TryParse, so invalid text leaves LampNum unchanged.
		NeutralLamp lamp = selectedNeutral as NeutralLamp;
		if(lamp){
			GUILayout.Label("Туман №:");
			int lampNum;
			if (int.TryParse(GUILayout.TextField(lamp.LampNum.ToString(), GUILayout.Width(50)), out lampNum))
				lamp.LampNum=lampNum;
		}
		// Snow objects get two flags, stoneblocker and lavina, written back every pass.
		NeutralSnow snow = selectedNeutral as NeutralSnow;
		if(snow){
			snow.stoneblocker = GUILayout.Toggle(snow.stoneblocker, "Камень под снегом");
			snow.lavina = GUILayout.Toggle(snow.lavina, "Лавина");
		}
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedNeutral, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Item window: one level slider, the mirror toggle and delete.
	/// </summary>
	public virtual void windowParamItemEditor() {
      	GUILayout.BeginHorizontal();
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedItem.Level.ToString(), GUILayout.Width(50));
		selectedItem.Level = (int)GUILayout.HorizontalSlider (selectedItem.Level, selectedItem.MinAccessLevels, selectedItem.MaxAccessLevels);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedItem.Inverted = GUILayout.Toggle(selectedItem.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить"))
			BuildingsController.instance.Delete(selectedItem, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Druids altar window: one level slider, the mirror toggle and delete.
	/// </summary>
	public virtual void windowParamDruidsAltarEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedDruidsAltar.Level.ToString(), GUILayout.Width(50));
		selectedDruidsAltar.Level = (int)GUILayout.HorizontalSlider (selectedDruidsAltar.Level, selectedDruidsAltar.MinAccessLevels, selectedDruidsAltar.MaxAccessLevels);
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedDruidsAltar.Inverted = GUILayout.Toggle(selectedDruidsAltar.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedDruidsAltar, true);
		
		GUI.DragWindow();
	}
		
	/// <summary>
	/// Lighthouse window: one level slider, the mirror toggle and delete.
	/// </summary>
	public virtual void windowParamLighthouseEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedLighthouse.Level.ToString(), GUILayout.Width(50));
		selectedLighthouse.Level = (int)GUILayout.HorizontalSlider (selectedLighthouse.Level, selectedLighthouse.MinAccessLevels, selectedLighthouse.MaxAccessLevels);
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedLighthouse.Inverted = GUILayout.Toggle(selectedLighthouse.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedLighthouse, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Stone giant window: one level slider, the mirror toggle and delete.
	/// </summary>
	public virtual void windowParamStoneGiantEditor() {
      	GUILayout.BeginHorizontal();
		
		GUILayout.Label("Уровень здания:");
		GUILayout.TextField(selectedStoneGiant.Level.ToString(), GUILayout.Width(50));
		selectedStoneGiant.Level = (int)GUILayout.HorizontalSlider (selectedStoneGiant.Level, selectedStoneGiant.MinAccessLevels, selectedStoneGiant.MaxAccessLevels);
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		selectedStoneGiant.Inverted = GUILayout.Toggle(selectedStoneGiant.Inverted, "Отразить");
		GUILayout.EndHorizontal();
		
		if (GUILayout.Button("Удалить")) 
			BuildingsController.instance.Delete(selectedStoneGiant, true);
		
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Layer field for a building; it draws nothing when given null. The text is parsed first and
	/// the slider is drawn from the result, so both controls show the same Order in a pass. Invalid
	/// text resets Order to 0.
	/// </summary>
	public virtual void drawOrder(Building b) {
		if (!b) return;
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Слой:");
		try { 
			int tmp = int.Parse(GUILayout.TextField(b.Order.ToString(),GUILayout.Width(40)));
			b.Order=tmp;
		}
		catch (System.Exception ex) { b.Order = 0; }

		// The slider track spans -40 to 100, which is narrower than the decor layer range.
		b.Order=(int)GUILayout.HorizontalSlider(b.Order,-40,100,GUILayout.Width(80));
		GUILayout.EndHorizontal();	
	}

	/// <summary>
	/// Fills every selection slot from one object with as-casts, so slots that do not match become
	/// null and any earlier selection is replaced in one step. Interface slots cast to the
	/// interface and then to Building, so they are filled only for Building objects that implement
	/// it.
	/// </summary>
	public virtual void OpenParamWindow(System.Object b) {
		selectedObject = b;
		selectedWayPoint = b as WayPoint;
		selectedMainBuilding = b as MainBuilding;
		selectedSawmill = b as Sawmill;
		selectedFarm = b as Farm;
		selectedMine = b as Mine;
		selectedWell = b as Well;
		selectedGriffin = b as Griffin;
		selectedMI = b as MirtessaPlace;
		selectedTreeOfLife = b as TreeOfLife;
		selectedTreeOfLife_p = b as TreeOfLife_place;
		selectedDecor = b as Decor;
		// ?? binds looser than as, so this takes b as IResource, or else b as IBlocker, and keeps
		// it only if it is a Building. The object cast on the left gives both operands a common
		// type.
		selectedResOrBlock = ((System.Object)(b as IResource) ?? b as IBlocker) as Building;
		selectedResStore = b as IResourceStorage as Building;
		selectedRenewable = b as IResourcePostament as Building;
		selectedMarket = b as Market;
		selectedNeutralAnimal = b as NeutralAnimal;
		selectedNeutralHuman = b as NeutralHuman;
		// Any Building implementing INeutral lands here, even when a more specific slot is also
		// filled. OnGUI's order then decides which window shows.
		selectedNeutral = b as INeutral as Building;
		selectedItem = b as IItem as Building;
		selectedDruidsAltar = b as NeutralDruidsAltar;
		selectedLighthouse = b as NeutralLighthouse;
		selectedStoneGiant = b as NeutralStoneGiant;
	}

	/// <summary>
	/// Refreshes the background text buffer from LevelController, so the tab 0 field matches the
	/// level's current background.
	/// </summary>
	public virtual void UpdateData(){
		_backgroundImage=LevelController.instance.BackgroundImage;
	}

	/// <summary>
	/// Per-frame drag handling. While a waypoint is active, it is linked to or unlinked from its
	/// nearest neighbor by dwelling. While only a building is active, it attaches to the waypoint
	/// nearest the mouse. Keyboard shortcuts follow.
	/// </summary>
	public virtual void Update() {
		WayPoint wp = null;
		
		if (ActiveWayPoint) {
			// Nearest waypoint within range 50 of the active one, or null.
			wp = WayPointsController.instance.GetNearestInRange(ActiveWayPoint, 50);
			// The target changed or left range, so the old highlight and timer are dropped. The
			// state is kept. If a new point is in range this frame under the same state, the last
			// else below resets the state, and a fresh attempt starts on the next frame.
			if (tryConnectToWayPoint && tryConnectToWayPoint != wp) {
				CircleDeactivate(tryConnectToWayPoint);
				tryConnectToWayPoint = null;
				tryConnectToTmr = 0;
			}
			if (wp) {
				if (!WayPointsController.instance.Connected(ActiveWayPoint, wp)) {
					// Unlinked neighbor: the first frame marks it blue and starts the attach
					// timer. While the same neighbor stays nearest, deltaTime accumulates, and
					// after one second they are connected. Example: at 60 frames a second, the
					// link forms on about the 60th frame of hovering.
					if (activeWayPointState != AttachingState.TryToAttach && tryConnectToWayPoint != wp) {
						tryConnectToWayPoint = wp;
						CircleSetColor(tryConnectToWayPoint, Color.blue);
						activeWayPointState = AttachingState.TryToAttach;
						tryConnectToTmr = 0;
					} else if (activeWayPointState == AttachingState.TryToAttach && tryConnectToWayPoint == wp) {
						tryConnectToTmr += Time.deltaTime;
						if (tryConnectToTmr >= 1) {
							activeWayPointState = AttachingState.undefined;
							// After connecting, state and target are cleared. If the same neighbor
							// is still nearest on the next frame, it now counts as connected, so a
							// yellow detach countdown begins.
							WayPointsController.instance.Connect(ActiveWayPoint, tryConnectToWayPoint);
							CircleDeactivate(tryConnectToWayPoint);
							tryConnectToWayPoint = null;
							tryConnectToTmr = 0;
						}
					} else {
						CircleDeactivate(tryConnectToWayPoint);
						tryConnectToWayPoint = null;
						activeWayPointState = AttachingState.undefined;
						tryConnectToTmr = 0;
					}
				} else {
					// Linked neighbor: the same dwell in reverse, marked yellow, disconnecting
					// after one second.
					if (activeWayPointState != AttachingState.TryToDeattach && tryConnectToWayPoint != wp) {
						tryConnectToWayPoint = wp;
						CircleSetColor(tryConnectToWayPoint, Color.yellow);
						activeWayPointState = AttachingState.TryToDeattach;
						tryConnectToTmr = 0;
					} else if (activeWayPointState == AttachingState.TryToDeattach && tryConnectToWayPoint == wp) {
						tryConnectToTmr += Time.deltaTime;
						if (tryConnectToTmr >= 1) {
							activeWayPointState = AttachingState.undefined;
							WayPointsController.instance.Disconnect(ActiveWayPoint, tryConnectToWayPoint);
							CircleDeactivate(tryConnectToWayPoint);
							tryConnectToWayPoint = null;
							tryConnectToTmr = 0;
						}
					} else {
						CircleDeactivate(tryConnectToWayPoint);
						tryConnectToWayPoint = null;
						activeWayPointState = AttachingState.undefined;
						tryConnectToTmr = 0;
					}
				}
			}
		} else if (ActiveBuilding) {
			// Building drag: the mouse's world point is tested against waypoints within range 50,
			// and ConnectedPoint follows whichever is nearest or becomes null.
			wp = WayPointsController.instance.GetNearestInRange(Camera.main.ScreenToWorldPoint(Input.mousePosition), 50);
			if (wp) {
				ActiveBuilding.ConnectedPoint = wp;
				CircleConnected(ActiveBuilding);
			} else {
				// CircleDisconnected needs ConnectedPoint to find the circle, so it runs before
				// the field is cleared.
				CircleDisconnected(ActiveBuilding);
				ActiveBuilding.ConnectedPoint = null;
			}
		}
				
		// Removes the active building and the active waypoint; both are removed if both are set.
		if (Input.GetKeyDown(KeyCode.Delete)) { // Удалить объект из редактора
			if (activeBuilding) BuildingsController.instance.Delete(activeBuilding, true);
			if (activeWayPoint) WayPointsController.instance.Delete(activeWayPoint);
		} else if (Input.GetKeyDown(KeyCode.F) && EditWayPoints) { //Добавить узел на вспомогательную карту
				WayPoint nnn = WayPointsController.instance.Add();
				nnn.transform.position=(Vector3)cursor.pos_main();
				int pos_z=0;
				nnn.transform.localPosition = new Vector3(nnn.transform.localPosition.x, nnn.transform.localPosition.y, (float)pos_z);
			}
	}

	/// <summary>
	/// The setter moves the highlight: the old point's circle is deactivated before the field
	/// changes, and the new one's is activated after. A null on either side is skipped by the
	/// Circle helpers.
	/// </summary>
	public virtual WayPoint ActiveWayPoint {
		get { return activeWayPoint; }
		set {
			CircleDeactivate(activeWayPoint);
			activeWayPoint = value;
			CircleActivate(activeWayPoint);
		}
	}
	
	/// <summary>
	/// Same highlight handover as ActiveWayPoint, for buildings.
	/// </summary>
	public virtual Building ActiveBuilding {
		get { return activeBuilding; }
		set {
			CircleDeactivate(activeBuilding);
			activeBuilding = value;
			CircleActivate(activeBuilding);
		}
	}
	
	/// <summary>
	/// The Circle helpers look up a child named "circle" and its circle component. Only a null
	/// object is checked, so the object must have both.
	/// </summary>
	public virtual void CircleSetColor(WayPoint wp, Color color) {
		if (!wp) return;
		circle c = (circle)wp.transform.FindChild("circle").GetComponent(typeof(circle));
		c.SetColor(color);
	}
	
	public virtual void CircleActivate(WayPoint wp) {
		if (!wp) return;
		circle c = (circle)wp.transform.FindChild("circle").GetComponent(typeof(circle));
		c.Activate();
	}
	
	public virtual void CircleDeactivate(WayPoint wp) {
		if (!wp) return;
		circle c = (circle)wp.transform.FindChild("circle").GetComponent(typeof(circle));
		c.Deactivate();
	}
	
	/// <summary>
	/// Building versions of the same lookup, applied to the building's own circle.
	/// </summary>
	public virtual void CircleSetColor(Building building, Color color) {
		if (!building) return;
		circle c = (circle)building.transform.FindChild("circle").GetComponent(typeof(circle));
		c.SetColor(color);
	}
	
	public virtual void CircleActivate(Building building) {
		if (!building) return;
		circle c = (circle)building.transform.FindChild("circle").GetComponent(typeof(circle));
		c.Activate();
	}
	
	public virtual void CircleDeactivate(Building building) {
		if (!building) return;
		circle c = (circle)building.transform.FindChild("circle").GetComponent(typeof(circle));
		c.Deactivate();
	}

	/// <summary>
	/// Marks the circle on the building's ConnectedPoint, not on the building. ConnectedPoint must
	/// be set; Update calls this right after assigning a non-null point.
	/// </summary>
	public virtual void CircleConnected(Building building) {
		if (!building) return;
		circle c = (circle)building.ConnectedPoint.transform.FindChild("circle").GetComponent(typeof(circle));
		c.Connected();
	}
	
	/// <summary>
	/// Returns without doing anything when no point is attached, so it can run every frame.
	/// </summary>
	public virtual void CircleDisconnected(Building building) {
		if (!building) return;
		if (!building.ConnectedPoint) return;
		circle c = (circle)building.ConnectedPoint.transform.FindChild("circle").GetComponent(typeof(circle));
		c.Disconnected();
	}
}
