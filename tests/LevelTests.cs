using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A level played as a player gets there: the mode chosen after Play in the menu, the level clicked twice on the map,
// the briefing closed with its button. L03 holds every kind of worker job, L04 is a short level with tasks, a clock and bonuses.
public abstract class LevelTest : GameTest
{
	// the building connected to the waypoint with this index
	protected static Building At(int wp) => BuildingsController.instance.Buildings.FirstOrDefault(b => b.ConnectedPoint && b.ConnectedPoint.Index == wp);

	/// <summary>
	/// A copy, so a value taken as "before" does not follow the game. The order is wood, food,
	/// crystalls, water.
	/// </summary>
	protected static int[] Res => (int[])LevelController.instance.allResources.Clone();

	protected static Worker[] Workers => UnitsController.instance.Workers;

	// every worker back home, and what they brought arrived on the counters
	protected static bool AllHome => Workers.All(w => w.CurrentState == Worker.UnitState.Wait) && UnityEngine.Object.FindObjectsOfType(typeof(ResDropped)).Length == 0;

	// the score on the resources panel
	protected static int Score => int.Parse(((tk2dTextMesh)Player.Find("/UI/root/resources_panel/score").GetComponent(typeof(tk2dTextMesh))).text);

	/// <summary>
	/// Returns a changed copy and leaves a as it was: Plus({3, 0, 5, 2}, 0, 5) is {8, 0, 5, 2}.
	/// </summary>
	protected static int[] Plus(int[] a, int i, int n) { int[] r = (int[])a.Clone(); r[i] += n; return r; }
}

// The worker jobs of a level (L03): collect, take from the altar and the store, repair, upgrade, remove a blocker, exchange, the queue.
public class WorkerTests : LevelTest
{
	// a click on a ground resource sends the worker; it carries the resource home, the counter rises, the resource is gone.
	[Theory]
	[InlineData(4, 0, 2)]	// RTree
	[InlineData(5, 1, 2)]	// RFood
	[InlineData(15, 2, 2)]	// RCrystall
	[InlineData(13, 3, 2)]	// RWater
	[InlineData(14, 2, 3)]	// RandomResource: crystalls, 3 (resourcetype/resourceamount of the level)
	public void CollectingAGroundResourceBringsItHome(int wp, int resource, int amount)
	{
		EnterLevel("L03", tips: false);
		Building b = At(wp);
		int[] before = Res;
		ClickOn(b);
		// Checked without running a frame: the click itself sends the worker.
		Assert.Equal(Worker.UnitState.Run, Workers[0].CurrentState);
		RunUntil(() => AllHome, 30);
		Assert.Equal(Plus(before, resource, amount), Res);
		Assert.Equal(amount, LevelController.instance.CollectedResources[resource]);
		// Each collected resource scores 40.
		Assert.Equal(40, Score);
		Assert.False(b);
		Assert.Null(At(wp));
	}

	// the altar gives 2 of its resource, is empty until its time (resourcetime 10 s) has passed, then gives again.
	[Fact]
	public void TheAltarGivesItsResourceAndGrowsBackAfterItsTime()
	{
		EnterLevel("L03", tips: false);
		Building altar = At(6);
		int[] before = Res;
		ClickOn(altar);
		RunUntil(() => AllHome, 30);
		Assert.Equal(Plus(before, 3, 2), Res);
		// Level 0 is the empty altar.
		Assert.Equal(0, altar.Level);

		ClickOn(altar);
		Assert.Equal(Worker.UnitState.Wait, Workers[0].CurrentState);
		// Empty, the altar refuses the click and nobody leaves.
		Assert.Equal(Building.ReachableType.noresouces, altar.reachableType);

		// Twelve seconds cover its 10 s regrowth.
		RunUntil(() => altar.Level == 1, 12);
		ClickOn(altar);
		RunUntil(() => AllHome, 30);
		Assert.Equal(Plus(before, 3, 4), Res);
	}

