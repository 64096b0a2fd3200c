/*
 * Drives the game through its level map the way a player would. Each test opens the map, clicks or
 * presses keys, lets the scene run for some seconds with Player.Run, then asserts on window
 * states, LevelController fields and which scene objects exist. MapTest adds Win, which sets a
 * finishing time for a star count and calls GameController.Win directly instead of playing the
 * level. Many tests follow one order: OpenMap, PlayLevel, a win or a menu action, then a wait,
 * since windows open and close over time. Two tests rebuild the scene on the same DataFolder to
 * check that progress written to disk comes back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Starting and playing levels from the maps, as a player does.
public abstract class MapTest : GameTest
{
	/// <summary>
	/// Path prefix of the level buttons on the map; a level's button is Map plus its name, so Map +
	/// "L02/lock" is the lock drawn on L02.
	/// </summary>
	protected const string Map = "/MapController/Screen/back/Buttons/";

	// The level is won (the tasks done) with the time that gives these stars; the winner window opens.
	protected static void Win(int stars)
	{
		var lc = LevelController.instance;
		// left is the percent of the time limit still unused at the end. Three and two stars sit 5
		// points above the Stars3 or Stars2 threshold, while one star uses half of Stars2, under
		// the two-star threshold. For example, with Stars3 at 40, left is 45.
		float left = stars == 3 ? lc.Stars3 + 5 : stars == 2 ? lc.Stars2 + 5 : lc.Stars2 / 2f;
		// Elapsed time is the rest of the limit: with a limit of 300 and left at 45, LevelTime =
		// 300 * 55 / 100 = 165. The sum is done in float because left is a float.
		lc.LevelTime = lc.LevelTimeLimit * (100 - left) / 100;
		GameController.instance.Win();
		// Four seconds let the winner window finish opening; the assert needs the opened state,
		// not opening.
		Player.Run(4);
		Assert.Equal(WindowState.opened, windowWinner.instance.windowState);
	}
}

// The level map: open it from the menu, start a level (picture book, loading, briefing), finish or lose it, the in-game menu.
public class MapTests : MapTest
{
	/// <summary>
	/// A star counts as shown when its "on" child exists under the level's button; n runs from 1 to
	/// 3.
	/// </summary>
	static bool StarShown(string level, int n) => Player.Find(Map + level + "/stars/s" + n + "/on");

	[Fact]
	public void PlayOpensTheMapAndL01StartsWithPictureBookLoadingAndBriefing()
	{
		OpenMap();
		// OpenMap leaves the mode window closed with mode 2 chosen, and the first level has no
		// lock.
		Assert.Equal(WindowState.closed, windowMode.instance.windowState);
		Assert.Equal(2, LevelController.instance.Mode);
		Assert.False(Player.Find(Map + "L01/lock"));

		// Clicking an unlocked level starts it: two picture-book pages, each moved on by btnNext,
		// then the loading screen, then the briefing.
		Click(Map + "L01");
		Player.Run(3);
		Assert.Contains("Long ago a dark spell", Show("/Cinematic/back"));
		Click("/Cinematic/back/btnNext");
		Player.Run(2);
		Assert.Contains("Only the elves", Show("/Cinematic/back"));
		Click("/Cinematic/back/btnNext");
		Player.Run(2);
		Assert.True(Player.Find("/Loading/back"));
		Player.Run(6);
		Assert.Equal("L01", LevelController.instance.LevelName);
		Assert.Equal(WindowState.opened, windowBriffing.instance.windowState);
		// The level clock stays at zero while the briefing is open; only the briefing's footer
		// button starts it, as the last assert shows.
		Assert.Equal(0, LevelController.instance.LevelTime);

		Click("/UI_windows/windowBriffing/window/footer/button");
		Player.Run(3);
		Assert.True(LevelController.instance.LevelTime > 0);
	}

	[Fact]
	public void PlayAgainGoesStraightToTheMap()
	{
		OpenMap();
		Click("/MapController/Screen/buttons/btnMenu");
		Player.Run(2);
		// Going back to the menu removes the map screen from the scene.
		Assert.False(Player.Find("/MapController/Screen"));
		// A mode was already chosen, so Play skips the mode window and opens the map again.
		Click("/MenuController/back/buttons/btn_Play");
		Player.Run(2);
		Assert.Equal(WindowState.closed, windowMode.instance.windowState);
		Assert.True(Player.Find(Map + "L01"));
	}

	[Fact]
	public void ALockedLevelRefusesToStart()
	{
		OpenMap();
		Assert.True(Player.Find(Map + "L02/lock"));
		// Clicked twice, so that neither a first nor a repeated click starts the locked level; the
		// selection stays on L01 and no picture book or loading screen appears.
		Player.Click(Player.Find(Map + "L02"));
		Player.Click(Player.Find(Map + "L02"));
		Player.Run(3);
		Assert.Equal("L01", MapController.instance.selectedLevel);
		Assert.True(Player.Find("/MapController/Screen"));
		Assert.False(Player.Find("/Loading/back"));
		Assert.False(Player.Find("/Cinematic/back"));
	}

	[Fact]
	public void WinningL01GivesItsStarsUnlocksL02AndIsSaved()
	{
		OpenMap();
		PlayLevel("L01");
		Win(3);
		// OK on the winner window returns to the map, where the stars, the unlock and the next
		// selection are checked.
		Click("/UI_windows/windowWinner/window/footer/button_ok");
		Player.Run(3);
		Assert.True(StarShown("L01", 1) && StarShown("L01", 2) && StarShown("L01", 3));
		Assert.False(Player.Find(Map + "L02/lock"));
		Assert.Equal("L02", MapController.instance.selectedLevel);

		// the next level is the one the map's Play starts (no picture book before L02)
		Click("/MapController/Screen/buttons/btnPlay");
		Player.Run(2);
		Assert.False(Player.Find("/Cinematic/back"));
		Player.Run(6);
		Assert.Equal("L02", LevelController.instance.LevelName);
		Assert.Equal(WindowState.opened, windowBriffing.instance.windowState);

		// the progress was saved with the map: a new start of the game has it
		Scene.DataFolder(DataFolder);
		Scene.Build();
		Player.Run(10);
		// Locations is indexed from zero: [0] is L01 and [1] is L02.
		Assert.Equal(3, MapController.instance.Locations[0].stars);
		Assert.False(MapController.instance.Locations[1].locked);
		// Each entry in the records list is a name, a colon and a score; the player's entry must
		// carry L01's saved score.
		Assert.Contains("Alice:" + MapController.instance.Locations[0].score, windowTableOfRecords.instance.records);
	}

	[Fact]
	public void AWorseWinKeepsTheBestStarsAndTopScore()
	{
		OpenMap();
		PlayLevel("L01");
		Win(3);
		// The score of the three-star win is read before the worse replay, because the hover panel
		// must still show it afterwards.
		int best = MapController.instance.Locations[0].score;
		// Replay reloads L01 up to its briefing; eight seconds cover the loading.
		Click("/UI_windows/windowWinner/window/footer/button_replay");
		Player.Run(8);
		Click("/UI_windows/windowBriffing/window/footer/button");
		Player.Run(2);
		Win(1);
		Click("/UI_windows/windowWinner/window/footer/button_ok");
		Player.Run(3);
		// The third star stays lit after the one-star win, so the best stars are kept.
		Assert.True(StarShown("L01", 3));
		GameObject l01 = Player.Find(Map + "L01");
		((clickable)l01.GetComponent(typeof(clickable))).OnIn(l01);	// the mouse over it
		// The panel shows the kept best score, not the score of the one-star win.
		Assert.Contains("Best score: " + best, Show("/MapController/Screen/back/locationInfo_panel"));
	}

	[Fact]
	public void ARelaxedWinUnlocksTheNextLevelWithoutStars()
	{
		// In mode 1 a win gives no stars, and the map draws no stars for L01, yet the next level
		// still unlocks.
		OpenMap("mode1");
		PlayLevel("L01");
		Win(1);
		Click("/UI_windows/windowWinner/window/footer/button_ok");
		Player.Run(3);
		Assert.Equal(0, MapController.instance.Locations[0].stars);
		Assert.False(Player.Find(Map + "L01/stars"));
		Assert.False(Player.Find(Map + "L02/lock"));
	}

	[Theory]
	[InlineData("button_resume")]
	[InlineData("button_map")]
	[InlineData("button_exit")]
	[InlineData("button_replay")]
	[InlineData("button_gamemode")]
	[InlineData("button_records")]
	[InlineData("button_options")]
	public void TheInGameMenu(string button)
	{
		OpenMap();
		PlayLevel("L01");
		Click("/UI/root/resources_panel/btnPause");
		Player.Run(2);
		Assert.Equal(WindowState.opened, windowInGameMenu.instance.windowState);
		// The clock is read once the menu has opened; two more seconds must leave it unchanged.
		float held = LevelController.instance.LevelTime;
		Player.Run(2);
		Assert.Equal(held, LevelController.instance.LevelTime);	// the open menu holds the clock

		// Each case waits eight seconds, long enough for a level to unload or reload, before its
		// own checks.
		Click("/UI_windows/windowInGameMenu/window/content/" + button);
		Player.Run(8);
		switch (button)
		{
			case "button_resume":
				Assert.Equal(WindowState.closed, windowInGameMenu.instance.windowState);
				float t = LevelController.instance.LevelTime;
				Player.Run(2);
				Assert.True(LevelController.instance.LevelTime > t);
				break;
			case "button_map":
				Assert.True(Player.Find("/MapController/Screen"));
				// Leaving for the map or the menu also unloads the level, as LevelLoaded shows.
				Assert.False(iUI.instance.LevelLoaded);
				break;
			case "button_exit":
				Assert.True(MenuController.instance.MenuOpen && Player.Find("/MenuController/back/buttons/btn_Play"));
				Assert.False(iUI.instance.LevelLoaded);
				break;
			case "button_replay":
				Assert.Equal(WindowState.opened, windowBriffing.instance.windowState);
				// Replay starts the clock again from zero, with the briefing open.
				Assert.Equal(0, LevelController.instance.LevelTime);
				break;
			case "button_gamemode":
				Assert.Equal(WindowState.opened, windowMode.instance.windowState);
				// Picking another mode from the in-game menu sets it without opening the map
				// screen.
				Click("/UI_windows/windowMode/window/content/mode3");
				Player.Run(2);
				Assert.Equal(3, LevelController.instance.Mode);
				Assert.False(Player.Find("/MapController/Screen"));
				break;
			case "button_records":
				Assert.Equal(WindowState.opened, windowTableOfRecords.instance.windowState);
				break;
			case "button_options":
				Assert.Equal(WindowState.opened, windowOptions.instance.windowState);
				break;
		}
	}

	// Resume pressed while the menu still opens: the menu closes all the same
	[Fact]
	public void TheInGameMenuClosesWhenResumedWhileItOpens()
	{
		OpenMap();
		PlayLevel("L01");
		Click("/UI/root/resources_panel/btnPause");
		// A tenth of a second is short enough that the menu is still opening when resume is
		// clicked.
		Player.Run(0.1f);
		Assert.Equal(WindowState.opening, windowInGameMenu.instance.windowState);
		Click("/UI_windows/windowInGameMenu/window/content/button_resume");
		Player.Run(3);
		Assert.Equal(WindowState.closed, windowInGameMenu.instance.windowState);
	}

	[Fact]
	public void TheHelpButtonOfTheResourcesPanelOpensTheHelpInALevel()
	{
		OpenMap();
		PlayLevel("L01");
		Click("/UI/root/resources_panel/btnHelp");
		Player.Run(1);
		Assert.Equal(WindowState.opened, windowHelp.instance.windowState);
		// The help opens on the first of its four pages.
		Assert.Equal("1/4", ((tk2dTextMesh)Player.Find("/UI_windows/windowHelp/window/footer/count/text").GetComponent(typeof(tk2dTextMesh))).text);
	}

	[Fact]
	public void TheSurveyBuildEndsAfterTheEighthLevel()
	{
		OpenMap(survey: true);
		MapController.instance.Locations[7].locked = false;	// the demo played up to its 8th level
		PlayLevel("L08");
		Win(3);
		Click("/UI_windows/windowWinner/window/footer/button_ok");
		Player.Run(3);
		// Winning the eighth level in the survey build ends on the survey screen instead of the
		// map.
		Assert.True(Player.Find("/Survey/back"));
		Assert.False(Player.Find("/LevelController"));	// the level closed, as on every way back to the map
		Click("/Survey/back");
		Player.Run(3);
		Assert.False(Player.Find("/Survey/back"));
		// Clicking the survey screen closes it onto the main menu.
		Assert.True(Player.Find("/MenuController/back/buttons/btn_Play"));

		Click("/MenuController/back/buttons/btn_Play");
		Player.Run(3);
		// Back on the map, the ninth level stays locked in the survey build, both on screen and in
		// Locations[8].
		Assert.True(Player.Find(Map + "L09/lock"));
		Assert.True(MapController.instance.Locations[8].locked);
	}

	[Fact]
	public void TheFullGameOpensTheNinthLevelOfADemoSave()
	{
		OpenMap(survey: true);
		MapController.instance.Locations[7].stars = 2;	// the demo finished
		Click("/MapController/Screen/buttons/btnMenu");
		Player.Run(2);
		Click("/MenuController/back/buttons/btn_Play");	// the map saves the progress
		Player.Run(2);
		// Still in the survey build, the ninth level is locked even with the eighth finished.
		Assert.True(Player.Find(Map + "L09/lock"));

		Scene.DataFolder(DataFolder);
		// This new start on the same saved files is the full game, and it unlocks L09 from the
		// saved demo progress.
		Scene.Build();
		Player.Run(10);
		Click("/MenuController/back/buttons/btn_Play");	// the saved game keeps the mode chosen: straight to the map
		Player.Run(3);
		Assert.True(Player.Find(Map + "L09"));
		Assert.False(Player.Find(Map + "L09/lock"));
	}

	// the developers' keys, with the scene's GameController.CheatMode on
	[Theory]
	[InlineData(KeyCode.F11, 1)]
	[InlineData(KeyCode.F12, 2)]
	[InlineData(KeyCode.F13, 3)]
	public void CheatKeysWinTheLevelWithTheirStars(KeyCode key, int stars)
	{
		OpenMap(cheats: true);
		PlayLevel("L01");
		// Before F4 turns cheat mode on, the key does nothing: the winner window stays closed.
		Player.PressKey(key);
		Player.Run(2);
		Assert.Equal(WindowState.closed, windowWinner.instance.windowState);
		Player.PressKey(KeyCode.F4);
		Player.PressKey(key);
		Player.Run(3);
		Assert.Equal(WindowState.opened, windowWinner.instance.windowState);
		// Of the winner window's star images 01 to 03, exactly the first ones up to the star count
		// exist; for F12 (2 stars), 01 and 02 exist but 03 does not.
		for (int i = 1; i <= 3; i++) Assert.Equal(i <= stars, (bool)Player.Find("/UI_windows/windowWinner/window/content/Stars/0" + i));
		// The cheat win is also stored for L01 with the same stars.
		Assert.Equal(stars, MapController.instance.Locations[0].stars);
	}

	[Fact]
	public void CheatKeysGiveResourcesAndFastGameplay()
	{
		OpenMap(cheats: true);
		PlayLevel("L01");
		var lc = LevelController.instance;
		// Counts are taken before the cheats and the asserts compare against them, so the level's
		// starting amounts don't matter.
		int tree = lc.treeResource, food = lc.foodResource, crystall = lc.crystallResource, water = lc.waterResource;
		Player.PressKey(KeyCode.F4);
		Assert.True(Player.Find("/UI/root/buttons/cheatmode"));
		// Seven presses in cheat mode; the next assert fixes their net effect on the four
		// resources, with crystal unchanged.
		foreach (KeyCode k in new[] { KeyCode.F1, KeyCode.F1, KeyCode.F2, KeyCode.F3, KeyCode.F5, KeyCode.F6, KeyCode.F8 }) Player.PressKey(k);
		Assert.Equal((tree + 1, food + 1, crystall, water + 1), (lc.treeResource, lc.foodResource, lc.crystallResource, lc.waterResource));
		Player.PressKey(KeyCode.F10);
		Assert.True(EditorController.instance.FastGameplay);
		// F4 toggles, so this second press turns cheat mode off and hides the cheat button; F1
		// afterwards changes nothing.
		Player.PressKey(KeyCode.F4);
		Assert.False(Player.Find("/UI/root/buttons/cheatmode"));
		Player.PressKey(KeyCode.F1);
		Assert.Equal(tree + 1, lc.treeResource);
	}

	[Fact]
	public void InCheatModeALockedLevelStarts()
	{
		OpenMap(cheats: true);
		// With cheat mode on, PlayLevel can start L02 although its lock is still on.
		Player.PressKey(KeyCode.F4);
		PlayLevel("L02");
		Assert.Equal("L02", LevelController.instance.LevelName);
		Assert.True(LevelController.instance.LevelTime > 0);
	}
}
