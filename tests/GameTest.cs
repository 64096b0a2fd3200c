using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game runs in one process with static state (the engine's scene, the game's singletons): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does (the same scene, Scene.Build), with a fresh folder for the saved files.
public abstract class GameTest
{
	/// <summary>
	/// This is set once for every test; UseStreamingCopy swaps the path and puts it back
	/// afterwards.
	/// </summary>
	static GameTest()
	{
		Player.StreamingAssetsPath = Path.Combine(RepoRoot(), "StreamingAssets");
	}

	/// <summary>
	/// CallerFilePath is this file's compile-time path, and two folders up from tests/GameTest.cs
	/// is the repository root.
	/// </summary>
	static string RepoRoot([CallerFilePath] string file = "") => Path.GetDirectoryName(Path.GetDirectoryName(file));

	protected string DataFolder;

	// A first start: no saved files; the game asks for the player's name over the menu.
	protected void Start(bool ce = false, bool survey = false, bool cheats = false)
	{
		// A new folder for every start, so no saved files from other tests are found.
		DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Scene.DataFolder(DataFolder);
		Scene.Build(ce, survey, cheatMode: cheats);
		Player.Run(10);
	}

	// A start with a player named: the first start, then the name typed into the new-player window.
	protected void StartAs(string name, bool ce = false, bool survey = false, bool cheats = false)
	{
		Start(ce, survey, cheats);
		// Text field 0 is the new-player window's name field.
		Player.SetGuiText(0, name);
		Click("/UI_windows/windowNewPlayer/window/footer/button_ok");
		Player.Run(2);
	}

	protected static void Click(string path)
	{
		GameObject go = Player.Find(path);
		// Unity's bool conversion makes this fail for a missing or destroyed object.
		Assert.True(go, "nothing active at " + path);
		Player.Click(go);
	}

	protected static string Show(string path) => Player.Describe(path);

	// runs frames until the condition holds, at most the given seconds
	protected static void RunUntil(Func<bool> done, float seconds = 30)
	{
		// Each Step advances time by FrameStep, and done is checked once more after the loop, so
		// it can run one extra time; Enter's check clicks Skip when it runs.
		for (float t = 0; t < seconds && !done(); t += Player.FrameStep) Player.Step();
		Assert.True(done(), "not within " + seconds + " s");
	}

	// a mouse click on the building's collider, as on the screen
	protected static void ClickOn(Building b) => Player.Click(b.transform.FindChild("_colliders/c0").gameObject);

	protected const string DialogueSkip = "/Dialogues/up/Dialogue/window/btnSkip";

	// Menu Play (or the bonus campaign's, the main one finished) → the game-mode choice (the first time) → the map.
	protected static void ToMap(string mode = "mode2", bool bonus = false)
	{
		// This sets the flag directly instead of playing the main campaign to its end.
		if (bonus) MapController.instance.unlockBonusContent = true;	// arrange: the main campaign finished
		Click("/MenuController/back/buttons/" + (bonus ? "btn_PlayCE" : "btn_Play"));
		Player.Run(2);
		Click("/UI_windows/windowMode/window/content/" + mode);
		Player.Run(3);
	}

	// A named player's first start, then the map.
	protected void OpenMap(string mode = "mode2", bool ce = false, bool survey = false, bool cheats = false, bool bonus = false)
	{
		StartAs("Alice", ce, survey, cheats);
		ToMap(mode, bonus);
	}

	// A level on the map chosen (the first click selects it, the second starts it), its picture book skipped: it loads.
	protected static void ChooseLevel(string level, string map = "/MapController")
	{
		string button = map + "/Screen/back/Buttons/" + level;
		Click(button);
		Player.Run(1);
		// The second click only happens if the button is still there after the first.
		if (Player.Find(button)) { Click(button); Player.Run(1); }
		Player.Run(2);
		if (Player.Find("/Cinematic/back")) { Click("/Cinematic/back/btnSkip"); Player.Run(2); }
	}

	// Into the loaded level: the start cinemation's talk skipped, the briefing's Ok; the first tip closed with its X unless kept.
	protected static void Enter(bool keepHint = false)
	{
		RunUntil(() =>
		{
			// Any dialogue is skipped on every frame until the briefing opens.
			if (Dialogue.instance.IsShown()) Click(DialogueSkip);
			return windowBriffing.instance.windowState == WindowState.opened;
		});
		Click("/UI_windows/windowBriffing/window/footer/button");
		Player.Run(2);
		if (!keepHint && windowTutorial.instance.windowState == WindowState.opened)
		{
			Click("/UI_windows/windowTutorial/window/header/button_x");
			Player.Run(1);
		}
	}

	protected static void PlayLevel(string level, string map = "/MapController")
	{
		ChooseLevel(level, map);
		Enter();
	}

	// Up to a level's loading, the player's way: the map in that mode, the level (arranged: open on the map, the tips on
	// or off) chosen.
	protected void OpenLevel(string level, int mode = 2, bool ce = false, bool tips = true)
	{
		OpenMap("mode" + mode, ce);
		for (int i = 0; i < MapController.instance.LocationCount; i++)
			if (MapController.instance.Locations[i].name == level) MapController.instance.Locations[i].locked = false;
		// Tips are set before the level is chosen, so the level starts with that choice.
		Tutorial.instance.show = tips;
		ChooseLevel(level);
	}

	protected void EnterLevel(string level, int mode = 2, bool ce = false, bool tips = true, bool keepHint = false)
	{
		OpenLevel(level, mode, ce, tips);
		Enter(keepHint);
	}
}