	// the warehouse (8 wood) gives 5 per trip, then what is left; empty it is not ready and sends nobody.
	[Fact]
	public void TheStoreGivesFivePerTripUntilItIsEmpty()
	{
		EnterLevel("L03", tips: false);
		Building store = At(7);
		int[] before = Res;
		ClickOn(store);
		RunUntil(() => AllHome, 30);
		Assert.Equal(Plus(before, 0, 5), Res);
		// 8 - 5 = 3 left after the first trip.
		Assert.Equal(3, ((IResourceStorage)store).GetAmount());

		ClickOn(store);
		RunUntil(() => AllHome, 30);
		Assert.Equal(Plus(before, 0, 8), Res);
		Assert.Equal(0, store.Level);

		ClickOn(store);
		// Empty, it is not ready, and no worker leaves.
		Assert.Equal(Building.ReachableType.notready, store.reachableType);
		Assert.Equal(Worker.UnitState.Wait, Workers[0].CurrentState);
	}

	// repairing a producer costs its price; after the work it produces 1 of its resource every 10 s, flown to the counter.
	[Theory]
	[InlineData(8, 0)]	// Sawmill (the Generator family): wood
	[InlineData(9, 3)]	// Well: water
	public void ARepairedProducerPaysItsCostThenProducesItsResource(int wp, int resource)
	{
		EnterLevel("L03", tips: false);
		Building producer = At(wp);
		int[] before = Res;
		ClickOn(producer);
		int[] paid = Res;
		// The repair's price, 4 wood and 4 crystalls, is taken at the click.
		Assert.Equal(new[] { before[0] - 4, before[1], before[2] - 4, before[3] }, paid);
		RunUntil(() => producer.Level == 1, 30);
		RunUntil(() => AllHome, 30);
		// Nothing is produced during the repair.
		Assert.Equal(paid, Res);

		// The repair brings the score to 150.
		Assert.Equal(150, Score);

		// Twelve seconds hold one 10 s cycle, so exactly one unit is produced.
		Player.Run(12);
		Assert.Equal(Plus(paid, resource, 1), Res);
		Assert.Equal(1, LevelController.instance.CollectedResources[resource]);
	}

	// the incgenerate bonus (L03's bar: at 5 s): a producer gives twice as much while it lasts
	[Fact]
	public void TheIncGenerateBonusDoublesWhatAProducerGives()
	{
		EnterLevel("L03", tips: false);
		Building well = At(9);
		ClickOn(well);
		RunUntil(() => well.Level == 1, 30);
		RunUntil(() => BonusController.instance.Bonuses[0].available, 15);
		Click("/UI/root/bonus_panel/back/fill/bon1");
		int[] before = Res;
		// The first rise after the click is one production, and the next is 10 s off, so the +2 is
		// that one production doubled.
		RunUntil(() => Res[3] > before[3], 15);
		Player.Run(1);
		Assert.Equal(Plus(before, 3, 2), Res);
	}

	// upgrading the town hall (level 1 -> 2, 5 wood and 5 crystalls) gives the level a second worker.
	[Fact]
	public void UpgradingTheTownHallGivesASecondWorker()
	{
		EnterLevel("L03", tips: false);
		Building main = At(0);
		Assert.Single(Workers);
		int[] before = Res;
		ClickOn(main);
		// The upgrade's 5 wood and 5 crystalls are paid at the click.
		Assert.Equal(new[] { before[0] - 5, before[1], before[2] - 5, before[3] }, Res);
		RunUntil(() => main.Level == 2, 30);
		RunUntil(() => AllHome, 10);
		Assert.Equal(2, Workers.Length);
		Assert.Equal(200, Score);
	}

	// the town hall's upgrade refused (L02: 5 crystalls short): nothing is paid, and the balloon over the town hall, the mouse still there after the click, says what is missing
	[Fact]
	public void AnUpgradeWithoutItsPriceIsRefusedWithWhatIsMissing()
	{
		EnterLevel("L02", tips: false);
		int[] before = Res;
		ClickOn(At(0));
		Player.Run(1);
		// Refused, the upgrade takes nothing and the level stays 1.
		Assert.Equal(before, Res);
		Assert.Equal(1, At(0).Level);
		Assert.Contains("\"Not enough resources: 5 crystals\"", Show("/UI/root/buildingInfo_panel"));
	}

