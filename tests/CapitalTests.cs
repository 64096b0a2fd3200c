/*
 * Tests the Capital screen opened from the main menu. On a first visit the tutorial hint comes
 * first and the naming window follows; after a rebuild of the game on the same data folder, the
 * saved name appears with no questions. A separate test checks that units walk the Capital's map
 * only for unlocked campaign pages. Each test starts through the GameTest helpers and drives the
 * game with clicks and frame runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The Capital opened from the main menu.
public class CapitalTests : InLevelTest
{
	[Fact]
	public void TheFirstVisitAsksForTheCapitalsNameAndLeavingSavesIt()
	{
		StartAs("Alice");
		Click("/MenuController/back/buttons/btn_capital");
		Player.Run(2);
		Assert.True(Player.Find("/Capital/back"));
		Assert.Contains("This is your capital", Show("/UI_windows/windowTutorial"));
		// Closing the hint is what brings up the naming window; with hints turned off, the last
		// test shows it opening at once.
		Click("/UI_windows/windowTutorial/window/header/button_x");
		Player.Run(2);
		Assert.Contains("Name your capital", Show("/UI_windows/windowNewPlayer"));
		// GUI text field 0 is the naming window's field, as in StartAs.
		Player.SetGuiText(0, "Elvenhold");
		Click("/UI_windows/windowNewPlayer/window/footer/button_ok");
		Player.Run(2);
		Assert.Contains("Elvenhold", Show("/Capital/back/ui/CapitalName"));

		Click("/Capital/back/ui/btnMenu");
		Player.Run(2);
		Assert.False(Player.Find("/Capital/back"));
		Assert.True(Player.Find("/MenuController/back/buttons/btn_capital"));

		// a new start of the game has the capital saved: no questions the second time
		Scene.DataFolder(DataFolder);
		// The game is rebuilt on the same data folder, as at a new start, so the name can only
		// come from what leaving the Capital saved.
		Scene.Build();
		Player.Run(10);
		Click("/MenuController/back/buttons/btn_capital");
		Player.Run(2);
		Assert.Contains("Elvenhold", Show("/Capital/back/ui/CapitalName"));
		// Neither the hint nor the naming window opens on the second visit.
		Assert.Equal(WindowState.closed, windowTutorial.instance.windowState);
		Assert.Equal(WindowState.closed, windowNewPlayer.instance.windowState);
	}

	[Fact]
	public void TheTrollOfAnUnlockedPageWalksItsPathTheGriffinOfALockedOneStaysAway()
	{
		EnterLevel("L11");	// played to its end: its closing cutscene opens the troll's page
		// Hints off, so no tutorial window covers the clicks below.
		Tutorial.instance.show = false;
		TreeOfLife[] trees = BuildingsController.instance.Buildings.OfType<TreeOfLife>().ToArray();
		ClickOn(trees[0]);	// a worker waters one, Aerin the one with the ribbon
		ClickOn(trees[1]);
		// The seed is used only after the ribboned tree has reached level 1.
		RunUntil(() => trees[1].Level == 1);
		ClickOn(Get("ItemSeed"));
		RunUntil(() => windowItem.instance.windowState == WindowState.opened);
		Click("/UI_windows/windowItem/window/footer/button_ok");
		Player.Run(1);
		Building place = Get("TreeOfLife_place");
		ClickOn(place);
		// The seed from the item window is planted in the empty tree place, which reaches level 1.
		RunUntil(() => place.Level == 1);
		ClickOn(Get("BlockerAnt2"));
		RunUntil(() => windowCreature.instance.windowState == WindowState.opened);
		Click("/UI_windows/windowCreature/window/footer/button_out");	// to the capital
		Player.Run(2);
		Assert.False(MapController.instance.Locations[11].locked);	// L11 won on the way: L12 open
		// The Griffin's page is still locked, so no Griffin unit exists among the walking units.
		Assert.Null(Player.Find("/Capital/back/map/WalkingUnits/units/Griffin"));
		CapitalUnit troll = (CapitalUnit)Player.Find("/Capital/back/map/WalkingUnits/units/Troll").GetComponent(typeof(CapitalUnit));
		bool walked = false;
		// Up to 300 frames: the troll counts as walking once its path has more than one point and
		// pos lies strictly between 0 and length, so a troll standing at either end does not pass.
		for (int i = 0; i < 300 && !walked; i++)
		{
			Player.Step();
			walked = troll.path.Length > 1 && troll.pos > 0 && troll.pos < troll.length;
		}
		Assert.True(walked);
		// Each point of the path it took belongs to the unit's allowed path.
		Assert.All(troll.path, p => Assert.Contains(p, troll.unitpath));
		Vector3 from = troll.transform.position;
		Player.Run(0.5f);
		// Half a second later it has moved, so it is not stuck after one step.
		Assert.NotEqual(from, troll.transform.position);
	}

	[Fact]
	public void WithoutTutorialTheFirstVisitAsksForTheNameAtOnce()
	{
		StartAs("Alice");
		Tutorial.instance.show = false;	// the player has turned the hints off
		Click("/MenuController/back/buttons/btn_capital");
		Player.Run(2);
		// With hints off, no tutorial window opens, and the naming window comes first.
		Assert.Equal(WindowState.closed, windowTutorial.instance.windowState);
		Assert.Contains("Name your capital", Show("/UI_windows/windowNewPlayer"));
	}
}
