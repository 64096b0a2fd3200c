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
	static GameTest()
	{
		Player.StreamingAssetsPath = Path.Combine(RepoRoot(), "StreamingAssets");
	}

	static string RepoRoot([CallerFilePath] string file = "") => Path.GetDirectoryName(Path.GetDirectoryName(file));

	protected string DataFolder;

	// A first start: no saved files; the game asks for the player's name over the menu.
	protected void Start(bool ce = false, bool survey = false, bool cheats = false)
	{
		DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Scene.DataFolder(DataFolder);
		Scene.Build(ce, survey, cheatMode: cheats);
		Player.Run(10);
	}

	// A start with a player named: the first start, then the name typed into the new-player window.
	protected void StartAs(string name, bool ce = false, bool survey = false, bool cheats = false)
	{
		Start(ce, survey, cheats);
		Player.SetGuiText(0, name);
		Click("/UI_windows/windowNewPlayer/window/footer/button_ok");
		Player.Run(2);
	}

	protected static void Click(string path)
	{
		GameObject go = Player.Find(path);
		Assert.True(go, "nothing active at " + path);
		Player.Click(go);
	}

	protected static string Show(string path) => Player.Describe(path);
}