	// the path rule: what is behind a blocker can't be reached; clearing the blocker for its price opens the road.
	// The bubble (its own work) and the stone (the Blocker work) go; the broken bridge (Blocker, 12 wood 8 food) is mended and stays.
	[Theory]
	[InlineData(3, 12, new[] { 0, 0, 0, 5 }, 0, 2)]	// BlockerBubble, a tree behind it
	[InlineData(18, 19, new[] { 0, 5, 0, 0 }, 3, 5)]	// BlockerStone (5 food), a water tower behind it
	[InlineData(20, 21, new[] { 12, 8, 0, 0 }, 2, 5)]	// BlockerBridge, a crystall mine over it
	public void ClearingABlockerOpensTheRoadBehindIt(int wp, int behindWp, int[] cost, int resource, int amount)
	{
		EnterLevel("L03", tips: false);
		Building behind = At(behindWp), blocker = At(wp);
		// Wood set to 20 covers the bridge's 12.
		LevelController.instance.treeResource = 20;	// arrange: wood enough for the bridge
		int[] before = Res;
		ClickOn(behind);
		// Behind the blocker, the click sends nobody.
		Assert.Equal(Worker.UnitState.Wait, Workers[0].CurrentState);
		Assert.NotEqual(Building.ReachableType.reachable, behind.reachableType);

		ClickOn(blocker);
		// The price is taken index by index: for the bridge, {12, 8, 0, 0} comes off wood and
		// food.
		int[] paid = before.Select((r, i) => r - cost[i]).ToArray();
		Assert.Equal(paid, Res);
		// Bubble and stone are gone when done (a destroyed object compares false); the bridge
		// stays, at level 1.
		RunUntil(() => (!blocker || blocker.Level == 1) && AllHome, 30);
		Assert.Equal(blocker is BlockerBridge, (bool)blocker);

		ClickOn(behind);
		RunUntil(() => AllHome, 30);
		Assert.Equal(Plus(paid, resource, amount), Res);
	}

	// the path rule: the broken bridge (10 wood) closes the road to the berry bush behind it; repaired, it opens it.
	[Fact]
	public void RepairingTheBridgeOpensTheRoadOverIt()
	{
		EnterLevel("L03", tips: false);
		Building bridge = At(16), food = At(17);
		int[] before = Res;
		ClickOn(food);
		Assert.Equal(Worker.UnitState.Wait, Workers[0].CurrentState);

		ClickOn(bridge);
		// The repair's 10 wood is paid at the click.
		Assert.Equal(new[] { before[0] - 10, before[1], before[2], before[3] }, Res);
		RunUntil(() => bridge.Level == 1, 30);
		RunUntil(() => AllHome, 30);

		ClickOn(food);
		RunUntil(() => AllHome, 30);
		// The berry bush gives 2 food.
		Assert.Equal(new[] { before[0] - 10, before[1] + 2, before[2], before[3] }, Res);
		Assert.Null(At(17));
	}

	// a neutral object (the dam, 20 food a level) is repaired by a worker: its level rises.
	[Fact]
	public void RepairingTheDamRaisesItsLevel()
	{
		EnterLevel("L03", tips: false);
		Building dam = At(11);
		// 25 food covers the dam's 20.
		LevelController.instance.foodResource = 25;	// arrange: enough food
		int[] before = Res;
		ClickOn(dam);
		Assert.Equal(new[] { before[0], before[1] - 20, before[2], before[3] }, Res);
		RunUntil(() => dam.Level == 1, 30);
		RunUntil(() => AllHome, 30);
		// The work brings nothing back and takes nothing more.
		Assert.Equal(new[] { before[0], before[1] - 20, before[2], before[3] }, Res);
	}

	// a neutral object's price and picture: the old road (L28, NeutralMostovaya) is paid (20 wood) when the worker goes, and paved
	// it fades from broken to paved.
	[Fact]
	public void PavingTheOldRoadIsPaidAndShowsItPaved()
	{
		EnterLevel("L28", tips: false);
		Building road = At(5);
		int[] before = Res;
		ClickOn(road);
		Assert.Equal(Plus(before, 0, -20), Res);
		RunUntil(() => road.Level == 1 && AllHome, 30);
		// Two seconds for the fade from broken to paved.
		Player.Run(2);
		Assert.NotNull(Player.Find("/LevelController/BuildingsController/neutralmostovaya(Clone)/Worked"));
		Assert.Null(Player.Find("/LevelController/BuildingsController/neutralmostovaya(Clone)/Broken"));
	}

