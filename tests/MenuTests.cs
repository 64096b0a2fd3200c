/*
 * Tests the main menu and the options window by clicking through the running scene. Each test
 * starts as a named player, opens a window with Open, waits, then checks window states, text
 * meshes, sound sources and the static config. MenuTest puts the static config back to its
 * defaults before and after each test, because static values outlive a scene. Restart rebuilds the
 * scene on the same DataFolder, so only what was written to disk carries over. Records reads the
 * records table back as rows ordered by their height on screen.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Helpers of the menu's tests: the saved files, a restart, opening by a click.
public abstract class MenuTest : GameTest, IDisposable
{
	// the settings are static: each test starts and leaves them at their defaults, as a new process would
	protected MenuTest() => Defaults();
	/// <summary>
	/// xUnit calls Dispose after each test, so a test that changed a setting doesn't pass the
	/// change on to the next one.
	/// </summary>
	public void Dispose() => Defaults();

	static void Defaults()
	{
		// Volumes are on a 0 to 100 scale; 75 shows up as a music source volume of 0.75 in the
		// music test.
		config.volSnd = config.volMuz = config.volVoi = 75;
		config.CustomCursor = config.FullScreen = config.showIntro = true;
	}

	// The game's saved files: ApplicationData/Company/Game/<file>.
	protected string Saved(string file) => Path.Combine(DataFolder, "Company", "Game", file);

	// The next start of the game on the same saved files (a new process: the settings at their defaults).
	protected void Restart(bool ce = false, float seconds = 10)
	{
		// The settings go back to the defaults first, so anything read after the rebuild must have
		// come from the saved files.
		Defaults();
		Scene.DataFolder(DataFolder);
		// ce picks the build that has the CE-only menu buttons.
		Scene.Build(ce);
		Player.Run(seconds);
	}

	protected static void Open(string button)
	{
		Click(button);
		// One second lets the clicked window open before the caller checks it.
		Player.Run(1);
	}

	/// <summary>
	/// Looks a sound up by name, so tests can ask SoundManager whether it plays and how loud.
	/// </summary>
	protected static SoundClip Sound(string name) => SoundManager.instance.getSound(name);

	/// <summary>
	/// Reads the text of the tk2dTextMesh on the object at the path.
	/// </summary>
	protected static string Text(string path) => ((tk2dTextMesh)Player.Find(path).GetComponent(typeof(tk2dTextMesh))).text;
}

// The main menu out of the levels: splash, buttons, options, records, quit, the menu's windows, sound, cursor, achievements.
public class MenuTests : MenuTest
{
	[Fact]
	public void SplashShowsTheLogoUntilClickedThenTheMenuWithItsMusic()
	{
		// A fresh folder under the temp path, unique to this run, so this start finds no saved
		// files.
		DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Scene.DataFolder(DataFolder);
		Scene.Build();
		// At 1.5 s the splash still shows and the menu is closed.
		Player.Run(1.5f);
		Assert.False(MenuController.instance.MenuOpen);
		Click("/MenuController/!SPLASH");
		Player.Run(2.3f);   // without the click the logo would stay 2 s: the menu opens at 5 s
		Assert.True(MenuController.instance.MenuOpen);
		Assert.True(Player.Find("/MenuController/back/shoulders"));
		// No intro video is in the scene once the menu is open.
		Assert.False(Player.Find("/Intro/video"));
		Assert.True(SoundManager.instance.IsPlaying(Sound("el2_main_menu_theme")));
	}

	[Theory]
	[InlineData(false, new[] { "btn_Play", "btn_settings", "btn_capital", "btn_hiscores", "btn_exit" })]
	[InlineData(true, new[] { "btn_Play", "btn_settings", "btn_ce", "btn_achivments", "btn_capital", "btn_hiscores", "btn_exit" })]
	public void MenuButtonsStandInOneColumnWithTheCEButtonsOnlyInCE(bool ce, string[] column)
	{
		StartAs("Alice", ce);
		Transform buttons = MenuController.instance.transform.FindChild("back/buttons");
		for (int i = 0; i < column.Length; i++)
			Assert.Equal(21 - 60 * i - (i > 0 ? 2 : 0), buttons.FindChild(column[i]).localPosition.y);
		// The CE-only buttons, including btn_PlayCE which is not in the column, exist exactly when
		// the CE build is started.
		foreach (string b in new[] { "btn_ce", "btn_achivments", "btn_PlayCE" })
			Assert.Equal(ce, (bool)Player.Find("/MenuController/back/buttons/" + b));
		// The name given to StartAs is shown in the menu's player panel.
		Assert.Equal("Alice", Text("/MenuController/back/player/name"));
	}

	[Fact]
	public void RecordsTableListsThePlayersWithPointsByScore()
	{
		StartAs("Alice");
		Open("/MenuController/back/buttons/btn_hiscores");
		Assert.DoesNotContain("Alice", Records().Select(r => r.name));   // no points yet
		Open("/UI_windows/windowTableOfRecords/window/footer/button_ok");
		Assert.Equal(WindowState.closed, windowTableOfRecords.instance.windowState);
		windowTableOfRecords.instance.AddScore(100000);   // a level's points
		Open("/MenuController/back/buttons/btn_hiscores");
		// Rows come ordered top down, so indexes are places in the table: 100000 points rank the
		// player fifth, between preset entries above and below.
		var rows = Records();
		Assert.Equal(("ANDREW", "84534444"), rows[0]);
		Assert.Equal(("Alice", "100000"), rows[4]);
		Assert.Equal(("JESSICA", "66346"), rows[7]);
	}

	[Fact]
	public void RecordsAndAchievementsAreSavedWhenTheMapOpensAndReadBackAtTheNextStart()
	{
		StartAs("Alice");
		windowTableOfRecords.instance.AddScore(500);
		// The Winner achievement is set by hand so the test can check that it comes back after the
		// restart.
		Achievements.instance.Scores["Alice"].Winner = 1;
		ToMap();	// the map opens: it saves the progress and the records
		Restart();
		Open("/MenuController/back/buttons/btn_hiscores");
		// Only what ToMap wrote can be read back here, because Restart reset everything else.
		Assert.Contains(("Alice", "500"), Records());
		Assert.Equal(1, Achievements.instance.Scores["Alice"].Winner);
	}

	[Fact]
	public void PointsAfterARestartWithoutSavedRecordsGoToThePlayersOwnRecord()
	{
		StartAs("Alice");   // the player quits before the map: the naming saved the records
		Restart();
		Assert.Equal(0, Achievements.instance.Scores["Alice"].Originator);	// the achievements are counted on the record read back
		windowTableOfRecords.instance.AddScore(500);
		Open("/MenuController/back/buttons/btn_hiscores");
		var rows = Records();
		Assert.Contains(("Alice", "500"), rows);
		// A preset entry is still listed next to the player's own row, so the added points did not
		// replace the table.
		Assert.Contains(("KIRKLAND", "9483004"), rows);
	}

	// the rows of the records table, top down: (name, points)
	static (string name, string count)[] Records() =>
		windowTableOfRecords.instance.transform.FindChild("window/content/UserList").Cast<Transform>().OrderByDescending(r => r.localPosition.y)
			.Select(r => (Text(r, "text"), Text(r, "count"))).ToArray();

	/// <summary>
	/// Reads a text mesh under one row of the records table; each row has a text child with the
	/// name and a count child with the points.
	/// </summary>
	static string Text(Transform t, string child) => ((tk2dTextMesh)t.FindChild(child).GetComponent(typeof(tk2dTextMesh))).text;

	[Fact]
	public void ExitAsksFirstAndYesQuits()
	{
		StartAs("Alice");
		Open("/MenuController/back/buttons/btn_exit");
		// Exit first opens the confirmation window; cancel closes it without asking the game to
		// quit.
		Assert.Contains("Do you really want to quit the game?", Show("/UI_windows/windowAreYou"));
		Open("/UI_windows/windowAreYou/window/footer/button_cancel");
		Assert.Equal(WindowState.closed, windowAreYou.instance.windowState);
		Assert.False(Player.QuitRequested);
		Open("/MenuController/back/buttons/btn_exit");
		// Only OK in the confirmation sets QuitRequested.
		Open("/UI_windows/windowAreYou/window/footer/button_ok");
		Assert.True(Player.QuitRequested);
	}

	[Fact]
	public void CreditsWindowShowsUntilOk()
	{
		StartAs("Alice");
		Open("/MenuController/back/buttons/btn_credits");
		Assert.Contains("Credits", Show("/UI_windows/windowCredits"));
		Open("/UI_windows/windowCredits/window/footer/button_ok");
		Assert.Equal(WindowState.closed, windowCredits.instance.windowState);
	}

	[Fact]
	public void HelpPagesStepWithTheArrowsAndTheCrossCloses()
	{
		const string Help = "/UI_windows/windowHelp/window/";
		StartAs("Alice");
		Open("/MenuController/back/buttons/btn_help");
		Assert.Equal("1/4", Text(Help + "footer/count/text"));
		// The left arrow on page 1 stays on page 1.
		Open(Help + "footer/arrow_left");
		Assert.Equal("1/4", Text(Help + "footer/count/text"));
		// Four right presses from page 1 end on 4/4: three reach the last page and the fourth
		// stays there.
		for (int i = 0; i < 4; i++)
			Open(Help + "footer/arrow_right");
		Assert.Equal("4/4", Text(Help + "footer/count/text"));
		// Only the current page's content is in the scene: p4 is there and p1 is gone.
		Assert.True(Player.Find(Help + "content/p4"));
		Assert.False(Player.Find(Help + "content/p1"));
		Open(Help + "header/button_x");
		Assert.Equal(WindowState.closed, windowHelp.instance.windowState);
	}

	[Fact]
	public void AHiddenCrystalOnTheMenuShowsItsWindow()
	{
		StartAs("Alice");
		// The hidden c3 spot on the menu opens the crystal window, showing content 3 and not
		// content 1.
		Open("/MenuController/back/cheats/c3");
		Assert.Equal(WindowState.opened, windowCrystall.instance.windowState);
		Assert.True(Player.Find("/UI_windows/windowCrystall/window/content/3"));
		Assert.False(Player.Find("/UI_windows/windowCrystall/window/content/1"));
		Assert.NotNull(SoundManager.instance.getPlayingSourcePool(Sound("achivment")));   // it has played
		Open("/UI_windows/windowCrystall/window/footer/button_ok");
		Assert.Equal(WindowState.closed, windowCrystall.instance.windowState);
	}

	[Fact]
	public void MusicFadesInToTheMusicVolumeAndFadesOutWhenTheMenuCloses()
	{
		StartAs("Alice");
		AudioSource music = SoundManager.instance.getPlayingSourcePool(Sound("el2_main_menu_theme")).audioSource;
		// The music has faded in to the music volume, 75 of 100, that is 0.75, compared to three
		// decimals.
		Assert.Equal(0.75f, music.volume, 3);
		Open("/MenuController/back/buttons/btn_Play");
		Click("/UI_windows/windowMode/window/content/mode2");	// the map opens, the menu closes (MenuController.Close)
		// RunUntil waits at most 5 s for the fade to drop below 0.55; the music still plays at
		// that point and must stop within 3 s more.
		RunUntil(() => music.volume < 0.55f, 5);
		Assert.True(music.isPlaying);
		RunUntil(() => !music.isPlaying, 3);
	}

	[Fact]
	public void AchievementsWindowShowsEachAchievementsLevel()
	{
		const string List = "/UI_windows/windowAchivments/window/content/List/ScrollPanel/";
		StartAs("Alice", ce: true);
		// Achievement levels are set by hand before the window opens: one level of Collector,
		// three of Richman and one of TreeFriends.
		Achievements.instance.Scores["Alice"].Collector = 1;
		Achievements.instance.Scores["Alice"].Richman = 3;
		Achievements.instance.Scores["Alice"].TreeFriends = 1;
		Open("/MenuController/back/buttons/btn_achivments");
		Player.Run(1);
		Assert.Equal("Friend of the trees", Text(List + "a21/t1"));
		Assert.Equal(Color.white, Sprite(List + "a21/window/open/img").color);   // earned
		Assert.NotEqual(Color.white, Sprite(List + "a8/window/open/img").color);   // Originator: not yet
		Assert.Equal("Gather 700 food", Text(List + "a9/t2"));
		// The test expects a9's bar at 33, a third, with its image not yet white, while a10 with
		// all three levels is white.
		Assert.Equal(33f, ((progressbar)Player.Find(List + "a9/window/open/progress").GetComponent(typeof(progressbar))).progress);
		Assert.Equal(Color.white, Sprite(List + "a10/window/open/img").color);   // all three levels: open
		Assert.NotEqual(Color.white, Sprite(List + "a9/window/open/img").color);
		Open("/UI_windows/windowAchivments/window/footer/button_ok");
		Assert.Equal(WindowState.closed, windowAchivments.instance.windowState);
	}

	/// <summary>
	/// Gets the tk2dSprite at the path; its color tells an earned achievement from one not yet
	/// earned.
	/// </summary>
	static tk2dSprite Sprite(string path) => (tk2dSprite)Player.Find(path).GetComponent(typeof(tk2dSprite));

	[Fact]
	public void AnUnlockedAchievementPopsUpWithItsName()
	{
		const string Info = "/UIAnim/root/achievement/info";
		StartAs("Alice");
		Achievements.instance.CheckTreasure();
		Player.Run(0.6f);
		Assert.Equal(1, Achievements.instance.Scores["Alice"].Treasure);
		Assert.Equal("Treasure hunter", Text(Info + "/achievement_name"));
		// 0.6 s in, the pop-up stands at x -440; two seconds later it has moved to x 50, each
		// compared to one decimal.
		Assert.Equal(-440f, Player.Find(Info).transform.localPosition.x, 1);
		Player.Run(2);
		Assert.Equal(50f, Player.Find(Info).transform.localPosition.x, 1);
	}
}

// The options window: volumes, cursor, full screen, intro; kept in users.xml for the next start.
public class OptionsTests : MenuTest
{
	/// <summary>
	/// Path prefix of the options window's controls.
	/// </summary>
	const string Content = "/UI_windows/windowOptions/window/content/";

	[Fact]
	public void OptionsChangeTheSettingsAndTheNextStartReadsThemBack()
	{
		StartAs("Alice");
		Open("/MenuController/back/buttons/btn_settings");
		// Dragging a pin far past either end sets the slider to its bound: music to 0, sound to
		// 100.
		Player.Drag(Player.Find(Content + "music/slider/pin"), -1000, 0);
		Player.Drag(Player.Find(Content + "sound/slider/pin"), 1000, 0);
		// Each of these toggles starts on, as Defaults sets them, so one click turns it off.
		Open(Content + "cursor");
		Open(Content + "fullscreen");
		Open(Content + "intro");
		// The music volume changes at once, before OK is pressed.
		Assert.Equal(0f, SoundManager.instance.getPlayingSourcePool(Sound("el2_main_menu_theme")).audioSource.volume);
		Assert.False(Screen.fullScreen);
		Open("/UI_windows/windowOptions/window/footer/button_ok");
		Assert.Equal(WindowState.closed, windowOptions.instance.windowState);
		// 3.5 s brings the restart to just before the 4 s mark, where an intro would follow the
		// logo.
		Restart(seconds: 3.5f);
		bool intro = false;	// the intro's skip button shows while it plays, after the logo (at 4 s)
		// Sixty single steps watch for the intro's skip button; since it never appears, the saved
		// intro setting took effect.
		for (int i = 0; i < 60; i++) { Player.Step(); intro |= Player.Find("/Intro/btn"); }
		Assert.False(intro);
		Player.Run(5);
		// The voice volume was not touched and stays at its default of 75.
		Assert.Equal((0, 100, 75, false, false, false), (config.volMuz, config.volSnd, config.volVoi, config.CustomCursor, config.FullScreen, config.showIntro));
		Assert.False(Screen.fullScreen);
		Assert.Equal(0f, SoundManager.instance.getPlayingSourcePool(Sound("el2_main_menu_theme")).audioSource.volume);
		Open("/MenuController/back/buttons/btn_settings");
		// A music volume of 0 puts the slider pin at x 0.
		Assert.Equal(0f, Player.Find(Content + "music/slider/pin").transform.localPosition.x);
		Assert.True(Player.Find(Content + "cursor/off"));
		Assert.False(Player.Find(Content + "cursor/on"));
	}

	// the volumes set in the options (here from the in-game menu): Aerin's voice plays at the voice volume, the sound of a
	// task done (an effect) at the sound volume
	[Fact]
	public void SoundsPlayAtTheVolumeOfTheirKindSetInTheOptions()
	{
		// EnterLevel starts L07 directly; the options are reached through the pause menu.
		EnterLevel("L07");
		Open("/UI/root/resources_panel/btnPause");
		Open("/UI_windows/windowInGameMenu/window/content/button_options");
		// Sound goes to 0 and voice to 100.
		Player.Drag(Player.Find(Content + "sound/slider/pin"), -1000, 0);
		Player.Drag(Player.Find(Content + "voice/slider/pin"), 1000, 0);
		Open("/UI_windows/windowOptions/window/footer/button_ok");
		Open("/UI_windows/windowInGameMenu/window/content/button_resume");
		ClickOn(BuildingsController.instance.Buildings.First(b => b is ItemEgg));
		// The voice is one of two clips, so the test checks whichever one is playing.
		SoundClip voice = SoundManager.instance.IsPlaying(Sound("aerin_voice1")) ? Sound("aerin_voice1") : Sound("aerin_voice2");
		Assert.Equal(1f, SoundManager.instance.getPlayingSourcePool(voice).audioSource.volume, 3);
		// RunUntil waits for the task-finished effect to play before its volume is read.
		RunUntil(() => SoundManager.instance.IsPlaying(Sound("taskfinished")));
		Assert.Equal(0f, SoundManager.instance.getPlayingSourcePool(Sound("taskfinished")).audioSource.volume, 3);
	}

	[Fact]
	public void CursorOptionSwitchesBetweenTheDrawnAndTheHardwareCursor()
	{
		StartAs("Alice");
		Open("/MenuController/back/buttons/btn_settings");
		Assert.False(Screen.showCursor);   // the game draws its own cursor
		Assert.Same(cursor.instance.texture_arrow, cursor.instance.texture);
		Open(Content + "cursor");
		// Turning the option off switches to the system cursor: showCursor is on and the texture
		// is texture_arrow_software.
		Assert.True(Screen.showCursor);
		Assert.Same(cursor.instance.texture_arrow_software, cursor.instance.texture);
		cursor.instance.ActiveCursor = cursor.CursorState.hammer;   // out of a level the arrow stays
		Assert.Equal(cursor.CursorState.arrow, cursor.instance.ActiveCursor);
	}
}
