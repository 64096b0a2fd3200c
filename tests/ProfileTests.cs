/*
 * These tests drive the profile screens through the host's Player, opening button paths as a user
 * would, then check the result on disk by reading users.xml from the save folder. The helpers
 * reparse that file on every call, so each assertion sees whatever the game last wrote rather than
 * a cached copy. NewProfile begins with the menu's change button, so it only works while the main
 * menu is showing. Each test begins with Start or StartAs and uses Restart to check what a later
 * start loads from the files.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The players' profiles: create, choose, delete (the profiles window), and each profile's saved progress.
public class ProfileTests : MenuTest
{
	const string Profiles = "/UI_windows/windowProfiles/window/";

	XElement Users() => XElement.Load(Saved("users.xml"));

	string[] UserNames() => Users().Elements("user").Select(u => u.Value).ToArray();

	/// <summary>
	/// The active attribute counts from 1. With users Alice and Bob and active="2", the index is 2
	/// - 1 = 1, which gives Bob.
	/// </summary>
	string ActiveName() => UserNames()[(int)Users().Attribute("active") - 1];

	/// <summary>
	/// First throws if no user has that exact name. The filename attribute is a bare name, which
	/// callers pass to Saved to get the full path.
	/// </summary>
	string FileOf(string name) => (string)Users().Elements("user").First(u => u.Value == name).Attribute("filename");

	// "new" in the profiles window, then the name typed
	void NewProfile(string name)
	{
		Open("/MenuController/back/player/change");
		Open(Profiles + "footer/button_new");
		Player.SetGuiText(0, name);
		Open("/UI_windows/windowNewPlayer/window/footer/button_ok");
	}

	// a click on the player's row of the profiles window
	void ClickRow(string name)
	{
		Transform list = windowProfiles.instance.transform.FindChild("window/content/List");
		// A row matches only when the text of its child "t" equals the name exactly. If no row
		// matches, First throws rather than clicking nothing.
		Transform row = list.Cast<Transform>().First(r => ((tk2dTextMesh)r.FindChild("t").GetComponent(typeof(tk2dTextMesh))).text == name);
		Player.Click(row.FindChild("box").gameObject);
	}

	[Fact]
	public void FirstStartCreatesTheNamedProfileWithItsSave()
	{
		Start();
		// Cancel is pressed before any name is typed, to show that the window stays open while no
		// player exists yet.
		Open("/UI_windows/windowNewPlayer/window/footer/button_cancel");   // the game needs a player
		Assert.Equal(WindowState.opened, windowNewPlayer.instance.windowState);
		Player.SetGuiText(0, "Alice");
		Open("/UI_windows/windowNewPlayer/window/footer/button_ok");
		Assert.Equal(new[] { "Alice" }, UserNames());
		Assert.Equal("Alice", ActiveName());
		Assert.True(File.Exists(Saved(FileOf("Alice"))));
		Assert.Equal("Alice", Text("/MenuController/back/player/name"));
		Assert.Equal(WindowState.closed, windowNewPlayer.instance.windowState);
	}

	[Fact]
	public void NewProfileFromTheProfilesWindowStartsANewGameAndBecomesActive()
	{
		StartAs("Alice");
		MapController.instance.Locations[0].score = 1234;
		NewProfile("Bob");
		Assert.Equal(new[] { "Alice", "Bob" }, UserNames());
		Assert.Equal("Bob", ActiveName());
		Assert.True(File.Exists(Saved(FileOf("Bob"))));
		Assert.Equal("Bob", Text("/MenuController/back/player/name"));
		// Alice's score of 1234 sits only in memory here, so a 0 shows that the new profile begins
		// its own game instead of keeping the map state.
		Assert.Equal(0, MapController.instance.Locations[0].score);
	}

	[Fact]
	public void NewPlayerWindowRefusesAnEmptyName()
	{
		StartAs("Alice");
		NewProfile("  ");
		Assert.Equal(WindowState.opened, windowNewPlayer.instance.windowState);
		Assert.Equal(new[] { "Alice" }, UserNames());
	}

	[Fact]
	public void ATakenNameIsRefusedWithANotificationForAWhile()
	{
		StartAs("Alice");
		// The name differs from Alice only in letter case, yet it is refused, so the check for a
		// taken name ignores case.
		NewProfile("ALICE");
		Assert.Equal(WindowState.opened, windowNewPlayer.instance.windowState);
		Assert.Equal(new[] { "Alice" }, UserNames());
		Assert.Equal("A player with this name already exists", Text("/UI/notification/text"));
		// Four seconds of play is long enough for the notification to be removed.
		Player.Run(4);
		Assert.False(Player.Find("/UI/notification"));
	}

	[Fact]
	public void ChoosingAnotherProfileLoadsItsProgress()
	{
		StartAs("Alice");
		MapController.instance.Locations[0].score = 1234;
		// Saving writes 1234 into Alice's file, which is what choosing her profile later loads
		// back.
		UserSettings.instance.Save();
		Restart();	// Bob made in another start gets a save file of his own
		NewProfile("Bob");
		Open("/MenuController/back/player/change");
		ClickRow("Alice");
		Open(Profiles + "footer/button_ok");
		Assert.Equal("Alice", ActiveName());
		Assert.Equal("Alice", Text("/MenuController/back/player/name"));
		Assert.Equal(1234, MapController.instance.Locations[0].score);
		Assert.False(Player.Find("/UI/root"));   // the level's panel stays hidden in the menu
		Open("/MenuController/back/player/change");
		Click(Profiles + "content/List/UserInfo(Clone)#1/box");	// the second row, by the host's path
		Open(Profiles + "footer/button_ok");
		Assert.Equal("Bob", ActiveName());
		Assert.Equal(0, MapController.instance.Locations[0].score);
	}

	[Fact]
	public void DeletingAProfileRemovesItAndItsSave()
	{
		StartAs("Alice");
		NewProfile("Bob");
		// The path is read before deleting, because FileOf would throw once Bob is gone from
		// users.xml.
		string bobs = Saved(FileOf("Bob"));
		Open("/MenuController/back/player/change");
		ClickRow("Bob");
		Open(Profiles + "footer/button_delete");
		Open("/UI_windows/windowAreYouDel/window/footer/button_ok");
		Open(Profiles + "footer/button_ok");
		Assert.Equal(new[] { "Alice" }, UserNames());
		Assert.False(File.Exists(bobs));
		Assert.Equal("Alice", Text("/MenuController/back/player/name"));
	}

	[Theory]
	[InlineData("button_ok")]       // the last profile can't be deleted
	[InlineData("button_cancel")]
	public void TheLastProfileOrACancelledDeleteStays(string answer)
	{
		StartAs("Alice");
		Open("/MenuController/back/player/change");
		Open(Profiles + "footer/button_delete");
		// With either answer the dialog closes. With button_ok the only profile still remains,
		// along with its save file.
		Open("/UI_windows/windowAreYouDel/window/footer/" + answer);
		Assert.Equal(WindowState.closed, windowAreYouDel.instance.windowState);
		Assert.Equal(new[] { "Alice" }, UserNames());
		Assert.True(File.Exists(Saved(FileOf("Alice"))));
	}

	[Fact]
	public void ProgressIsSavedWhenTheMapOpensAndRestoredAtTheNextStart()
	{
		StartAs("Alice");
		MapController.instance.Locations[0].stars = 2;
		MapController.instance.Locations[0].score = 1234;
		// Nothing calls Save here, so the stars and score restored after Restart can only come
		// from opening the map.
		ToMap();
		Assert.True(Player.Find("/MapController/Screen"));
		Restart();
		Assert.Equal("Alice", Text("/MenuController/back/player/name"));
		Assert.Equal(2, MapController.instance.Locations[0].stars);
		Assert.Equal(1234, MapController.instance.Locations[0].score);
	}

	[Fact]
	public void ADamagedPlayersFileIsReportedAndANewPlayerIsAsked()
	{
		StartAs("Alice");
		// The text is not XML, so loading the users list fails on the next start.
		File.WriteAllText(Saved("users.xml"), "damaged");
		Restart(seconds: 6);
		Assert.Equal("The saved game is damaged. A new game has been started.", Text("/UI/notification/text"));
		Assert.Equal(WindowState.opened, windowNewPlayer.instance.windowState);
	}

	[Fact]
	public void ADamagedSaveIsReportedAndANewGameStarts()
	{
		StartAs("Alice");
		MapController.instance.Locations[0].score = 1234;
		string save = Saved(FileOf("Alice"));
		File.WriteAllText(save, "damaged");
		Restart(seconds: 6);   // the menu opens at 5 s: the notification shows for 3 s
		Assert.Equal("The saved game is damaged. A new game has been started.", Text("/UI/notification/text"));
		Assert.Equal(0, MapController.instance.Locations[0].score);
		// The damaged save is overwritten with a fresh game, whose XML begins with a tree element.
		Assert.StartsWith("<tree", File.ReadAllText(save));
	}
}