	// the market takes 5 crystalls and the worker brings home 5 of the market's resource (food).
	[Fact]
	public void TheMarketExchangesCrystallsForItsResource()
	{
		EnterLevel("L03", tips: false);
		int[] before = Res;
		ClickOn(At(10));
		// The 5 crystalls are taken at the click; the food comes with the worker.
		Assert.Equal(new[] { before[0], before[1], before[2] - 5, before[3] }, Res);
		RunUntil(() => AllHome, 30);
		Assert.Equal(new[] { before[0], before[1] + 5, before[2] - 5, before[3] }, Res);
	}

	// The cost rule: with too little food the dam sends nobody and takes nothing.
	[Fact]
	public void AJobThatCostsMoreThanThereIsIsRefusedWithoutPayment()
	{
		EnterLevel("L03", tips: false);
		Building dam = At(11);
		LevelController.instance.foodResource = 10;	// arrange: too little food for the dam (20)
		int[] before = Res;
		ClickOn(dam);
		Assert.Equal(Building.ReachableType.noresouces, dam.reachableType);
		Assert.Equal(before, Res);
		// Eight seconds more show the refused job is not done later either.
		Player.Run(8);
		Assert.True(AllHome);
		Assert.Equal(0, dam.Level);
		Assert.Equal(before, Res);
	}

	// the queue and its marks: with the only worker busy, a click queues the job and a flag over the building shows its place
	// in the queue. A job queued on an idle building (the well) is paid then and done later, unpaid again; a second click on
	// the building the worker walks to (the sawmill) queues its upgrade, paid at the upgrade's price when the worker takes it.
	[Fact]
	public void AJobClickedWhileTheWorkerIsBusyIsPaidThenDoneLater()
	{
		EnterLevel("L03", tips: false);
		Building sawmill = At(8), well = At(9);
		LevelController.instance.treeResource = 20;	// arrange: enough for two repairs and an upgrade
		LevelController.instance.crystallResource = 20;
		int[] before = Res;
		// The second click on the sawmill, while the worker heads there, queues its upgrade.
		ClickOn(sawmill);
		ClickOn(sawmill);
		ClickOn(well);
		Assert.True(UnitsController.instance.IsBuildingInStack(sawmill));
		Assert.True(UnitsController.instance.IsBuildingInStack(well));
		// The upgrade is not paid yet, only the two repairs.
		Assert.Equal(new[] { before[0] - 8, before[1], before[2] - 8, before[3] }, Res);	// the two repairs: 4 wood, 4 crystalls each
		// The flag's number is the job's place in the queue, counted from 1.
		Assert.Equal("icon_check\n  flag\n    num \"1\"\n", Mark(sawmill));
		Assert.Equal("icon_check\n  flag\n    num \"2\"\n", Mark(well));

		RunUntil(() => !UnitsController.instance.IsBuildingInStack(sawmill), 30);
		// The upgrade is paid when the worker takes it: 8 + 5 = 13 of each.
		Assert.Equal(new[] { before[0] - 13, before[1], before[2] - 13, before[3] }, Res);	// the upgrade: 5 wood, 5 crystalls
		// The well moves up to first.
		Assert.Equal("icon_check\n  flag\n    num \"1\"\n", Mark(well));

		RunUntil(() => sawmill.Level == 2 && well.Level == 1, 40);
		RunUntil(() => AllHome, 30);
		Assert.False(UnitsController.instance.IsBuildingInStack(well));
		// The queued well is not paid twice.
		Assert.Equal(before[2] - 13, LevelController.instance.crystallResource);
	}

	// what shows over a building: the check of a unit on its way, or the flag and number of a queued job
	static string Mark(Building b) => Show("/LevelController/BuildingsController/" + b.name + "/icon_check");

