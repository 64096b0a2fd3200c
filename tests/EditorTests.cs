/*
 * Tests the in-game level editor by driving its immediate-mode GUI. Player presses controls by
 * label, sets text fields and sliders by their order, and clicks or drags scene colliders; the
 * tests then read the level's controllers. EditorTest opens the editor after a named start and can
 * load a level by typing its name into the first text field. It also offers shortcuts for pages,
 * waypoints, building handles and screen offsets. Saving writes into StreamingAssets, so a test
 * can switch to a temporary copy of that folder; Dispose restores the path, deletes the copy and
 * clears the editor's static page toggles.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The in-game level editor (EditorController, OnGUI) opened over the game, as the host's `editor` command opens it.
public abstract class EditorTest : GameTest, IDisposable
{
	/// <summary>
	/// The StreamingAssets path in use before the copy, and the copy itself; copy stays null unless
	/// UseStreamingCopy ran, which tells Dispose whether there is anything to restore.
	/// </summary>
	string streaming, copy;

	// The editor: its object activated after the start (the developers did it in the scene), then a level typed and "Load" pressed.
	protected void OpenEditor(string level = "L01", bool ce = false)
	{
		StartAs("Ed", ce);
		// Turning the editor's object on opens the editor; one second of frames lets it draw its
		// window.
		EditorController.instance.gameObject.active = true;
		Player.Run(1);
		// With a null level the editor stays open with nothing loaded, for the tests of the
		// window, the zoom and the achievement editor.
		if (level == null) return;
		// Text field 0 is the level name; after Load, three seconds let the level build.
		Player.SetGuiText(0, level);
		Player.PressGui("Load");
		Player.Run(3);
	}

	// Loader.Save writes into StreamingAssets/Levels: the test works on a copy of the folder, dropped after it.
	protected string UseStreamingCopy()
	{
		// Every file is copied with its relative layout into a fresh folder, then the game is
		// pointed at it; the test gets the copy back so it can add files before opening the
		// editor.
		streaming = Player.StreamingAssetsPath;
		copy = Path.Combine(Path.GetTempPath(), "game-tests", "streaming-" + Guid.NewGuid().ToString("N"));
		foreach (string f in Directory.GetFiles(streaming, "*", SearchOption.AllDirectories))
		{
			// A file at <streaming>/Logo/x.png goes to <copy>/Logo/x.png, and its directory is
			// created first.
			string to = Path.Combine(copy, Path.GetRelativePath(streaming, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			// File.Copy refuses an existing target; the fresh GUID folder guarantees there is
			// none.
			File.Copy(f, to);
		}
		return Player.StreamingAssetsPath = copy;
	}

	// The editor's page toggles are static: the next test starts with them off, as the game does.
	public void Dispose()
	{
		EditorController.EditWayPoints = EditorController.EditBuildings = EditorController.EditDecors = false;
		// Nothing to restore when the test worked on the shared folder.
		if (copy == null) return;
		Player.StreamingAssetsPath = streaming;
		// Recursive delete, so files the test added into the copy go with it.
		Directory.Delete(copy, true);
	}

	// The six tool pages are blank image buttons (EditorController.editorToolsPanelImages is never filled).
	protected static void Page(int n) => Player.PressGui("image#" + n);
	/// <summary>
	/// Every line the GUI drew, joined with newlines, so Contains checks can look at headings and
	/// labels.
	/// </summary>
	protected static string Gui => string.Join("\n", Player.GuiLines);
	/// <summary>
	/// Returns null when no waypoint has that index, as after deleting point 0.
	/// </summary>
	protected static WayPoint Point(int index) => WayPointsController.instance.GetByIndex(index);
	/// <summary>
	/// The clickable parts: a waypoint's collider child, or a building's first collider; clicks and
	/// drags go to these, as on screen.
	/// </summary>
	protected static GameObject Handle(WayPoint wp) => wp.transform.FindChild("collider").gameObject;
	protected static GameObject Handle(Building b) => b.transform.FindChild("_colliders/c0").gameObject;
	protected static T Get<T>() where T : Building => BuildingsController.instance.Buildings.OfType<T>().First();
	protected static int Count<T>() where T : Building => BuildingsController.instance.Buildings.OfType<T>().Count();
	// Screen units from the object's handle to a world point (the main camera maps them one to one).
	protected static Vector2 To(GameObject handle, Vector3 world) => (Vector2)(world - Player.ScreenPoint(handle));
}

public class EditorTests : EditorTest
{
	[Fact]
	public void OpeningTheEditorClosesTheMenuAndShowsTheEditorWindow()
	{
		OpenEditor(null);
		// Opening alone switches on edit mode, hides the menu and draws the editor's heading, with
		// no level loaded.
		Assert.True(EditorController.EditMode);
		Assert.False(MenuController.instance.gameObject.activeSelf);
		Assert.True(iUI.instance.transform.GetChild(0).gameObject.activeSelf);
		Assert.Contains("== Редактор ==", Gui);
	}

	[Fact]
	public void LoadBuildsTheTypedLevelForEditing()
	{
		OpenEditor("L01");
		Assert.Equal("L01", LevelController.instance.LevelName);
		Assert.True(iUI.instance.LevelLoaded);
		// L01 as stored: 9 buildings and 11 waypoints, indices 0 to 10, so the first point added
		// gets index 11.
		Assert.Equal(9, BuildingsController.instance.Buildings.Length);
		Assert.Equal(11, WayPointsController.instance.WayPoints.Length);
		// In edit mode every waypoint shows its circle and has its collider enabled for dragging.
		Assert.All(WayPointsController.instance.WayPoints, wp => Assert.True(wp.transform.FindChild("circle") && Handle(wp).GetComponent<Collider>().enabled));
		Assert.True(Get<MainBuilding>().transform.FindChild("circle"));
	}

	[Fact]
	public void ResetReloadsTheLevelFromItsFile()
	{
		OpenEditor();
		Click("/LevelController/BuildingsController/well(Clone)/_colliders/c0");
		// Selecting the well by its collider opens its parameters, whose delete button is pressed;
		// two seconds let the removal finish.
		Player.PressGui("Удалить");
		Player.Run(2);
		Assert.Equal(0, Count<Well>());
		// Reset reads L01 from its file again, so the well is back and the count returns to 9.
		Player.PressGui("Reset");
		Player.Run(3);
		Assert.Equal(1, Count<Well>());
		Assert.Equal(9, BuildingsController.instance.Buildings.Length);
	}

	[Fact]
	public void ContinueLeavesTheEditorWithTheLevelLoaded()
	{
		OpenEditor();
		Player.PressGui("Continue");
		Player.Run(1);
		Assert.False(EditorController.instance.gameObject.activeSelf);
		Assert.False(EditorController.EditMode);
		Assert.True(iUI.instance.LevelLoaded);
		Assert.DoesNotContain("Редактор", Gui);
		// Outside edit mode the waypoints lose their circles and their colliders are disabled.
		Assert.All(WayPointsController.instance.WayPoints, wp => Assert.False(wp.transform.FindChild("circle") || Handle(wp).GetComponent<Collider>().enabled));
		Click("/LevelController/BuildingsController/food(Clone)/_colliders/c0");	// the level plays: a worker brings the berries
		Player.Run(10);
		Assert.True(LevelController.instance.foodResource > 0);
	}

	[Fact]
	public void ZoomSliderSetsTheCameraResolution()
	{
		OpenEditor(null);
		// Slider 0 is the zoom; its value goes directly into the tk2d camera's native height.
		Player.SetGuiSlider(0, 1200);
		Assert.Equal(1200, Camera.main.GetComponent<tk2dCamera>().nativeResolutionHeight);
	}

	[Fact]
	public void PlusAddsACinemationToTheToolbar()
	{
		OpenEditor();
		Player.PressGui("+");
		// After one frame the new cinemation's name is shown in angle brackets on the toolbar.
		Player.Step();
		Assert.Single(CinemaController.instance.cinemations);
		Assert.Contains("<" + CinemaController.instance.cinemations[0].name + ">", Gui);
	}

	[Fact]
	public void TasksWindowAddsEditsAndRemovesTasks()
	{
		OpenEditor();
		Player.PressGui("Tasks");
		Click("/LevelController/BuildingsController/well(Clone)/_colliders/c0");
		Player.PressGui("+ Well");
		Player.PressGui("+ ITEM");
		// By that order fields 2–4 belong to the first task, 5–7 to the second and 8–10 to the
		// third, so field 9 is the third task's condition.
		Player.SetGuiText(9, "LEVEL:1");	// text#0 name, #1 background, then building/condition/text per task
		Player.PressGui("-");
		// Every task is read back in order as building/condition.
		var tasks = Enumerable.Range(0, Tasks.instance.GetTasksCount()).Select(i => Tasks.instance.GetTask(i)).Select(t => t.building + "/" + t.condition);
		Assert.Equal(new[] { "NeutralMagicGates/LEVEL:1", "Well/LEVEL:1", "PICKUP/" }, tasks);
	}

	[Fact]
	public void AchievementEditorEditsTheActivePlayersRecord()
	{
		OpenEditor(null);
		Player.PressGui("Achievements");
		Player.PressGui("Winner");
		Player.SetGuiText(2, "1000");	// text#0 level name, #1 background; then the woodcutter's tree count
		var scores = (AchievementScores)Achievements.instance.Scores[Players.instance.ActiveUser.name];
		Assert.Equal(1, scores.Winner);
		// The 1000 typed into field 2 is stored as resources[0] and brings Woodcutter to level 2.
		Assert.Equal(1000, scores.resources[0]);
		Assert.Equal(2, scores.Woodcutter);
		Assert.Contains("== Редактор ачивок ==", Gui);
	}

	[Fact]
	public void BackgroundButtonsAndFieldSetTheLevelBackground()
	{
		OpenEditor();
		// A named background button sets the background at once; field 1 with the set button
		// accepts any name.
		Player.PressGui("EL_2.3");
		Assert.Equal("EL_2.3", LevelController.instance.BackgroundImage);
		Player.SetGuiText(1, "tavern");
		Player.PressGui("set");
		Assert.Equal("tavern", LevelController.instance.BackgroundImage);
	}

	[Fact]
	public void WaterSlidersShowForABackgroundWithWater()
	{
		// The test works on a copy because it adds files: the logo image is placed as EL_1.1.png
		// and as EL_1.1_water.png, a background with its water image beside it.
		string dir = UseStreamingCopy();
		string logo = Directory.GetFiles(Path.Combine(dir, "Logo"), "*.png").First();
		Directory.CreateDirectory(Path.Combine(dir, "Backgrounds"));
		File.Copy(logo, Path.Combine(dir, "Backgrounds", "EL_1.1.png"));
		File.Copy(logo, Path.Combine(dir, "Backgrounds", "EL_1.1_water.png"));
		OpenEditor();
		Player.PressGui("EL_1.1");
		// One frame for the chosen background to load before IsWater is read.
		Player.Step();
		Assert.True(LevelController.instance.IsWater);
		Player.SetGuiSlider(1, 0.5f);	// slider#0 is the zoom; then caustic speed
		Assert.Equal(0.5f, LevelController.instance.water_caustic_speed);
	}

	[Fact]
	public void ResourcesPageSetsInitialAndMaxResources()
	{
		OpenEditor();
		// Page 1 holds the resource fields and the Collector's Edition buttons.
		Page(1);
		Player.SetGuiText(1, "25");	// tree
		Player.SetGuiText(2, "40");	// tree max
		// This button applies the values as current too, so treeResource and the resource panel's
		// number change along with the initial and max values.
		Player.PressGui("Установить как текущие");
		Assert.Equal(25, LevelController.instance.initTreeResource);
		Assert.Equal(40, LevelController.instance.treeResourceMax);
		Assert.Equal(25, LevelController.instance.treeResource);
		Assert.Contains("num \"25\"", Show("/UI/root/resources_panel/back/tree"));
	}

	[Fact]
	public void CEPageAddsAMorphObjectAndMarksMorphProgress()
	{
		OpenEditor();
		Page(1);
		Player.PressGui("[CE] добавить морф. объект");
		// The number buttons count from 1, so button 3 marks MorphObjects[2].
		Player.PressGui("3");
		Assert.Equal(1, Count<CEMorph>());
		Assert.True(CEController.instance.MorphObjects[2]);
	}

	[Fact]
	public void AddingWaypointsByButtonAndByFKey()
	{
		OpenEditor();
		Page(2);
		// Points can be edited only after this page's toggle is on; the toggle is one of the
		// static flags Dispose clears.
		Player.PressGui("редактировать точки");
		Player.PressGui("добавить");
		WayPoint added = WayPointsController.instance.WayPoints.Last();
		Assert.Equal(11, added.Index);
		Assert.True(added.transform.FindChild("circle"));
		// F adds a point at the mouse; the camera maps screen to world one to one, so it lands at
		// (400,500) with index 12.
		Player.MousePosition = new Vector3(400, 500, 0);
		Player.PressKey(KeyCode.F);
		WayPoint atCursor = WayPointsController.instance.WayPoints.Last();
		Assert.Equal(12, atCursor.Index);
		Assert.Equal(new Vector2(400, 500), (Vector2)atCursor.transform.position);
	}

	[Fact]
	public void DraggingAWaypointMovesItWithItsBuilding()
	{
		OpenEditor();
		Page(2);
		Player.PressGui("редактировать точки");
		WayPoint wp = Get<Well>().ConnectedPoint;
		Vector3 well = Get<Well>().transform.position;
		// Dragging the well's point by (60,-40) moves it from local (150,150) to (210,110) and
		// carries the attached well the same distance, while the handle snaps back to the point's
		// centre.
		Player.Drag(Handle(wp), 60, -40);
		Assert.Equal(new Vector3(150 + 60, 150 - 40, 0), wp.transform.localPosition);
		Assert.Equal(well + new Vector3(60, -40, 0), Get<Well>().transform.position);
		Assert.Equal(Vector3.zero, Handle(wp).transform.localPosition);
		Assert.True(wp.transform.FindChild("circle").gameObject.activeSelf);	// its mark stays, dropped
	}

	[Fact]
	public void HoldingADraggedWaypointOnAnotherForASecondConnectsAndDisconnectsThem()
	{
		OpenEditor();
		Page(2);
		Player.PressGui("редактировать точки");
		WayPoint a = Point(4), b = Point(5);	// (-250,150) and (-50,150), both joined to point 1 only
		Player.Drag(Handle(a), 200, 0, 1.1f);	// dropped on b after a second held there
		// A join is stored in both directions.
		Assert.True(WayPointsController.instance.Connected(a, b) && WayPointsController.instance.Connected(b, a));
		Player.Drag(Handle(a), 1, 0, 1.1f);	// another second on b
		// Holding again on a joined point removes the join on both sides.
		Assert.False(WayPointsController.instance.Connected(a, b) || WayPointsController.instance.Connected(b, a));
	}

	[Fact]
	public void ExitToggleMarksTheLevelExit()
	{
		OpenEditor();
		// The first press of the exit toggle makes the selected point the exit; the second clears
		// WayOut, which then reads as false.
		Player.Click(Handle(Point(3)));
		Player.PressGui("Точка выхода");
		Assert.Equal(Point(3), LevelController.instance.WayOut);
		Player.PressGui("Точка выхода");
		Assert.False(LevelController.instance.WayOut);
	}

	[Fact]
	public void DeletingAWaypointFromItsParameters()
	{
		OpenEditor();
		// Point 0 is L01's exit, as WayOut being cleared after the delete shows.
		WayPoint exit = Point(0);
		Player.Click(Handle(exit));
		Assert.Contains("== Параметры (Узловая точка) ==", Gui);
		Player.PressGui("Удалить");
		Player.Step();
		Assert.False(exit);
		Assert.Null(Point(0));
		// No neighbour keeps a link to the destroyed point.
		Assert.DoesNotContain(Point(1).ConnectedWayPoints, w => !w);
		Assert.False(LevelController.instance.WayOut);
	}

	[Fact]
	public void PaletteButtonPlacesABuilding()
	{
		OpenEditor();
		Page(3);
		Player.PressGui("редактировать постройки");
		// The palette button creates the building at the controller's origin with its edit circle,
		// making 9 + 1 = 10 buildings.
		Player.PressGui("sawmill");
		Sawmill sawmill = Get<Sawmill>();
		Assert.Equal(10, BuildingsController.instance.Buildings.Length);
		Assert.Equal(Vector3.zero, sawmill.transform.localPosition);
		Assert.True(sawmill.transform.FindChild("circle"));
	}

	[Fact]
	public void DraggingABuildingOntoAWaypointAttachesIt()
	{
		OpenEditor();
		Page(2);
		Player.PressGui("редактировать точки");
		Player.PressGui("добавить");
		WayPoint wp = WayPointsController.instance.WayPoints.Last();
		Page(3);
		Player.PressGui("редактировать постройки");
		Player.PressGui("farm");
		Farm farm = Get<Farm>();
		// To gives the screen drag from the farm's handle to a spot (200,100) from the new point,
		// too far away to attach.
		Vector2 move = To(Handle(farm), wp.transform.position + new Vector3(200, 100, 0));
		Player.Drag(Handle(farm), move.x, move.y);	// first somewhere free: it follows the mouse
		Assert.False(farm.ConnectedPoint);
		move = To(Handle(farm), wp.transform.position + new Vector3(20, 10, 0));
		Player.Drag(Handle(farm), move.x, move.y);	// then within 50 of the point: attached to it
		Assert.Equal(wp, farm.ConnectedPoint);
		// Once attached, the building sits so that its Anchor falls on the point: position = point
		// − Anchor.
		Assert.Equal((Vector2)(wp.transform.position - farm.Anchor), (Vector2)farm.transform.position);
	}

	[Fact]
	public void SelectingABuildingOpensItsParametersToEditAndDelete()
	{
		OpenEditor();
		Well well = Get<Well>();
		Player.Click(Handle(well));
		Assert.Contains("== Параметры (Колодец) ==", Gui);
		Player.SetGuiSlider(1, 2);	// slider#0 is the zoom
		// Slider 1 is the building's level, set to 2; the mirror button sets Inverted.
		Player.PressGui("Отразить");
		Assert.Equal(2, well.Level);
		Assert.True(well.Inverted);
		Player.PressGui("Удалить");
		Player.Run(2);
		Assert.Equal(0, Count<Well>());
	}

	[Fact]
	public void DecorButtonsPlaceADecorFromThePack()
	{
		OpenEditor();
		Page(4);
		Player.PressGui("редактировать декор");
		Player.PressGui("2");	// EL1 pack 2: the mine
		Player.PressGui("mine2");
		Decor decor = DecorsController.instance.Decors.Single();
		// The decor keeps its name and its pack as CollectionName, and it is parented to
		// DecorsController.
		Assert.Equal("mine2", decor.Name);
		Assert.Equal("1", decor.CollectionName);
		Assert.Equal(DecorsController.instance.transform, decor.transform.parent);
	}

	[Fact]
	public void DraggingADecorMovesIt()
	{
		OpenEditor();
		Page(4);
		Player.PressGui("редактировать декор");
		Player.PressGui("farm_1");
		Decor decor = DecorsController.instance.Decors.Single();
		Vector3 from = decor.transform.position;
		// A decor is dragged by its own object and moves by exactly the mouse offset.
		Player.Drag(decor.gameObject, 120, -30);
		Assert.Equal(from + new Vector3(120, -30, 0), decor.transform.position);
	}

	[Fact]
	public void SelectingADecorOpensItsParametersToEditAndDelete()
	{
		OpenEditor();
		Page(4);
		Player.PressGui("редактировать декор");
		Player.PressGui("farm_1");
		Decor decor = DecorsController.instance.Decors.Single();
		Player.Click(decor.gameObject);
		Assert.Contains("== Параметры (Декор) ==", Gui);
		Player.SetGuiSlider(1, 5);	// slider#0 is the zoom; then layer, scale, scale x, scale y, light, R, G, B, A
		Player.SetGuiSlider(2, 1.5f);
		// Slider 6 is R by that order, so 100 gives Color32(100,255,255,255) with the other
		// channels left full.
		Player.SetGuiSlider(6, 100);
		Assert.Equal(5, decor.Order);
		// Layer 5 is kept both as Order and as a z of −5.
		Assert.Equal(-5, decor.transform.localPosition.z);
		Assert.Equal(1.5f, decor.spr.scale.x);
		Assert.Equal((Color)new Color32(100, 255, 255, 255), decor.spr.color);
		Player.PressGui("Удалить");
		Player.Step();
		Assert.Empty(DecorsController.instance.Decors);
		Assert.DoesNotContain("== Параметры (Декор) ==", Gui);
	}

	[Fact]
	public void ClickingTheBackgroundClosesTheParameters()
	{
		// Gives L01 a background image in the copy, so there is a background object to click.
		string dir = UseStreamingCopy();
		Directory.CreateDirectory(Path.Combine(dir, "Backgrounds"));
		File.Copy(Directory.GetFiles(Path.Combine(dir, "Logo"), "*.png").First(), Path.Combine(dir, "Backgrounds", "L01.png"));
		OpenEditor();
		Player.Click(Handle(Get<Well>()));
		Assert.Contains("== Параметры (Колодец) ==", Gui);
		Click("/LevelController/Map/Background");
		// Clicking the background clears the selection and closes the parameters.
		Assert.Null(EditorController.instance.selectedObject);
		Assert.DoesNotContain("== Параметры", Gui);
	}

	[Fact]
	public void TimersPageSetsLimitsStarsAndBonuses()
	{
		OpenEditor();
		Page(5);
		Player.SetGuiText(1, "200");	// limit
		Player.SetGuiText(2, "150");	// pro limit
		Player.SetGuiText(6, "60");	// 3 stars
		Player.PressGui("image#7");	// the second bonus button: freeze, after L01's speed bonus
		// Slider 2 ends up as the new bonus's Pos.
		Player.SetGuiSlider(2, 70);
		Assert.Equal(200, LevelController.instance.LevelTimeLimitNorm);
		Assert.Equal(150, LevelController.instance.LevelTimeLimitPro);
		Assert.Equal(60, LevelController.instance.Stars3);
		var bonus = BonusController.instance.Bonuses.Last();
		Assert.Equal((BonusController.BonusType.freeze, 70), (bonus.Type, bonus.Pos));
		// The x removes L01's speed bonus, leaving the added freeze bonus as the only one.
		Player.PressGui("x");
		Assert.Same(bonus, BonusController.instance.Bonuses.Single());
	}

	[Fact]
	public void FastGameplayToggleRunsTheGameThreeTimesFaster()
	{
		OpenEditor();
		Page(5);
		Player.PressGui("Ускорить геймплей");
		// The toggle sets timeScale to 3 and, pressed again, back to 1.
		Assert.Equal(3f, Time.timeScale);
		Player.PressGui("Ускорить геймплей");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void DeleteKeyRemovesTheDraggedObject()
	{
		OpenEditor();
		Page(3);
		Player.PressGui("редактировать постройки");
		Building tree = Get<RTree>();
		// The tree is dragged with the Delete key and removed; two seconds let the removal finish.
		Player.Drag(Handle(tree), 100, 0, 0.2f, KeyCode.Delete);
		Player.Run(2);
		Assert.Equal(0, Count<RTree>());
		Page(2);
		Player.PressGui("редактировать точки");
		WayPoint wp = Point(7);
		Player.Drag(Handle(wp), 10, 0, 0.2f, KeyCode.Delete);
		Player.Step();
		Assert.False(wp);
		// Deleting point 7 this way leaves 11 − 1 = 10 waypoints.
		Assert.Equal(10, WayPointsController.instance.WayPoints.Length);
	}
}
