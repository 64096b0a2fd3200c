/*
 * Tests the Collector's Edition features through the same menu clicks a player makes. They cover
 * the bonus campaign being refused before the main campaign is finished, its levels running on
 * their own map, the bonus room saving and setting a wallpaper, and catching a level's last hidden
 * morph and book. Each test builds a fresh game through the base-class helpers (StartAs, OpenMap,
 * PlayLevel), then checks singletons and scene paths. One test points HOME at a temporary folder,
 * so Dispose, which xUnit calls after each test, puts the user's HOME back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The Collector's Edition: the bonus campaign, the bonus room, the hidden objects in its levels.
public class CETests : MapTest, IDisposable
{
	/// <summary>
	/// Root of the bonus campaign's map in the scene; its screen, level buttons and star marks are
	/// all looked up under this path.
	/// </summary>
	const string CEMap = "/CEMapController";
	/// <summary>
	/// Read when xUnit constructs the class for a test, before any test changes HOME, so Dispose
	/// can restore it.
	/// </summary>
	readonly string userHome = Environment.GetEnvironmentVariable("HOME");

	/// <summary>
	/// Runs even when the test left HOME alone; if HOME was unset, userHome is null and setting
	/// null removes the variable again.
	/// </summary>
	public void Dispose() => Environment.SetEnvironmentVariable("HOME", userHome);

	/// <summary>
	/// First scene object of that building type, cast to it; the hidden-object test relies on it
	/// being false once the morph or book has been removed.
	/// </summary>
	static T Found<T>() where T : Building => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

	[Fact]
	public void TheBonusCampaignIsRefusedUntilTheMainOneIsFinished()
	{
		// ce: true starts the Collector's Edition but does not mark the main campaign finished,
		// unlike ToMap with bonus, so the bonus button must refuse.
		StartAs("Alice", ce: true);
		Click("/MenuController/back/buttons/btn_PlayCE");
		Player.Run(2);
		Assert.Equal(WindowState.opened, windowInfo.instance.windowState);
		Assert.Contains("Finish the main campaign", Show("/UI_windows/windowInfo"));
		// The refusal window took the place of the bonus map, which never became active.
		Assert.False(Player.Find(CEMap + "/Screen"));
	}

	[Fact]
	public void TheBonusCampaignPlaysItsLevelsOnItsOwnMap()
	{
		// bonus: true sets unlockBonusContent before the bonus button is pressed, as if the main
		// campaign were finished.
		OpenMap(ce: true, bonus: true);
		Assert.True(Player.Find(CEMap + "/Screen/back/Buttons/el3ceL01"));
		Assert.False(Player.Find("/MapController/Screen"));

		// The map root is passed so ChooseLevel clicks the level button under the bonus map rather
		// than under /MapController.
		PlayLevel("el3ceL01", CEMap);
		Assert.Equal("el3ceL01", LevelController.instance.LevelName);
		Win(3);
		Click("/UI_windows/windowWinner/window/footer/button_ok");
		Player.Run(3);
		// Back on the map, the third star of the level's button is lit and Locations[0] holds 3
		// stars, so the result lands in the bonus map's own locations while the main map stays
		// closed.
		Assert.True(Player.Find(CEMap + "/Screen/back/Buttons/el3ceL01/stars/s3/on"));
		Assert.Equal(3, CEMapController.instance.Locations[0].stars);
		Assert.False(Player.Find("/MapController/Screen"));
	}

	[Fact]
	public void TheBonusRoomSavesAWallpaperToMyDocumentsAndSetsIt()
	{
		// A unique folder per run under the temp directory, with Documents created up front, so
		// runs never see each other's saved wallpaper.
		string home = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(home, "Documents"));
		Environment.SetEnvironmentVariable("HOME", home);	// My Documents: $HOME/Documents
		// HOME is changed before the game starts, so every MyDocuments lookup by the game already
		// resolves into the temporary folder.
		StartAs("Alice", ce: true);

		Click("/MenuController/back/buttons/btn_ce");
		Player.Run(2);
		Click("/CEController/back/main/wallpaper");
		Player.Run(1);
		Click("/CEController/back/wallpaper/root/wp1");
		Player.Run(1);
		Click("/CEController/back/wallpaper/big/btnSave");
		Player.Run(1);
		// Resolved the same way the game resolves it, so the check follows the HOME set above.
		string saved = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Elven_Legend_3_Wallpaper_1.jpg");
		// The saved file must match the first wallpaper in StreamingAssets byte for byte.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Player.StreamingAssetsPath, "CE/wallpaper/1.jpg")), File.ReadAllBytes(saved));
		Assert.Contains("The wallpaper has been saved", Show("/UI/notification"));

		// Setting the wallpaper is checked through Wallpaper's recorded path and style: a bitmap
		// in the temp directory, shown in Fill style.
		Click("/CEController/back/wallpaper/big/btnSet");
		Player.Run(1);
		Assert.Equal(Path.Combine(Path.GetTempPath(), "wallpaper.bmp"), Wallpaper.CurrentPath);
		Assert.Equal(Wallpaper.Style.Fill, Wallpaper.CurrentStyle);

		// It takes two Back presses to leave the room; after them the room is gone and the menu's
		// button is present again.
		Click("/CEController/back/ui/btnBack");
		Player.Run(1);
		Click("/CEController/back/ui/btnBack");
		Player.Run(2);
		Assert.False(Player.Find("/CEController/back"));
		Assert.True(Player.Find("/MenuController/back/buttons/btn_ce"));
	}

	[Fact]
	public void FindingTheLastHiddenMorphAndBookGivesTheEyeAndSecretAchievements()
	{
		OpenMap(ce: true, bonus: true);
		for (int i = 1; i < 24; i++) CEController.instance.MorphObjects[i] = true;	// all found but this level's
		// Collectibles likewise: all 50 except index 40, this level's book, so the two clicks
		// below complete both sets.
		for (int i = 0; i < 50; i++) CEController.instance.CollectObjects[i] = i != 40;
		PlayLevel("el3ceL01", CEMap);

		// The morph's info window is closed with its Ok before the book is clicked.
		ClickOn(Found<CEMorph>());
		Player.Run(2);
		Assert.True(CEController.instance.MorphObjects[0]);
		Assert.Equal(WindowState.opened, windowInfoMorph.instance.windowState);
		Click("/UI_windows/windowInfoMorph/window/footer/button_ok");
		Player.Run(1);
		ClickOn(Found<CEBook>());
		Player.Run(2);
		Assert.True(CEController.instance.CollectObjects[40]);
		Assert.False(Found<CEMorph>());
		Assert.False(Found<CEBook>());
		// Completing the morph set and the collectible set gives the active player one Eye and one
		// Secret achievement.
		var scores = Achievements.instance.Scores["Alice"];
		Assert.Equal(1, scores.Eye);
		Assert.Equal(1, scores.Secret);
	}
}