	// Manager: no worker free for 15 s of the level (a job waiting in the queue keeps one busy); one idle at home starts the count again.
	[Fact]
	public void ManagerIsGivenOnlyOnceTheWorkersHaveBeenBusyFifteenSeconds()
	{
		EnterLevel("L03", tips: false);
		// Sixteen idle seconds give no Manager; only busy workers count.
		Player.Run(16);
		Assert.Equal(0, Achievements.instance.Scores["Alice"].Manager);
		// Three jobs back to back keep the one worker busy past 15 s.
		ClickOn(At(4));
		ClickOn(At(5));
		ClickOn(At(8));
		RunUntil(() => AllHome, 60);
		Assert.Equal(1, Achievements.instance.Scores["Alice"].Manager);
	}
}

// The level's rules (L04: a tree and a berry bush to clear, 60 s, 50 s in expert mode; a bonus bar of 10 s: speed, freeze,
// incpickup, worker, renew at 20..100 %): the tasks and the win, the clock and the loss, the stars, the bonuses.
public class LevelRulesTests : LevelTest
{
	static bool Won => windowWinner.instance.windowState == WindowState.opened;
	static bool Lost => windowLooser.instance.windowState == WindowState.opened;

	// the task's done mark on the task list
	static bool TaskDone(int n) => Player.Find("/UI/root/tasks/" + n + "/done");

	void Collect(int wp)
	{
		ClickOn(At(wp));
		RunUntil(() => AllHome, 30);
	}

	// a click on the n-th bonus of the bar once the bar has reached it
	void UseBonus(int n)
	{
		// Bonus n is at index n-1 of the bar. The 15 s limit is longer than the whole 10 s bar.
		RunUntil(() => BonusController.instance.Bonuses[n - 1].available, 15);
		Click("/UI/root/bonus_panel/back/fill/bon" + n);
	}

	// each task is marked done when it happens; with the last one the workers rejoice and the winner window opens with the stars.
	[Fact]
	public void DoingAllTheTasksWinsTheLevelWithStars()
	{
		EnterLevel("L04", tips: false);
		Assert.Contains("\"Cut the tree\"", Show("/UI/root/tasks/1"));
		Collect(2);
		Assert.True(TaskDone(1));
		Assert.False(TaskDone(2));
		// Four seconds more: one task done is not a win.
		Player.Run(4);
		Assert.False(Won);

		Collect(3);
		Assert.True(TaskDone(2));
		RunUntil(() => Won, 10);
		Assert.Equal(3, windowWinner.instance.stars);
		// 40 + 40 for the two, 400 for three stars, 20 for the full altar left on the map
		Assert.Contains("500", Show("/UI_windows/windowWinner/window/header/score"));
		Player.Run(3);
		foreach (string star in new[] { "01", "02", "03" }) Assert.True(Player.Find("/UI_windows/windowWinner/window/content/Stars/" + star));
		// The map keeps the stars won for L04.
		Assert.Equal(3, MapController.instance.Locations.First(l => l.name == "L04").stars);
	}

	// the level started again from the in-game menu while the workers rejoice: the win does not come over the new start
	[Fact]
	public void AReplayWhileTheWorkersRejoiceGivesNoWin()
	{
		EnterLevel("L04", tips: false);
		Collect(2);
		ClickOn(At(3));
		// The replay comes while AnimHappy holds, after the last task is done but before the
		// winner window.
		RunUntil(() => UnitsController.instance.AnimHappy, 10);
		Click("/UI/root/resources_panel/btnPause");
		Player.Run(1);
		Click("/UI_windows/windowInGameMenu/window/content/button_replay");
		Enter();
		// Five seconds on the new start, for a late win to show.
		Player.Run(5);
		Assert.False(Won);
	}

	// iUI.CalculateStars: 3 stars with at least half of the time left (stars3 50), 2 with a quarter (stars2 25), else 1.
	[Theory]
	[InlineData(27, 2)]	// won at about 37 s of 60: 38 % left
	[InlineData(42, 1)]	// about 52 s: 13 % left
	public void TheStarsFollowTheTimeLeft(float wait, int stars)
	{
		EnterLevel("L04", tips: false);
		Collect(2);
		Player.Run(wait);
		Collect(3);
		RunUntil(() => Won, 10);
		Assert.Equal(stars, windowWinner.instance.stars);
	}

