/*
 * Drives the in-game heads-up interface as a scene-wide singleton: Awake caches window transforms,
 * wires button callbacks and anchors, and Start localizes text meshes and resets level state.
 * Hovering or selecting a building goes through Select, ShowBaloon and ShowInfo, which fill, size
 * and place one shared info panel, and Update refreshes that panel's progress bar each frame.
 * Pause, UnPause, the lockedwindow setter and the application focus handler all write
 * Time.timeScale, and IsPaused combines their flags. Score changes flow through AddScore into an
 * animated counter, and Win or Lose compute end-of-level bonuses and open the result windows.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class iUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other code reaches the interface through this, and Start itself reads Language
    /// and jpfont through it.
    /// </summary>
    [NonSerialized]
    public static iUI instance;

    public int GameMode;

    /// <summary>
    /// Never negative: IncGoldLeafs and DecGoldLeafs clamp at zero before pushing the count to
    /// Capital.
    /// </summary>
    public int GoldLeafs;

    /// <summary>
    /// Awake loads this language's file, and Start swaps text mesh fonts to jpfont when it is
    /// Japanese.
    /// </summary>
    public Language_js Language = Language_js.Russian;

    public tk2dFontData jpfont;

    /// <summary>
    /// Cleared by Reset; while false AddScore ignores points and InGame reports false.
    /// </summary>
    public bool LevelLoaded;

    [DoNotSerialize]
    public Camera camUI;

    /// <summary>
    /// Building the info panel was last filled for; ChangeInfoText and IsInfoFor test against it,
    /// and DelayHide clears it a frame after the panel is hidden.
    /// </summary>
    private Building _infoShowFor;

    /// <summary>
    /// Highlight sprite that SelectAnim moves and pulses and DeselectAnim fades.
    /// </summary>
    private Transform select;

    /// <summary>
    /// Building currently highlighted; SelectAnim keeps looping only while this still equals its
    /// building.
    /// </summary>
    private Building selectOb;

    /// <summary>
    /// Building the info balloon describes; ShowInfo's progress row and Update's per-frame refresh
    /// branch on its type.
    /// </summary>
    private Building cursorOver;

    /// <summary>
    /// Last balloon kind, replayed by UpdateBaloon so refreshes keep showing the same message.
    /// </summary>
    private MessageType _baloonType = MessageType.info;

    private bool infoTableShow;

    private bool infoMorphShow;

    /// <summary>
    /// Set by Pause, Win and Lose; the lockedwindow setter will not restore time scale while it is
    /// true.
    /// </summary>
    private bool paused;

    private bool _lockedwindow;

    private int score;

    /// <summary>
    /// True while an UpdateScore coroutine runs, so only one animates the counter at a time.
    /// </summary>
    private bool _animScore;

    public GameObject icon_repair;

    public GameObject icon_upgrade;

    public GameObject icon_time;

    public GameObject icon_progress;

    public GameObject icon_check;

    public GameObject icon_task;

    public GameObject icon_pers;

    public GameObject ResDropped_Prefab;

    private Transform wndTutorial;

    private Transform wndTutorialHole;

    private Transform wndBrif;

    private Transform wndLoose;

    private Transform wndIGM;

    private Transform wndWinner;

    private Transform wndItem;

    private Transform wndItem2;

    private Transform root;

    private Transform wndOptions;

    private Transform wndTableOfRecords;

    private Transform wndMode;

    private Transform wndAchievments;

    private Transform wndProfile;

    /// <summary>
    /// Overlay shown while the application is unfocused or paused; its active state also counts
    /// toward IsPaused.
    /// </summary>
    private Transform pausePlane;

    public bool tutShow;

    public bool tutDontshowagain;

    private tk2dCamera camScroll;

    [DoNotSerialize]
    public tk2dCamera camWindow;

    /// <summary>
    /// Follows the pause overlay: fadeIn or fadeOut while PauseFade runs, then opened or closed.
    /// </summary>
    public PauseStatus pauseStatus;

    private bool regularMap;

    /// <summary>
    /// Shared phase of the notification coroutine: positive while fading in and holding, negative
    /// while fading out, zero when idle.
    /// </summary>
    private float notificationTmr;

    public virtual void Awake()
    {
        // The first child holds the HUD panels; Enable and Disable toggle it, and every
        // root.FindChild path in this class is relative to it.
        root = transform.GetChild(0);
        pausePlane = transform.FindChild("focusout");
        // instance is set before any wiring, so callbacks and Start can already use it.
        instance = this;
        camUI = GameObject.Find("/2D/cam_ui").camera;
        camScroll = (tk2dCamera)GameObject.Find("/2D/cam_scroll").GetComponent(typeof(tk2dCamera));
        camWindow = (tk2dCamera)GameObject.Find("/2D/cam_window").GetComponent(typeof(tk2dCamera));
        // Dialog windows live under a separate /UI_windows object, not under this HUD.
        Transform up = GameObject.Find("/UI_windows").transform;
        ((clickable)root.FindChild("pause/collider").GetComponent(typeof(clickable))).OnClick = ob => UnPause();
        // Clicking the pause overlay's collider, wired just above, unpauses; the pause button
        // opens the in-game menu, and its hover callbacks are empty.
        clickable cl = (clickable)root.FindChild("resources_panel/btnPause").GetComponent(typeof(clickable));
        cl.OnClick = new Action<GameObject>(InGameMenuOpen);
        cl.OnIn = new Action<GameObject>(btnIn);
        cl.OnOut = new Action<GameObject>(btnOut);
        ((clickable)root.FindChild("resources_panel/btnHelp").GetComponent(typeof(clickable))).OnClick = ob => HelpOpen();
        // The info table's OK button goes through HideInfoTable, which clears infoTableShow and so
        // stops it counting in IsPaused.
        cl = (clickable)root.FindChild("infoTable/button_ok").GetComponent(typeof(clickable));
        cl.OnClick = ob => HideInfoTable();
        wndTutorial = root.FindChild("tutorial");
        wndTutorialHole = wndTutorial.FindChild("hole");
        wndBrif = up.FindChild("windowBriffing");
        wndWinner = up.FindChild("windowWinner");
        wndItem = up.FindChild("windowItem");
        wndItem2 = up.FindChild("windowItem2");
        wndLoose = up.FindChild("windowLooser");
        wndIGM = up.FindChild("windowInGameMenu");
        wndOptions = up.FindChild("windowOptions");
        wndTableOfRecords = up.FindChild("windowTableOfRecords");
        wndMode = up.FindChild("windowMode");
        wndAchievments = up.FindChild("windowAchivments");
        wndProfile = up.FindChild("windowProfiles");
        int i = 0;
        // Inactive children are included, so anchors inside hidden panels also follow camUI once
        // shown.
        Component[] obj = GetComponentsInChildren(typeof(tk2dCameraAnchor), true);
        for (int length = obj.Length; i < length; i++) ((tk2dCameraAnchor)obj[i]).AnchorCamera = camUI;
        // The language file is loaded here, before Start translates text meshes through
        // LanguageManager_js.GetText.
        LoadLanguage(Language);
        // Evaluates focus state at startup; unless a focus or pause event arrives before its next
        // frame, both reports are still -1 and the focus overlay is switched on.
        StartCoroutine_Auto(showpausefocusinfo());
    }

    public virtual bool RegularMap
    {
        get
        {
            return regularMap;
        }
        set
        {
            regularMap = value;
        }
    }

    /// <summary>
    /// Adds i, clamps at zero and pushes the total to Capital; passing 0 only resends the current
    /// count, as Enable and Reset do.
    /// </summary>
    public virtual void IncGoldLeafs(int i)
    {
        GoldLeafs = GoldLeafs + i;
        if (GoldLeafs < 0) GoldLeafs = 0;
        Capital.instance.SetLeafs(GoldLeafs);
    }

    /// <summary>
    /// Same clamp as IncGoldLeafs: taking 5 from 3 leaves 0, not -2.
    /// </summary>
    public virtual void DecGoldLeafs(int i)
    {
        GoldLeafs = GoldLeafs - i;
        if (GoldLeafs < 0) GoldLeafs = 0;
        Capital.instance.SetLeafs(GoldLeafs);
    }

    public virtual void btnIn(GameObject ob)
    {
    }

    public virtual void btnOut(GameObject ob)
    {
    }

    /// <summary>
    /// Shows the HUD and resends the leaf count so Capital matches GoldLeafs.
    /// </summary>
    public virtual void Enable()
    {
        root.active = true;
        IncGoldLeafs(0);
    }

    public virtual void Disable()
    {
        root.active = false;
    }

    /// <summary>
    /// Restores the HUD after deserialization by routing through Enable.
    /// </summary>
    public virtual void OnDeserialized()
    {
        Enable();
    }

    public virtual void LoadLanguage(Language_js lng)
    {
        LanguageManager_js.LoadLanguageFile(lng);
    }

    public virtual void Start()
    {
        // Dialogue XML is loaded by a coroutine in the chosen language.
        StartCoroutine_Auto(Dialogue.instance.LoadXml(Language));
        tk2dTextMesh tk2dTextMesh = null;
        GameObject gameObject = GameObject.Find("/UI_windows");
        // First pass: text meshes under this HUD, inactive ones included.
        IEnumerator enumerator = GetComponentsInChildren(typeof(tk2dTextMesh), true).GetEnumerator();

        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            // Elements that fail the type check are coerced to tk2dTextMesh, as in every loop
            // below.
            if (!(current is tk2dTextMesh))
                current = RuntimeServices.Coerce(current, typeof(tk2dTextMesh));
            tk2dTextMesh = (tk2dTextMesh)current;
            if (Language == Language_js.Japanese) tk2dTextMesh.font = jpfont;

            // Only texts beginning with a UI. or Tutorial. key are replaced by their translation;
            // other texts keep their literal content.
            if (tk2dTextMesh.text.IndexOf("UI.") == 0 || tk2dTextMesh.text.IndexOf("Tutorial.") == 0)
            {
                tk2dTextMesh.text = LanguageManager_js.GetText(tk2dTextMesh.text);
                tk2dTextMesh.Commit();
            }
        }

        // Second pass covers the dialog windows under /UI_windows with the same key rule.
        IEnumerator enumerator2 = gameObject.GetComponentsInChildren(typeof(tk2dTextMesh), true).GetEnumerator();

        while (enumerator2.MoveNext())
        {
            object current2 = enumerator2.Current;
            if (!(current2 is tk2dTextMesh))
                current2 = RuntimeServices.Coerce(current2, typeof(tk2dTextMesh));
            tk2dTextMesh = (tk2dTextMesh)current2;
            if (instance.Language == Language_js.Japanese) tk2dTextMesh.font = instance.jpfont;

            if (tk2dTextMesh.text.IndexOf("UI.") == 0 || tk2dTextMesh.text.IndexOf("Tutorial.") == 0)
            {
                tk2dTextMesh.text = LanguageManager_js.GetText(tk2dTextMesh.text);
                tk2dTextMesh.Commit();
            }
        }

        // Third pass covers the /Intro hierarchy.
        GameObject gameObject2 = GameObject.Find("/Intro");
        IEnumerator enumerator3 = gameObject2.GetComponentsInChildren(typeof(tk2dTextMesh), true).GetEnumerator();

        while (enumerator3.MoveNext())
        {
            object current3 = enumerator3.Current;
            if (!(current3 is tk2dTextMesh))
                current3 = RuntimeServices.Coerce(current3, typeof(tk2dTextMesh));
            tk2dTextMesh = (tk2dTextMesh)current3;
            if (instance.Language == Language_js.Japanese) tk2dTextMesh.font = instance.jpfont;

            if (tk2dTextMesh.text.IndexOf("UI.") == 0 || tk2dTextMesh.text.IndexOf("Tutorial.") == 0)
            {
                tk2dTextMesh.text = LanguageManager_js.GetText(tk2dTextMesh.text);
                tk2dTextMesh.Commit();
            }
        }

        // Achievement list entries are translated without the key-prefix check, so every text
        // under the list is looked up.
        Transform transform = gameObject.transform.FindChild("windowAchivments/window/content/List");
        IEnumerator enumerator4 = transform.GetComponentsInChildren(typeof(tk2dTextMesh), true).GetEnumerator();

        while (enumerator4.MoveNext())
        {
            object current4 = enumerator4.Current;
            if (!(current4 is tk2dTextMesh))
                current4 = RuntimeServices.Coerce(current4, typeof(tk2dTextMesh));
            tk2dTextMesh = (tk2dTextMesh)current4;
            if (instance.Language == Language_js.Japanese) tk2dTextMesh.font = instance.jpfont;
            tk2dTextMesh.text = LanguageManager_js.GetText(tk2dTextMesh.text);
            tk2dTextMesh.Commit();
        }

        // Runs after all translation passes have committed their text.
        windowWinner.instance.FitButtons();
        select = root.FindChild("select");
        // Reset puts camera, score, units and level back to a start state before play.
        Reset();
        clickable clickable = (clickable)root.FindChild("resources_panel/buttonCE").GetComponent(typeof(clickable));
        clickable.OnClick = new Action<GameObject>(ShowCE);
        clickable.OnIn = new Action<GameObject>(ShowCEIn);
        clickable.OnOut = new Action<GameObject>(ShowCEOut);
        // The CE button is shown only when GameModes reports CE.
        clickable.active = GameModes.instance.CE;
    }

    public virtual void HelpOpen()
    {
        windowHelp.instance.Show();
    }

    /// <summary>
    /// Clears the button's hover flag before the menu opens over it.
    /// </summary>
    public virtual void InGameMenuOpen(GameObject ob)
    {
        ((clickable)ob.GetComponent(typeof(clickable))).MouseOver = false;
        windowInGameMenu.instance.Show();
    }

    public virtual void MapOpen()
    {
        // Does nothing in edit mode.
        if (EditorController.EditMode) return;
        bool flag = true;

        // The parsed number is not kept; if Substring or the parse throws, the catch skips the
        // length test and flag stays true, so the regular map opens.
        try
        {
            int num = UnityBuiltins.parseInt(LevelController.instance.LevelName.Substring(LevelController.instance.LevelName.Length - 2, 2));
            // Eight-character names select the CE map: "el3ceL10" sets flag false, while "L01"
            // keeps the regular map.
            if (LevelController.instance.LevelName.Length == 8) flag = false;
        }
        catch (Exception)
        {
        }

        if (flag)
            MapController.instance.Open();
        else
            CEMapController.instance.Open();
    }

    /// <summary>
    /// Unloads the level before closing it and opening the main menu; skipped in edit mode.
    /// </summary>
    public virtual void MenuOpen()
    {
        if (EditorController.EditMode) return;
        Loader.instance.Unload();
        LevelController.instance.Close();
        MenuController.instance.Open();
    }

    /// <summary>
    /// Each controller singleton is null-checked before use, so Reset also works when one of them
    /// is absent.
    /// </summary>
    public virtual void Reset()
    {
        // Main camera returns to local position (0, 0, -900).
        Camera.mainCamera.transform.localPosition = new Vector3(0, 0, -900);
        paused = false;
        // Any open dialogue is closed at once before its contents are cleared.
        Dialogue.instance.FastClose();
        if (GameController.instance) GameController.instance.Restart();
        ClearScore();
        Dialogue.instance.Clear();

        if (UnitsController.instance)
        {
            UnitsController.instance.SetAerin(false);
            UnitsController.instance.SetMirtessa(false);
            UnitsController.instance.SetGryphon(false);
            UnitsController.instance.DeleteAllWorkers();
            Inventory.instance.Clear();
        }

        if (LevelController.instance)
            LevelController.instance.Reset();
        windowItemMulty.instance.Reset();
        IncGoldLeafs(0);
        // LevelLoaded goes false last, after the leaf resync; AddScore ignores points until it is
        // set true again.
        LevelLoaded = false;
    }

    /// <summary>
    /// Centers the visible icons of a building in a row 50 units apart along x.
    /// </summary>
    public virtual void IconRearrange(Building b)
    {
        Transform transform = b.transform.FindChild("icons");
        Transform transform2 = null;
        icons icons = null;
        UnityScript.Lang.Array array = new UnityScript.Lang.Array();
        int num = 0;
        IEnumerator enumerator = transform.GetEnumerator();

        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is Transform))
                current = RuntimeServices.Coerce(current, typeof(Transform));
            transform2 = (Transform)current;
            icons = (icons)transform2.GetComponent(typeof(icons));
            UnityRuntimeServices.Update(enumerator, transform2);

            // Hidden icons and task-animation icons are left out of the row; children without an
            // icons component still count when active.
            if (icons)
            {
                if (!icons.show) continue;

                if (icons as icon_task_anim) continue;
            }

            if (!transform2.active) continue;

            array.Add((object)transform2);
            UnityRuntimeServices.Update(enumerator, transform2);
            num++;
        }

        int num2 = 0;
        IEnumerator enumerator2 = array.GetEnumerator();

        while (enumerator2.MoveNext())
        {
            object current2 = enumerator2.Current;
            if (!(current2 is Transform))
                current2 = RuntimeServices.Coerce(current2, typeof(Transform));
            transform2 = (Transform)current2;
            // The row starts half its width left of center: for 3 icons the start is -150/2 + 25 =
            // -50, giving x of -50, 0 and 50; 2 icons give -25 and 25; one icon sits at 0.
            int num3 = -(num * 50) / 2 + 25;
            int num4 = num3 + num2 * 50;
            num2++;
            Vector3 localPosition = transform2.localPosition;
            localPosition.x = num4;
            transform2.localPosition = localPosition;
            UnityRuntimeServices.Update(enumerator2, transform2);
        }

        array.Clear();
    }

    /// <summary>
    /// Ensures the building has an icons container and gives five resource building types repair
    /// and upgrade icons.
    /// </summary>
    public virtual void AddIcon(Building b)
    {
        Transform transform = b.transform.FindChild("icons");
        // The container is created once, placed at the building's InfoPos and pushed to local z
        // -120.
        if (!transform)
        {
            transform = new GameObject("icons").transform;
            transform.parent = b.transform;
            transform.position = b.InfoPos;
            Vector3 localPosition = transform.localPosition;
            localPosition.z = -120;
            transform.localPosition = localPosition;
        }

        Transform transform2 = null;

        // Both icons start at the container's origin; IconRearrange is what spreads visible icons
        // apart.
        if ((bool)(b as MainBuilding) || (bool)(b as Farm) || (bool)(b as Mine) || (bool)(b as Sawmill) || (bool)(b as Well))
        {
            transform2 = ((GameObject)UnityEngine.Object.Instantiate(icon_repair)).transform;
            transform2.name = "icon_repair";
            transform2.parent = transform;
            transform2.localPosition = new Vector3(0, 0, 0);
            transform2 = ((GameObject)UnityEngine.Object.Instantiate(icon_upgrade)).transform;
            transform2.name = "icon_upgrade";
            transform2.parent = transform;
            transform2.localPosition = new Vector3(0, 0, 0);
        }
    }

	/// <summary>
	/// Fills, sizes and positions the building info panel, then records b as its owner in
	/// _infoShowFor.
	/// </summary>
	private void ShowInfo(string header, string text, Building b)
	{
		string text2 = string.Empty;
		string text3 = string.Empty;
		// Code points substituted for the resource placeholders below, in tree, food, crystall,
		// water order.
		int[] array = new int[]
		{
			2001,
			2002,
			2003,
			2004
		};
		// Each placeholder such as %tree becomes the character for its code point, so info texts
		// can embed resource symbols.
		text = text.Replace("%tree", text3 + char.ConvertFromUtf32(array[0]) + text2);
		text = text.Replace("%food", text3 + char.ConvertFromUtf32(array[1]) + text2);
		text = text.Replace("%crystall", text3 + char.ConvertFromUtf32(array[2]) + text2);
		text = text.Replace("%water", text3 + char.ConvertFromUtf32(array[3]) + text2);
		text = text2 + text;

		// The text is prepared before this check, but nothing is shown in edit mode.
		if (EditorController.EditMode) return;
		Transform panel = root.FindChild("buildingInfo_panel");
		tk2dTextMesh headerMesh = (tk2dTextMesh)panel.FindChild("back/header").GetComponent(typeof(tk2dTextMesh));
		tk2dTextMesh textMesh = (tk2dTextMesh)panel.FindChild("back/text").GetComponent(typeof(tk2dTextMesh));
		headerMesh.text = header;
		textMesh.text = text;
		headerMesh.Commit();
		textMesh.Commit();
		Transform progress = panel.FindChild("back/progress");
		// The progress row starts hidden and is turned on below only for renewables and levelled
		// generators.
		progress.active = false;
		tk2dSlicedSprite bar = (tk2dSlicedSprite)progress.FindChild("bar").GetComponent(typeof(tk2dSlicedSprite));
		Transform fill = progress.FindChild("bar/fill");
		Vector2 barDimensions = bar.dimensions;
		// Default bar width is 190; resource generators widen it to fit the text.
		barDimensions.x = 190;
		bar.dimensions = barDimensions;

		// Exact type match, so subclasses of Renewable fall through; the checks use cursorOver,
		// not b.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(cursorOver), typeof(Renewable)))
		{
			Renewable renewable = cursorOver as Renewable;
			progress.active = !renewable.ResourceAvailable();
		}
		else if (cursorOver is IResourceGenerator)
		{
			// Generators show progress only above level 0, and the bar then spans the wider of
			// header and text plus 20.
			progress.active = cursorOver.Level > 0;
			Vector2 generatorBarDimensions = bar.dimensions;
			generatorBarDimensions.x = Mathf.Max(headerMesh.renderer.bounds.extents.x, textMesh.renderer.bounds.extents.x) * 2 + 20;
			bar.dimensions = generatorBarDimensions;
		}

		Vector3 fillPosition = fill.localPosition;
		// The fill is pinned 8 units inside the bar's left edge; UpdateBaloon_progress later sets
		// its width.
		fillPosition.x = -bar.dimensions.x / 2 + 8;
		fill.localPosition = fillPosition;
		panel.active = true;
		tk2dSlicedSprite back = (tk2dSlicedSprite)panel.FindChild("back").GetComponent(typeof(tk2dSlicedSprite));
		Vector2 backDimensions = back.dimensions;
		// Width is twice the wider half-extent of header or text, plus 40.
		backDimensions.x = Mathf.Max(headerMesh.renderer.bounds.extents.x, textMesh.renderer.bounds.extents.x) * 2 + 40;
		back.dimensions = backDimensions;
		backDimensions = back.dimensions;
		// Height grows with the text's half-height: with extents.y of 19.2 the panel is 40 + 20 *
		// 2 = 80 tall, or 100 with the progress row active.
		backDimensions.y = 40 + 20 * (textMesh.renderer.bounds.extents.y / 9.6f) + ((!progress.gameObject.activeSelf) ? 0 : 20);
		back.dimensions = backDimensions;
		tk2dSlicedSprite innerBack = (tk2dSlicedSprite)back.transform.FindChild("back").GetComponent(typeof(tk2dSlicedSprite));
		Vector2 innerDimensions = innerBack.dimensions;
		// Inner background stays 13 units shorter than the outer one.
		innerDimensions.y = back.dimensions.y - 13;
		innerBack.dimensions = innerDimensions;
		Vector3 position = b.InfoPos;
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(position);
		// Clamps the anchor so the panel stays on screen sideways: a 200-wide panel keeps its
		// center between 100 and Screen.width - 100.
		if (screenPoint.x < back.dimensions.x / 2) screenPoint.x = back.dimensions.x / 2;
		else if (screenPoint.x > Screen.width - back.dimensions.x / 2) screenPoint.x = Screen.width - back.dimensions.x / 2;
		Vector3 progressPosition = progress.localPosition;
		// Progress row sits 20 units above the panel's bottom edge.
		progressPosition.y = -(back.dimensions.y - 20);
		progress.localPosition = progressPosition;
		// The panel is raised by its full height above the building's info point, converted from
		// screen to UI world space.
		panel.position = camUI.ScreenToWorldPoint(screenPoint) + new Vector3(0, back.renderer.bounds.extents.y * 2, 0);
		tk2dCamera uiCamera = (tk2dCamera)camUI.GetComponent(typeof(tk2dCamera));

		// Keeps the panel from rising above the UI camera's resolution height.
		if (panel.position.y > uiCamera.resolution.y)
		{
			Vector3 panelPosition = panel.position;
			panelPosition.y = uiCamera.resolution.y;
			panel.position = panelPosition;
		}

		Vector3 panelLocalPosition = panel.localPosition;
		panelLocalPosition.z = -10;
		panel.localPosition = panelLocalPosition;
		_infoShowFor = b;
	}

	/// <summary>
	/// Replaces only the body text of a panel already shown for b and resizes its height; returns
	/// false in edit mode or when another building owns the panel.
	/// </summary>
	private bool ChangeInfoText(string text, Building b, int error)
	{
		if (EditorController.EditMode)
		{
			return false;
		}
		if (!IsInfoFor(b))
		{
			return false;
		}
		Transform transform = root.FindChild("buildingInfo_panel");
		tk2dTextMesh tk2dTextMesh = (tk2dTextMesh)transform.FindChild("back/text").GetComponent(typeof(tk2dTextMesh));
		Transform transform2 = transform.FindChild("back/progress");
		// The progress row is shown only when the hovered building is exactly a Renewable.
		transform2.active = RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(cursorOver), typeof(Renewable));
		tk2dTextMesh.text = text;
		tk2dTextMesh.Commit();
		tk2dSlicedSprite tk2dSlicedSprite = (tk2dSlicedSprite)root.FindChild("buildingInfo_panel/back").GetComponent(typeof(tk2dSlicedSprite));
		// This height uses its own constants: base 220, 90 per unit of text half-height over 9.6,
		// and 70 more with the progress row.
		float num = 220 + 90 * (tk2dTextMesh.renderer.bounds.extents.y / 9.6f) + ((!transform2.gameObject.activeSelf) ? 0 : 70);
		Vector2 vector = tk2dSlicedSprite.dimensions;
		vector.y = num;
		tk2dSlicedSprite.dimensions = vector;
		print("2 - " + ((!transform2.active) ? 0 : 100).ToString());
		return true;
	}

	/// <summary>
	/// Hides the panel now but keeps _infoShowFor for one frame, so a Select on the same building
	/// in that frame can reactivate the panel as its owner.
	/// </summary>
	public virtual void HideInfo()
	{
		Transform transform = root.FindChild("buildingInfo_panel");
		transform.active = false;
		StartCoroutine_Auto(DelayHide(transform));
	}

	public virtual IEnumerator DelayHide(Transform p)
	{
		yield return null;
		// Ownership is dropped only if nothing turned the panel back on meanwhile.
		if (!p.gameObject.activeSelf) _infoShowFor = null;
	}

	public virtual bool IsInfoFor(Building b)
	{
		return _infoShowFor == b;
	}

	public virtual Building SelectedBuilding
	{
		get
		{
			return selectOb;
		}
	}

	/// <summary>
	/// Coroutine that takes the highlight over for b and pulses it until the selection changes or b
	/// is destroyed.
	/// </summary>
	public virtual IEnumerator SelectAnim(Building b)
	{
		// Selecting the current building again does nothing; a null building runs the deselect
		// fade instead.
		if (selectOb == b) yield break;

		if (!b)
		{
			StartCoroutine_Auto(DeselectAnim());
			yield break;
		}

		Bounds bounds = b.SelectPos;
		tk2dSprite selectSprite = (tk2dSprite)select.GetComponent(typeof(tk2dSprite));
		// Scale factors fit the sprite's bounds to the building's SelectPos bounds.
		float dx = bounds.extents.x / selectSprite.GetBounds().extents.x;
		float dy = bounds.extents.y / selectSprite.GetBounds().extents.y;
		select.active = true;
		selectOb = b;
		selectOb.Select();
		int z = 0;
		// Exactly ItemPosoh5 is drawn at local z -40 instead of 0.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(b), typeof(ItemPosoh5))) z = -40;

		// Another SelectAnim replacing selectOb, or b being destroyed, ends this loop.
		while (b && selectOb == b)
		{
			Vector3 position = select.position;
			position.x = b.SelectPos.center.x;
			select.position = position;
			position = select.position;
			position.y = b.SelectPos.center.y;
			select.position = position;
			Vector3 localPosition = select.localPosition;
			localPosition.z = z;
			select.localPosition = localPosition;
			// The pulse uses real time, so it keeps moving while Time.timeScale is 0; scale swings
			// 0.05 either way around the fitted size plus 0.05.
			float sin = Mathf.Sin(Time.realtimeSinceStartup * 10) * 0.05f;
			select.localScale = new Vector3(dx + 0.05f + sin, dy + 0.05f + sin, 1);
			yield return null;
		}
	}

	/// <summary>
	/// Routes the hover balloon and, unless rtype is -1, recolors the highlight and starts
	/// SelectAnim.
	/// </summary>
	public virtual void Select(Building b, int rtype)
	{
		// Three cases: the same building refreshes its balloon; a building still owning the
		// just-hidden panel gets it back; any other building becomes cursorOver with a fresh info
		// balloon.
		if (cursorOver == b)
			UpdateBaloon();
		else if (_infoShowFor == b)
		{
			cursorOver = _infoShowFor;
			root.FindChild("buildingInfo_panel").active = true;
			UpdateBaloon();
		}
		else
		{
			cursorOver = b;
			ShowBaloon(MessageType.info, false);
		}

		if (rtype == -1) return;
		// rtype 1 maps to green, 2 to blue, any other value to red; green becomes yellow when the
		// building has an icons/icon_pers child.
		string color = "r";
		if (rtype == 1) color = "g";
		if (rtype == 2) color = "b";
		Transform pers = b.transform.FindChild("icons/icon_pers");
		if (pers && color == "g") color = "y";

		// Finds the highlight here when Start has not cached it yet.
		if (!select)
		{
			select = root.FindChild("select");
			Debug.Log("select wasnt assigned");
		}

		((tk2dSprite)select.GetComponent(typeof(tk2dSprite))).SetSprite("Select_" + color);
		// The sprite name is Select_ plus the letter, such as Select_y.
		StartCoroutine_Auto(SelectAnim(b));
	}

	public virtual Building CurrentSelect
	{
		get
		{
			return selectOb;
		}
	}

	public virtual Building CursorOver
	{
		get
		{
			return cursorOver;
		}
		set
		{
			cursorOver = value;
		}
	}

	/// <summary>
	/// Shows the balloon for cursorOver by kind; does nothing when no building is hovered.
	/// </summary>
	public virtual void ShowBaloon(MessageType type, bool highlight)
	{
		if (!cursorOver) return;
		// The kind is stored even for nopath, so later UpdateBaloon calls also show nothing.
		_baloonType = type;

		if (type == MessageType.info)
		{
			// Buildings whose GetHeader returns an empty string get no panel.
			if (cursorOver.GetHeader() != string.Empty) ShowInfo(cursorOver.GetHeader(), cursorOver.GetInfoText(), cursorOver);
		}
		else
		{
			if (type == MessageType.nopath) return;

			if (type == MessageType.notenaughresources)
			{
				// If the resources suffice after all, the info balloon is shown instead.
				if (BuildingsController.instance.IsEnoughResourcesForUpgrade(cursorOver))
					ShowBaloon(MessageType.info, false);
				else
				{
					// Diff yields one entry per resource, read here for four resources; a negative
					// entry is the amount missing.
					int[] diff = BuildingsController.instance.Diff(BuildingsController.instance.GetBuildingCost(cursorOver));

					if (diff == null)
						Debug.Log("Непонятно какова разница.");
					else
					{
						string message = string.Empty;
						string missing = string.Empty;
						string[] resourceNames = new string[] { "Resource_trees", "Resource_foods", "Resource_crystalls", "Resource_waters" };

						// Example: diff {-5, 0, -3, 0} builds missing as "5 <trees>, 3
						// <crystalls>" with translated names and puts it into the NotEnough text
						// at %s; with highlight set, HighlightResource starts for resources 0 and
						// 2.
						for (int i = 0; i < 4; i++)
						{
							if (diff[i] < 0)
							{
								if (highlight) StartCoroutine_Auto(BuildingsController.instance.HighlightResource(i));
								missing = missing + ((missing != string.Empty) ? ", " : string.Empty) + (-diff[i]).ToString() + " " + LanguageManager_js.GetText(resourceNames[i]);
							}

							message = LanguageManager_js.GetText("NotEnough").Replace("%s", missing);
						}

						ShowInfo(cursorOver.GetHeader(), message, cursorOver);
					}
				}
			}
		}
	}

	/// <summary>
	/// Items are left as they are; any other hovered building re-shows the last balloon kind.
	/// </summary>
	public virtual void UpdateBaloon()
	{
		if (cursorOver is IItem) return;
		ShowBaloon(_baloonType, false);
	}

	/// <summary>
	/// Sets the progress fill width from the hovered building's timer; Update calls this every
	/// frame while such a building is hovered.
	/// </summary>
	public virtual void UpdateBaloon_progress()
	{
		tk2dSlicedSprite bar = (tk2dSlicedSprite)root.FindChild("buildingInfo_panel/back/progress/bar").GetComponent(typeof(tk2dSlicedSprite));
		tk2dSlicedSprite fill = (tk2dSlicedSprite)root.FindChild("buildingInfo_panel/back/progress/bar/fill").GetComponent(typeof(tk2dSlicedSprite));

		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(cursorOver), typeof(Renewable)))
		{
			Renewable renewable = cursorOver as Renewable;

			if (!renewable.ResourceAvailable())
			{
				float genTime = RuntimeServices.UnboxSingle(renewable.genTime);
				Vector2 dimensions = fill.dimensions;
				// Renewable fill spans up to 174 units: ResourceTime 5 of genTime 10 gives 87.
				dimensions.x = 174 * (renewable.ResourceTime() / genTime);
				fill.dimensions = dimensions;
			}
		}
		else if (cursorOver is IResourceGenerator)
		{
			IResourceGenerator generator = cursorOver as IResourceGenerator;

			if (cursorOver.Level > 0)
			{
				Vector2 dimensions = fill.dimensions;
				// Generator fill uses the bar width minus 18: a 200-wide bar at half time gives
				// 182 * 0.5 = 91.
				dimensions.x = (bar.dimensions.x - 18) * (generator.ResourceTime() / generator.TotalTime());
				fill.dimensions = dimensions;
			}
		}
	}

	/// <summary>
	/// Immediate deselect: hides the highlight, clears selection and hover, and clears the waypoint
	/// path.
	/// </summary>
	public virtual void Deselect()
	{
		if (selectOb) selectOb.Deselect();
		select.active = false;
		selectOb = null;
		cursorOver = null;
		WayPointsController.instance.ClearPath();
	}

	/// <summary>
	/// Clears the same state as Deselect, then grows the highlight by 0.3 and fades it out over
	/// about 0.2 seconds of scaled time.
	/// </summary>
	public virtual IEnumerator DeselectAnim()
	{
		if (!selectOb) yield break;
		selectOb.Deselect();
		Building b = selectOb;
		selectOb = null;
		cursorOver = null;
		WayPointsController.instance.ClearPath();
		float dx = select.localScale.x;
		float dy = select.localScale.y;
		int z = 0;
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(b), typeof(ItemPosoh5))) z = -40;
		float tmr = 0;
		tk2dSprite spr = (tk2dSprite)select.GetComponent(typeof(tk2dSprite));

		// A new selection during the fade sets selectOb and ends the loop early.
		while (tmr < 1 && selectOb == null)
		{
			tmr += Time.deltaTime * 5;
			Vector3 position = select.position;
			position.x = b.SelectPos.center.x;
			select.position = position;
			position = select.position;
			position.y = b.SelectPos.center.y;
			select.position = position;
			Vector3 localPosition = select.localPosition;
			localPosition.z = z;
			select.localPosition = localPosition;
			select.localScale = Vector3.Lerp(new Vector3(dx, dy, 1), new Vector3(dx + 0.3f, dy + 0.3f, 1), tmr);
			Color color = spr.color;
			color.a = Mathf.Lerp(1, 0, tmr);
			spr.color = color;
			yield return null;
		}

		// Alpha is reset to 1 so the next selection shows at full opacity.
		select.active = false;
		Color restored = spr.color;
		restored.a = 1;
		spr.color = restored;
	}

	/// <summary>
	/// Deselects only when b is the hovered building.
	/// </summary>
	public virtual void DeselectIf(Building b)
	{
		if (cursorOver == b) Deselect();
	}

	/// <summary>
	/// Setting true freezes time; setting false restores the editor time scale unless paused, so
	/// closing a locked window during a pause leaves time frozen.
	/// </summary>
	public virtual bool lockedwindow
	{
		get
		{
			return _lockedwindow;
		}
		set
		{
			_lockedwindow = value;

			if (_lockedwindow)
				Time.timeScale = 0;
			else if (!paused)
				Time.timeScale = 1 * EditorController.instance.TimeScale;
		}
	}

	/// <summary>
	/// Freezes time, shows the pause overlay and fades it in.
	/// </summary>
	public virtual void Pause()
	{
		Time.timeScale = 0;
		root.FindChild("pause").active = true;
		pauseStatus = PauseStatus.opened;
		paused = true;
		StartCoroutine_Auto(PauseFade(1));
	}

	/// <summary>
	/// Like Pause, but sets the overlay to half alpha at once without a fade.
	/// </summary>
	public virtual void PauseFast()
	{
		Time.timeScale = 0;
		root.FindChild("pause").active = true;
		pauseStatus = PauseStatus.opened;
		paused = true;
		tk2dBaseSprite pauseSprite = (tk2dBaseSprite)root.FindChild("pause").GetComponent(typeof(tk2dBaseSprite));
		Color color = pauseSprite.color;
		color.a = 0.5f;
		pauseSprite.color = color;
	}

	public virtual void UnPause()
	{
		StartCoroutine_Auto(_UnPause());
	}

	/// <summary>
	/// Restores time, fades the overlay out, and on a level's first unpause runs its start sequence
	/// once any cinema has finished.
	/// </summary>
	public virtual IEnumerator _UnPause()
	{
		Time.timeScale = 1 * EditorController.instance.TimeScale;
		paused = false;
		StartCoroutine_Auto(PauseFade(-1));

		// Levels named from L39 wake the treant two seconds after the first unpause.
		if (LevelController.instance.LevelTime == 0 && LevelController.instance.LevelName.StartsWith("L39"))
			StartCoroutine_Auto(WakeUpTreeAnt());

		// Tutorials and the start cutscene wait for cinema playback to end.
		while (CinemaController.instance.IsPlaying)
			yield return null;

		if (LevelController.instance.LevelTime == 0)
		{
			if (LevelController.instance.LevelName == "L01")
			{
				if (Tutorial.instance.show) Tutorial.instance.ShowL01_1();
			}
			else if (LevelController.instance.LevelName == "L02")
			{
				if (Tutorial.instance.show) Tutorial.instance.ShowL02_1();
			}
			else if (LevelController.instance.LevelName == "L03")
			{
				if (Tutorial.instance.show) Tutorial.instance.ShowL03_1();
			}
			else if (LevelController.instance.LevelName == "L04")
			{
				if (Tutorial.instance.show) Tutorial.instance.ShowL04_1();
			}
			else if (LevelController.instance.LevelName == "L05")
			{
				if (Tutorial.instance.show) Tutorial.instance.ShowL05_1();
			}
			else if (LevelController.instance.LevelName == "L06")
			{
				// L06 shows its first tutorial step regardless of Tutorial.instance.show.
				Tutorial.instance.ShowL06_1();
			}
			else if (LevelController.instance.LevelName == "L08")
			{
				if (Tutorial.instance.show) Tutorial.instance.ShowL08_1();
			}
			else if (LevelController.instance.LevelName == "L39")
			{
				if (Tutorial.instance.show) Tutorial.instance.ShowL39_1();
			}
			else if (LevelController.instance.LevelName == "el3ceL10" && Tutorial.instance.show)
			{
				Tutorial.instance.ShowL10ce_1();
			}

			// Advancing LevelTime past 0 keeps later unpauses from rerunning this block, as long
			// as Time2.deltaTime is positive.
			LevelController.instance.LevelTime = LevelController.instance.LevelTime + Time2.deltaTime;
			// Plays the cutscene named after the level with _start appended, such as L01_start.
			Cutscenes.instance.Play(LevelController.instance.LevelName + "_start");
			Achievements.instance.CheckOriginator();
		}
	}

	/// <summary>
	/// Unpauses without the level-start logic of _UnPause.
	/// </summary>
	public virtual void UnPause2()
	{
		Time.timeScale = 1 * EditorController.instance.TimeScale;
		StartCoroutine_Auto(PauseFade(-1));
		paused = false;
	}

	/// <summary>
	/// Paused means the pause flag, an open info table or morph window, or the focus overlay.
	/// </summary>
	public virtual bool IsPaused()
	{
		return paused || infoTableShow || infoMorphShow || pausePlane.active;
	}

    /// <summary>
    /// Shows the info window with the translation of key s; infoTableShow keeps IsPaused true until
    /// HideInfoTable.
    /// </summary>
    public virtual void ShowInfoTable(string s)
    {
        infoTableShow = true;
        tk2dTextMesh tk2dTextMesh = (tk2dTextMesh)((Component)windowInfo.instance).transform.FindChild("window/content/text").GetComponent(typeof(tk2dTextMesh));
        tk2dTextMesh.text = LanguageManager_js.GetText(s);
        tk2dTextMesh.Commit();
        windowInfo.instance.Show();
    }

    public virtual void HideInfoTable()
    {
        windowInfo.instance.Hide();
        infoTableShow = false;
    }

    /// <summary>
    /// Index 0 opens the book view, any other index its numbered entry; the achivment music plays
    /// either way.
    /// </summary>
    public virtual void ShowInfoMorph(int index)
    {
        infoMorphShow = true;
        bgMusic.inst.play("achivment");
        if (index == 0) windowInfoMorph.instance.ShowBook(); else windowInfoMorph.instance.Show(index);
    }

    public virtual void HideInfoMorph()
    {
        windowInfoMorph.instance.Hide();
        infoMorphShow = false;
    }

    /// <summary>
    /// Balloon kinds for ShowBaloon; nopath shows nothing.
    /// </summary>
    [Serializable]
    public enum MessageType
    {
        info,
        notenaughresources,
        nopath
    }

    /// <summary>
    /// Overlay states written by Pause, PauseFast and PauseFade.
    /// </summary>
    [Serializable]
    public enum PauseStatus
    {
        fadeIn,
        fadeOut,
        opened,
        closed
    }

    /// <summary>
    /// Fades the pause overlay in when i is 1 and out for any other i, over about half a second of
    /// Time2.deltaTime.
    /// </summary>
    public virtual IEnumerator PauseFade(int i)
    {
        pauseStatus = (i != 1) ? PauseStatus.fadeOut : PauseStatus.fadeIn;
        tk2dBaseSprite spr = (tk2dBaseSprite)root.FindChild("pause").GetComponent(typeof(tk2dBaseSprite));
        Component[] txts = root.FindChild("pause").GetComponentsInChildren(typeof(tk2dTextMesh), true);
        float tmr = 0;

        while (tmr < 1)
        {
            tmr += Time2.deltaTime * 2;
            // The background alpha runs 0 to 0.5 when fading in and 0.5 to 0 when fading out;
            // texts run 0 to 1 or 1 to 0.
            float f = Mathf.Lerp((i != 1) ? 0.5f : 0, (i != 1) ? 0 : 0.5f, tmr);
            var c = spr.color;
            c.a = f;
            spr.color = c;
            int n = 0;
            Component[] txt = txts;
            int j = txt.Length;

            while (n < j)
            {
                float f1 = Mathf.Lerp((i == 1) ? 0f : 1, (float)((i != 1) ? 0 : 1), tmr);
                tk2dTextMesh m = (tk2dTextMesh)txt[n];
                var c2 = m.color;
                c2.a = f1;
                m.color = c2;
                n++;
            }

            yield return null;
        }

        // The overlay sprite stays active only after a fade in.
        spr.active = (i == 1);
        pauseStatus = (i != 1) ? PauseStatus.closed : PauseStatus.opened;
    }

    /// <summary>
    /// True when a level is loaded and neither the menu nor the map's first child is active.
    /// </summary>
    public virtual bool InGame()
    {
        return LevelLoaded && !((Component)MenuController.instance).active && !((Component)MapController.instance).transform.GetChild(0).active && !((Component)MapController.instance).transform.GetChild(0).active;
    }

    /// <summary>
    /// Stars from the share of the time limit left: limit 300 and LevelTime 120 leave 60 percent,
    /// which with Stars3 of 70 and Stars2 of 40 gives 2 stars; overrunning the limit gives 1.
    /// </summary>
    public virtual int CalculateStars()
    {
        float num = (LevelController.instance.LevelTimeLimit - LevelController.instance.LevelTime) / LevelController.instance.LevelTimeLimit * 100;
        return num < LevelController.instance.Stars3 ? num < LevelController.instance.Stars2 ? 1 : 2 : 3;
    }

    public virtual IEnumerator Win()
    {
        int stars = 0;
        int starsScore = 0;
        // Score before any bonus, shown later on the total line.
        int gamescore = score;

        // Mode 1 earns no stars and no star bonus; other modes add 100, 250 or 400 points for 1, 2
        // or 3 stars.
        if (LevelController.instance.Mode != 1)
        {
            stars = CalculateStars();

            if (stars == 1)
                starsScore = 100;
            else if (stars == 2)
                starsScore = 250;
            else if (stars == 3)
                starsScore = 400;

            AddScore(starsScore);
        }

        // Remaining resources: every RTree, RFood, RCrystall and RWater object plus each Renewable
        // at level 1, worth 20 points apiece.
        int ResCount = ((RTree[])UnityEngine.Object.FindObjectsOfType(typeof(RTree))).Length + ((RFood[])UnityEngine.Object.FindObjectsOfType(typeof(RFood))).Length + ((RCrystall[])UnityEngine.Object.FindObjectsOfType(typeof(RCrystall))).Length + ((RWater[])UnityEngine.Object.FindObjectsOfType(typeof(RWater))).Length;
        int num3 = 0;
        Renewable[] array3 = (Renewable[])UnityEngine.Object.FindObjectsOfType(typeof(Renewable));

        int num4 = array3.Length;

        for (; num3 < num4; num3++)
            if (array3[num3].Level == 1) ResCount++;

        int ResCountScore = ResCount * 20;
        // AddScore applies the 1.2 multiplier outside mode 2, so 5 resources add 120 points.
        AddScore(ResCountScore);
        tk2dTextMesh _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/header/score").GetComponent(typeof(tk2dTextMesh));
        // The header shows the final score after both bonuses.
        _score.text = LanguageManager_js.GetText("UI.totalScores") + score.ToString();
        _score.Commit();
        _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/content/Resources/r_tree/text").GetComponent(typeof(tk2dTextMesh));
        _score.text = LevelController.instance.CollectedResources[0].ToString();
        _score.Commit();
        _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/content/Resources/r_food/text").GetComponent(typeof(tk2dTextMesh));
        _score.text = LevelController.instance.CollectedResources[1].ToString();
        _score.Commit();
        _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/content/Resources/r_crystall/text").GetComponent(typeof(tk2dTextMesh));
        _score.text = LevelController.instance.CollectedResources[2].ToString();
        _score.Commit();
        _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/content/Resources/r_water/text").GetComponent(typeof(tk2dTextMesh));
        _score.text = LevelController.instance.CollectedResources[3].ToString();
        _score.Commit();
        windowTableOfRecords.instance.SaveScore();
        ((Component)windowWinner.instance).transform.FindChild("window/content/Resources/stat1").active = false;
        ((Component)windowWinner.instance).transform.FindChild("window/content/Resources/stat2").active = false;
        ((Component)windowWinner.instance).transform.FindChild("window/content/Resources/total").active = false;
        // The stat lines hidden just above are filled after a one-second wait, each followed by
        // about one second of Time.deltaTime.
        windowWinner.instance.stars = stars;
        windowWinner.instance.Show();
        paused = true;
        // Both map controllers receive the level's stars and score.
        MapController.instance.UpdateInfo(LevelController.instance.LevelName, stars, score);
        CEMapController.instance.UpdateInfo(LevelController.instance.LevelName, stars, score);
        float tmr = 0;
        yield return new WaitForSeconds(1);
        _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/content/Resources/stat1").GetComponent(typeof(tk2dTextMesh));
        _score.text = LanguageManager_js.GetText("UI.totalRes") + ResCount.ToString();
        _score.Commit();
        // Displayed bonuses get the same 1.2 scaling and int truncation that AddScore applied, so
        // they match the points actually added.
        ResCountScore = (int)(ResCountScore * ((LevelController.instance.Mode != 2) ? 1.2f : 1));
        starsScore = (int)(starsScore * ((LevelController.instance.Mode != 2) ? 1.2f : 1));
        tmr = 0;
        _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/content/Resources/total/all").GetComponent(typeof(tk2dTextMesh));
        _score.text = gamescore.ToString();
        _score.Commit();
        StartCoroutine_Auto(windowWinner.instance.AnimLine(_score));

        while (tmr < 1)
        {
            tmr += Time.deltaTime;
            yield return null;
        }

        tmr = 0;
        _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/content/Resources/stat1/all").GetComponent(typeof(tk2dTextMesh));
        _score.text = ResCountScore.ToString();
        _score.Commit();
        StartCoroutine_Auto(windowWinner.instance.AnimLine(_score));

        while (tmr < 1)
        {
            tmr += Time.deltaTime;
            yield return null;
        }

        _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/content/Resources/stat2").GetComponent(typeof(tk2dTextMesh));
        _score.text = LanguageManager_js.GetText("UI.starBonus") + stars.ToString();
        _score.Commit();
        tmr = 0;
        _score = (tk2dTextMesh)((Component)windowWinner.instance).transform.FindChild("window/content/Resources/stat2/all").GetComponent(typeof(tk2dTextMesh));
        _score.text = starsScore.ToString();
        _score.Commit();
        StartCoroutine_Auto(windowWinner.instance.AnimLine(_score));

        while (tmr < 1)
        {
            tmr += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Stops ambience, plays the loser music, saves the score and marks the game paused.
    /// </summary>
    public virtual void Lose()
    {
        LevelController.instance.StopAmbient();
        bgMusic.inst.play("loser");
        windowLooser.instance.Show();
        windowTableOfRecords.instance.SaveScore();
        paused = true;
    }

    /// <summary>
    /// Zeroes score and display and clears _animScore so a fresh UpdateScore can start; the
    /// coroutine is started only while this object is active.
    /// </summary>
    public virtual void ClearScore()
    {
        score = 0;
        tk2dTextMesh tk2dTextMesh = (tk2dTextMesh)root.FindChild("resources_panel/score").GetComponent(typeof(tk2dTextMesh));
        tk2dTextMesh.text = "0";
        tk2dTextMesh.Commit();
        _animScore = false;
        if (((Component)this).active) StartCoroutine_Auto(UpdateScore());
    }

    /// <summary>
    /// Sets score directly, without AddScore's multiplier or LevelLoaded check, and animates the
    /// display toward it.
    /// </summary>
    public virtual void SetScore(int s)
    {
        score = s;
        if (((Component)this).active) StartCoroutine_Auto(UpdateScore());
    }

    public virtual int GetScore()
    {
        return score;
    }

    /// <summary>
    /// Ignored in edit mode or before LevelLoaded; outside mode 2 points are scaled by 1.2 and
    /// truncated, so 100 becomes 120 and 25 becomes 30, and the scaled amount also goes to the
    /// records table.
    /// </summary>
    public virtual void AddScore(int inc)
    {
        if (EditorController.EditMode) return;
        if (!LevelLoaded) return;
        inc = (int)(inc * ((LevelController.instance.Mode != 2) ? 1.2f : 1));
        score += inc;
        windowTableOfRecords.instance.AddScore(inc);
        if (((Component)this).active) StartCoroutine_Auto(UpdateScore());
    }

    /// <summary>
    /// Steps the shown number toward score once a frame by 2 plus a tenth of the gap: counting from
    /// 0 to 100 shows 12, 22, 31 and so on.
    /// </summary>
    public virtual IEnumerator UpdateScore()
    {
        if (_animScore) yield break;
        _animScore = true;
        tk2dTextMesh tk2dTextMesh = (tk2dTextMesh)root.FindChild("resources_panel/score").GetComponent(typeof(tk2dTextMesh));

        while (true)
        {
            int num = UnityBuiltins.parseInt(tk2dTextMesh.text);
            // Counting up clamps at score so it never overshoots; counting down clamps between
            // score and 999999.
            if (num < score) num = Mathf.Clamp(num + 2 + (score - num) / 10, 0, score);
            else if (num > score) num = Mathf.Clamp(num - 2 - (num - score) / 10, score, 999999);
            // Stops once a step no longer changes the shown number, that is when it equals score.
            if (UnityBuiltins.parseInt(tk2dTextMesh.text) != num)
            {
                tk2dTextMesh.text = num.ToString();
                tk2dTextMesh.Commit();
            }
            else
            {
                break;
            }

            yield return null;
        }

        _animScore = false;
    }

    /// <summary>
    /// Refreshes the progress fill while a renewable or resource generator is hovered, and forces a
    /// garbage collection on every 30th frame.
    /// </summary>
    public virtual void Update()
    {
        if (cursorOver)
            if ((cursorOver as Renewable) || (cursorOver is IResourceGenerator)) UpdateBaloon_progress();

        if (Time.frameCount % 30 == 0) GC.Collect();
    }

    /// <summary>
    /// Activates the level 39 treant object two seconds after starting.
    /// </summary>
    public virtual IEnumerator WakeUpTreeAnt()
    {
        yield return new WaitForSeconds(2);
        ((Component)LevelController.instance).transform.FindChild("Map/Level39/evil_treant_L39").active = true;
    }

    public virtual void ShowCE(GameObject ob)
    {
        CEController.instance.OpenFromGameplay();
    }

    /// <summary>
    /// Hovering enlarges the book sprite to 1.2 by 1.6; ShowCEOut restores 1 by 1.4.
    /// </summary>
    public virtual void ShowCEIn(GameObject ob)
    {
        ((tk2dSprite)ob.transform.FindChild("book").GetComponent(typeof(tk2dSprite))).scale = new Vector3(1.2f, 1.6f, 1);
    }

    public virtual void ShowCEOut(GameObject ob)
    {
        ((tk2dSprite)ob.transform.FindChild("book").GetComponent(typeof(tk2dSprite))).scale = new Vector3(1f, 1.4f, 1);
    }

    public virtual void ShowNotification(string s)
    {
        StartCoroutine_Auto(_ShowNotification(s));
    }

    /// <summary>
    /// Shows a translated notification, fades it in, holds and fades it out, coordinating with any
    /// running copy through notificationTmr.
    /// </summary>
    public virtual IEnumerator _ShowNotification(string s)
    {
        tk2dSlicedSprite bg = (tk2dSlicedSprite)transform.FindChild("notification").GetComponent(typeof(tk2dSlicedSprite));
        tk2dTextMesh txt = (tk2dTextMesh)bg.transform.GetChild(0).GetComponent(typeof(tk2dTextMesh));
        txt.text = LanguageManager_js.GetText(s);
        txt.Commit();

        // If a copy is fading in or holding, its timer restarts at 0 with the new text and this
        // copy ends.
        if (notificationTmr > 0)
        {
            notificationTmr = 0;
            yield break;
        }

        // If a copy is fading out, -1.1 ends its fade loop; this copy waits a frame and then takes
        // over.
        if (notificationTmr < 0)
        {
            notificationTmr = -1.1f;
            yield return null;
        }

        bg.active = true;
        notificationTmr = 0;

        // The timer rises 2 per Time2 second up to 5: alpha reaches 1 after half a second, then
        // holds for two more.
        while (notificationTmr < 5)
        {
            notificationTmr += Time2.deltaTime * 2;
            float f = Mathf.Lerp(0, 1, notificationTmr);
            var c = bg.color;
            c.a = f;
            bg.color = c;
            float f1 = Mathf.Lerp(0, 1, notificationTmr);
            var c1 = txt.color;
            c1.a = f1;
            txt.color = c1;
            yield return null;
        }

        // Just below zero marks the fade-out phase for later calls.
        notificationTmr = -0.01f;

        while (notificationTmr > -1)
        {
            notificationTmr -= Time2.deltaTime * 2;
            // Fade-out lasts about half a second as the timer falls from 0 to -1.
            float f = Mathf.Lerp(1, 0, Mathf.Abs(notificationTmr));
            var c = bg.color;
            c.a = f;
            bg.color = c;
            float f1 = Mathf.Lerp(1, 0, Mathf.Abs(notificationTmr));
            var c1 = txt.color;
            c1.a = f1;
            txt.color = c1;
            yield return null;
        }

        notificationTmr = 0;
        bg.active = false;
    }

    /// <summary>
    /// Guard so only one showpausefocusinfo evaluation runs at a time.
    /// </summary>
    private bool showingpausefocus;

    /// <summary>
    /// Latest pause and focus reports: -1 for none since the last evaluation, 0 for false, 1 for
    /// true.
    /// </summary>
    private int infopause = -1;

    private int infofocus = -1;

    /// <summary>
    /// Last focus and pause reports that were not -1.
    /// </summary>
    private int prevfocus = -1;

    private int prevpause = -1;

    /// <summary>
    /// Which branch of showpausefocusinfo ran last, from 0 to 4.
    /// </summary>
    private int prevstate = -1;

    /// <summary>
    /// Time scale saved when the focus overlay turns on and restored when it turns off.
    /// </summary>
    private float savedTimeScale = -1;

    /// <summary>
    /// Real time of the last focus-lost-while-paused report; cleared by clearstack two frames later
    /// or when the unpause branch reads it.
    /// </summary>
    private float states;

    /// <summary>
    /// Records the report and schedules an evaluation, which combines it with a focus event from
    /// the same frame.
    /// </summary>
    public virtual void OnApplicationPause(bool b)
    {
        infopause = ((!b) ? 0 : 1);
        StartCoroutine_Auto(showpausefocusinfo());
    }

    public virtual void OnApplicationFocus(bool b)
    {
        infofocus = ((!b) ? 0 : 1);
        StartCoroutine_Auto(showpausefocusinfo());
    }

    public virtual IEnumerator showpausefocusinfo()
    {
        if (showingpausefocus) yield break;
        showingpausefocus = true;
        // Waits one frame so pause and focus events arriving together are judged in one
        // evaluation.
        yield return null;
        bool pause = default(bool);

        // Default for unlisted combinations: pause when focus is lost or the pause report is
        // anything but 0, no report included.
        if (infofocus == 0 || infopause != 0)
        {
            pause = true;
        }

        // Focused and not paused resumes.
        if (infofocus == 1 && infopause == 0)
        {
            prevstate = 0;
            pause = false;
        }
        else if (infofocus == 0 && infopause == 1)
        {
            // Lost focus while paused pauses and stamps the time, which clearstack erases two
            // frames later.
            prevstate = 1;
            pause = true;
            states = Time.realtimeSinceStartup;
            StartCoroutine_Auto(clearstack());
        }
        else if (infofocus == -1 && infopause == 0)
        {
            // Only an unpause report arrived: stays paused in full screen or when a focus-lost
            // pause was stamped under 0.2 seconds ago, otherwise resumes.
            prevstate = 2;

            if (Screen.fullScreen)
                pause = true;
            else if (states > 0 && Time.realtimeSinceStartup - states < 0.2f)
                pause = true;
            else
                pause = false;

            states = 0;
        }
        else if (infofocus == 1 && infopause == -1)
        {
            // Only a focus-gained report arrived: resumes.
            prevstate = 3;
            pause = false;
        }
        else
            prevstate = 4;

        // Time scale is saved only on the off-to-on change and restored only on on-to-off, so
        // repeated evaluations never save the 0 set here.
        if (!pausePlane.active && pause != false)
        {
            savedTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        else if (pausePlane.active && !pause)
            Time.timeScale = savedTimeScale;

        pausePlane.active = pause;
        // Audio pauses and resumes together with the overlay.
        AudioListener.pause = pause;
        if (infofocus != -1) prevfocus = infofocus;
        if (infopause != -1) prevpause = infopause;
        // Reports go back to -1 so the next evaluation sees only new events.
        infopause = -1;
        infofocus = -1;
        showingpausefocus = false;
    }

    /// <summary>
    /// Erases the focus-lost stamp two frames later, so only an unpause report arriving within that
    /// window can use it.
    /// </summary>
    public virtual IEnumerator clearstack()
    {
        yield return null;
        yield return null;
        states = 0;
    }
}