	// when the clock reaches the limit (60 s; 50 s counted 1.15 times faster in expert mode) the level is lost; the looser
	// window's Replay starts it again, its Ok goes back to the map.
	[Theory]
	[InlineData(2, 60f, "button_replay")]
	[InlineData(3, 50f / 1.15f, "button_ok")]
	public void TheLevelIsLostWhenItsTimeRunsOut(int mode, float limit, string button)
	{
		EnterLevel("L04", mode, tips: false);
		// Three seconds before the limit it is not yet lost; the loss comes within the next five.
		// In expert mode, 50 / 1.15 is about 43.5 s of play.
		Player.Run(limit - 3);
		Assert.False(Lost);
		RunUntil(() => Lost, 5);
		// The loss pauses the game.
		Assert.True(iUI.instance.IsPaused());
		Assert.False(Won);
		Assert.Contains("Time is up", Show("/UI_windows/windowLooser"));

		Click("/UI_windows/windowLooser/window/footer/" + button);
		Player.Run(8);
		if (button == "button_replay")
		{
			Assert.Equal(WindowState.opened, windowBriffing.instance.windowState);
			// Replay starts the clock again from 0, behind the briefing.
			Assert.Equal(0, LevelController.instance.LevelTime);
		}
		else
		{
			Assert.True(Player.Find("/MapController/Screen"));
			// Ok unloads the level and shows the map.
			Assert.False(iUI.instance.LevelLoaded);
		}
	}

	// relaxed mode (1): no clock, no loss, and the win gives no stars
	[Fact]
	public void TheRelaxedModeHasNoClockAndNoStars()
	{
		EnterLevel("L04", 1, tips: false);
		float start = LevelController.instance.LevelTime;
		Player.Run(70);
		// The clock does not move at all.
		Assert.Equal(start, LevelController.instance.LevelTime);
		Assert.False(Lost);
		Collect(2);
		Collect(3);
		RunUntil(() => Won, 10);
		Assert.Equal(0, windowWinner.instance.stars);
	}

	// the bar fills with the level's time; the speed bonus, once reached and clicked, makes the workers walk twice as fast
	[Fact]
	public void TheSpeedBonusFromTheBarMakesTheWorkersQuicker()
	{
		EnterLevel("L04", tips: false);
		// The bar starts empty, so the first bonus is not there at once.
		Assert.False(BonusController.instance.Bonuses[0].available);
		UseBonus(1);
		Assert.True(BonusController.instance.IsActiveBonus(BonusController.BonusType.speed));
		ClickOn(At(2));
		Player.Run(2);	// 800 units to the tree: 3.2 s at a walk
		Assert.Null(At(2));
	}

	// the freeze bonus stops the clock while it lasts
	[Fact]
	public void TheFreezeBonusStopsTheClock()
	{
		EnterLevel("L04", tips: false);
		UseBonus(2);
		float t = LevelController.instance.LevelTime;
		Player.Run(10);
		// Ten seconds pass with the clock still.
		Assert.Equal(t, LevelController.instance.LevelTime);
	}

	// incpickup: a worker carries twice as much
	[Fact]
	public void TheIncPickupBonusDoublesWhatAWorkerCarries()
	{
		EnterLevel("L04", tips: false);
		UseBonus(3);
		Collect(2);
		Assert.Equal(4, LevelController.instance.treeResource);
	}

	// worker: one more worker while it lasts
	[Fact]
	public void TheWorkerBonusGivesAnotherWorkerForAWhile()
	{
		EnterLevel("L04", tips: false);
		UseBonus(4);
		Player.Run(1);
		Assert.Equal(2, Workers.Length);
		// The extra worker leaves when the bonus ends.
		RunUntil(() => Workers.Length == 1, 30);
	}

	// renew: an empty altar is full again at once
	[Fact]
	public void TheRenewBonusFillsTheEmptyAltars()
	{
		EnterLevel("L04", tips: false);
		Collect(4);
		Assert.Equal(0, At(4).Level);
		UseBonus(5);
		// The altar is full at once, without a frame run.
		Assert.Equal(1, At(4).Level);
		Collect(4);
		Assert.Equal(4, LevelController.instance.treeResource);
	}
}
