/*
 * Tests the heroes' jobs inside levels, each entered as a player would through EnterLevel, then
 * driven by clicks on building colliders and frame runs. InLevelTest adds two helpers: Get finds a
 * level building by the short name of its type, skipping destroyed ones, and Logged captures what
 * the game wrote on the console during an action. Most checks compare resources before and after a
 * click, which gives each job's price, and then read the heroes' states and positions, the
 * inventory, the tasks and the achievement scores.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A level entered the player's way, and its buildings (the helpers of the tests of the jobs inside a level).
public abstract class InLevelTest : GameTest
{
	// what the game wrote on its console (Unity's log) while the action ran
	protected static string Logged(System.Action action)
	{
		// Console.Out is swapped for a string writer and put back in finally, so an assertion
		// failing inside the action never leaves the console redirected.
		var log = new System.IO.StringWriter();
		var was = System.Console.Out;
		System.Console.SetOut(log);
		try { action(); } finally { System.Console.SetOut(was); }
		return log.ToString();
	}

	/// <summary>
	/// Only an exact runtime type name matches, so a subclass does not answer to its base's name;
	/// the b check skips destroyed buildings, and null when none is left lets tests see a building
	/// gone.
	/// </summary>
	protected static Building Get(string type) =>
		BuildingsController.instance.Buildings.FirstOrDefault(b => b && b.GetType().Name == type);
}

// The heroes' jobs inside a level: Aerin picks items up, uses them, casts her spell; Mirtessa heals; the gryphon attacks.
public class HeroTests : InLevelTest
{
	[Fact]
	public void AerinPicksUpAnEggIntoTheInventory()
	{
		EnterLevel("L07");
		Aerin aerin = UnitsController.instance.MyAerin;
		Assert.Equal(Aerin.UnitState.Wait, aerin.CurrentState);
		// Food is read before the click, so the 5 the pickup costs shows as a difference.
		int food = LevelController.instance.foodResource;
		ClickOn(Get("ItemEgg"));
		Player.Run(1);
		Assert.Equal(Aerin.UnitState.Walk, aerin.CurrentState);
		Player.Run(15);
		Assert.Null(Get("ItemEgg"));
		// Inventory.Get reads as true while the item is held.
		Assert.True(Inventory.instance.Get("egg"));
		Assert.Equal(food - 5, LevelController.instance.foodResource);
		Assert.Equal(Aerin.UnitState.Wait, aerin.CurrentState);
		// The first task is done, its done mark is in the task panel, and the inventory holds one
		// item object.
		Assert.True(Tasks.instance.GetTask(0).done);
		Assert.NotNull(Player.Find("/UI/root/tasks/1/done"));
		Assert.Equal(1, Inventory.instance.transform.childCount);
	}

	[Fact]
	public void AerinPutsTheEggIntoTheNestOnlyOnceSheHasIt()
	{
		EnterLevel("L07");
		Aerin aerin = UnitsController.instance.MyAerin;
		Building nest = Get("NeutralNest");
		Assert.NotNull(nest.transform.FindChild("icons/icon_task"));	// the task's mark over the nest
		// Clicked before Aerin has the egg, the nest gives her no job and she keeps waiting.
		ClickOn(nest);
		Player.Run(2);
		Assert.Equal(Aerin.UnitState.Wait, aerin.CurrentState);
		ClickOn(Get("ItemEgg"));
		Player.Run(15);
		int tree = LevelController.instance.treeResource;
		ClickOn(nest);
		Player.Run(1);
		Assert.Equal(Aerin.UnitState.Walk, aerin.CurrentState);
		// The nest's price of 5 trees is taken when her walk starts, not when the job ends.
		Assert.Equal(tree - 5, LevelController.instance.treeResource);
		Player.Run(20);
		// The egg is used up: the nest is at level 1, the inventory is empty, the second task is
		// done and the task icon is gone.
		Assert.Equal(1, nest.Level);
		Assert.False(Inventory.instance.Get("egg"));
		Assert.Equal(0, Inventory.instance.transform.childCount);
		Assert.True(Tasks.instance.GetTask(1).done);
		Assert.Null(nest.transform.FindChild("icons/icon_task"));
		Assert.Equal(Aerin.UnitState.Wait, aerin.CurrentState);
	}

	[Fact]
	public void TheThreePartsOfTheStaffMakeTheStaffInTheInventory()
	{
		EnterLevel("L07");
		for (int n = 1; n <= 3; n++)
		{
			Assert.False(Inventory.instance.Get("staff"));
			ClickOn(Get("ItemStaff" + n));
			Player.Run(15);
			Assert.Equal(WindowState.opened, windowItemMulty.instance.windowState);
			Assert.Contains("Magic staff", Show("/UI_windows/windowItemMulty"));
			// Each part opens the staff's window showing pictures 1 to n of the parts found so
			// far; after the second part staff1 and staff2 show and staff3 does not.
			for (int i = 1; i <= 3; i++)	// the pictures of the parts found so far
				Assert.Equal(i <= n, (bool)Player.Find("/UI_windows/windowItemMulty/window/content/staff/Front/staff" + i));
			Click("/UI_windows/windowItemMulty/window/footer/button_ok");
			Player.Run(2);
			Assert.Equal(WindowState.closed, windowItemMulty.instance.windowState);
		}
		// The three parts end as one item, the staff.
		Assert.True(Inventory.instance.Get("staff"));
		Assert.Equal(1, Inventory.instance.GetItemsCount());
		Assert.True(Tasks.instance.GetTask(2).done);
	}

	[Fact]
	public void AerinAwayOnAJobTakesNoOtherUntilSheIsFree()
	{
		EnterLevel("L07");
		Aerin aerin = UnitsController.instance.MyAerin;
		Building egg = Get("ItemEgg"), ivy = Get("NeutralBigIvy");
		ClickOn(egg);
		Player.Run(0.5f);
		int water = LevelController.instance.waterResource;
		// While she walks to the egg, the ivy click is refused outright: it is not queued, no unit
		// is waiting for it and no water is taken.
		ClickOn(ivy);
		Player.Run(0.5f);
		// Her target stays the egg's waypoint.
		Assert.Equal(egg.ConnectedPoint, aerin.targetPosition);
		Assert.Null(ivy.WaitingFor);
		Assert.False(UnitsController.instance.IsBuildingInStack(ivy));
		Assert.Equal(water, LevelController.instance.waterResource);
		Player.Run(15);
		Assert.Equal(Aerin.UnitState.Wait, aerin.CurrentState);
		Assert.True(ivy);
		// Once she is free, the same click is accepted: she is assigned to the ivy and 8 water is
		// paid.
		ClickOn(ivy);
		Player.Run(0.5f);
		Assert.Equal<Unit>(aerin, ivy.WaitingFor);
		Assert.Equal(water - 8, LevelController.instance.waterResource);
	}

	[Theory]
	[InlineData("ItemSeed", "windowItem", "seed", "Seed of the tree of life")]
	[InlineData("ItemPosoh4", "windowItem2", "posoh4", "Staff of the fourth crystal")]
	public void AFoundItemsWindowPutsItIntoTheInventoryOnOk(string type, string window, string id, string name)
	{
		EnterLevel("L07");
		ClickOn(Get(type));
		// The window object exists only while shown, so its presence is awaited for up to 20
		// seconds.
		RunUntil(() => Player.Find("/UI_windows/" + window + "/window") != null, 20);
		Player.Run(1);
		Assert.Null(Get(type));
		Assert.Contains("\"" + name + "\"", Show("/UI_windows/" + window));
		// Picking the item up removes the building, but the item goes into the inventory only on
		// Ok.
		Assert.False(Inventory.instance.Get(id));
		Click("/UI_windows/" + window + "/window/footer/button_ok");
		Player.Run(2);
		Assert.Null(Player.Find("/UI_windows/" + window + "/window"));
		Assert.True(Inventory.instance.Get(id));
	}

	[Fact]
	public void AerinsSpellClearsTheBigIvyForItsPrice()
	{
		EnterLevel("L07");
		Aerin aerin = UnitsController.instance.MyAerin;
		Building ivy = Get("NeutralBigIvy");
		int crystall = LevelController.instance.crystallResource, water = LevelController.instance.waterResource;
		ClickOn(ivy);
		Player.Run(1);
		// The spell's price, 3 crystals and 8 water, is paid within the first second.
		Assert.Equal(crystall - 3, LevelController.instance.crystallResource);
		Assert.Equal(water - 8, LevelController.instance.waterResource);
		RunUntil(() => aerin.CurrentState == Aerin.UnitState.Work, 10);
		Assert.Equal(Aerin.UnitState.Work, aerin.CurrentState);
		// She works standing on the ivy's waypoint.
		Assert.Equal(ivy.ConnectedPoint, aerin.currentPosition);
		Player.Run(15);
		Assert.False(ivy);
		Assert.Null(Get("NeutralBigIvy"));
		Assert.Equal(Aerin.UnitState.Wait, aerin.CurrentState);
	}

	[Fact]
	public void MirtessaComesToHerRepairedHouseAndHealsTheBigTree()
	{
		EnterLevel("L06");
		// Mirtessa does not exist until her house is repaired; she then appears at the house's
		// point.
		Assert.Null(UnitsController.instance.MyMirtessa);
		Building house = Get("MirtessaPlace"), tree = Get("NeutralBigTree");
		ClickOn(house);
		Player.Run(15);
		Assert.Equal(1, house.Level);
		Mirtessa mirtessa = UnitsController.instance.MyMirtessa;
		Assert.NotNull(mirtessa);
		Assert.Equal(house.ConnectedPoint, mirtessa.currentPosition);
		int water = LevelController.instance.waterResource;
		ClickOn(tree);
		Player.Run(0.5f);
		// The heal costs 20 water, paid at the click.
		Assert.Equal(water - 20, LevelController.instance.waterResource);
		RunUntil(() => mirtessa.CurrentState == Mirtessa.UnitState.Heal, 10);
		Assert.Equal(Mirtessa.UnitState.Heal, mirtessa.CurrentState);
		Assert.Equal(tree.ConnectedPoint, mirtessa.currentPosition);
		Player.Run(10);
		Assert.Equal(1, tree.Level);
		Assert.True(Tasks.instance.GetTask(0).done);
		Assert.Equal(Mirtessa.UnitState.Wait, mirtessa.CurrentState);
		// After healing she returns to her house's point.
		Assert.Equal(house.ConnectedPoint, mirtessa.currentPosition);
	}

	[Fact]
	public void TheGryphonOfTheRepairedGriffinDrivesTheTrollOffTheWay()
	{
		EnterLevel("L05");
		Building griffin = Get("Griffin"), troll = Get("BlockerMonster"), crystals = Get("RCrystall");
		// The troll blocks the workers' way to the crystals.
		Assert.False(UnitsController.instance.CanRun(crystals, typeof(Worker)));
		ClickOn(troll);
		Player.Run(1);
		// Clicking the troll before the griffin is repaired brings no gryphon.
		Assert.Null(UnitsController.instance.MyGryphon);
		ClickOn(griffin);
		Player.Run(15);
		Gryphon gryphon = UnitsController.instance.MyGryphon;
		Assert.NotNull(gryphon);
		Assert.Equal(Gryphon.UnitState.Idle, gryphon.CurrentState);
		int food = LevelController.instance.foodResource, crystall = LevelController.instance.crystallResource;
		ClickOn(troll);
		Player.Run(0.5f);
		Assert.Equal(Gryphon.UnitState.Fly, gryphon.CurrentState);
		// The attack costs 2 food and 4 crystals, paid as the gryphon takes off.
		Assert.Equal(food - 2, LevelController.instance.foodResource);
		Assert.Equal(crystall - 4, LevelController.instance.crystallResource);
		Player.Run(15);
		Assert.False(troll);
		Assert.True(Tasks.instance.GetTask(0).done);
		Assert.Equal(Gryphon.UnitState.Idle, gryphon.CurrentState);
		// The gryphon is back over the griffin's point, compared in x and y only.
		Assert.Equal((Vector2)griffin.ConnectedPoint.transform.position, (Vector2)gryphon.transform.position);
		Assert.True(UnitsController.instance.CanRun(crystals, typeof(Worker)));
		// Mirtessa, held behind the troll (MirtessaPlace2), goes home now that the way is free
		RunUntil(() => UnitsController.instance.MyMirtessa.CurrentState == Mirtessa.UnitState.Wait && !Get("MirtessaPlace2"));
		Assert.Equal(Get("MirtessaPlace").ConnectedPoint, UnitsController.instance.MyMirtessa.currentPosition);
	}

	[Fact]
	public void AHealAskedBeforeMirtessaComesIsPaidOnceAndDoneWhenSheComes()
	{
		EnterLevel("L06");
		Building house = Get("MirtessaPlace"), tree = Get("NeutralBigTree");
		int water = LevelController.instance.waterResource;
		// The captured output is checked for exceptions, because the queued heal runs only when
		// Mirtessa arrives.
		string log = Logged(() =>
		{
			ClickOn(tree);
			Player.Run(1);
			// The tree waits in the stack, and its 20 water is paid at once.
			Assert.True(UnitsController.instance.IsBuildingInStack(tree));
			Assert.Equal(water - 20, LevelController.instance.waterResource);
			// A second click on the queued tree takes nothing more.
			ClickOn(tree);
			Player.Run(1);
			Assert.Equal(water - 20, LevelController.instance.waterResource);
			ClickOn(house);
			// Twenty-five seconds cover the house's repair, Mirtessa's arrival and the queued
			// heal.
			Player.Run(25);
		});
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(1, tree.Level);
		Assert.False(UnitsController.instance.IsBuildingInStack(tree));
		Assert.Equal(water - 20, LevelController.instance.waterResource);
		Mirtessa mirtessa = UnitsController.instance.MyMirtessa;
		Assert.Equal(Mirtessa.UnitState.Wait, mirtessa.CurrentState);
		Assert.Equal(house.ConnectedPoint, mirtessa.currentPosition);
	}

	[Fact]
	public void PokingTheRabbitFiveTimesMakesAFriendOfTheForestButTheVillagerDoesNotCount()
	{
		EnterLevel("L07");
		Building rabbit = Get("NeutralAnimal"), villager = Get("NeutralHuman");
		AchievementScores scores = Achievements.instance.Scores[Players.instance.ActiveUser.name];
		int tree = LevelController.instance.treeResource;
		// Four rounds clicking both: the lowercase counter counts only the rabbit clicks (4),
		// while the TreeFriends achievement is still 0.
		for (int i = 0; i < 4; i++) { ClickOn(rabbit); ClickOn(villager); Player.Run(0.5f); }
		Assert.Equal(4, scores.treefriends);
		Assert.Equal(0, scores.TreeFriends);
		ClickOn(rabbit);
		Player.Run(1);
		// The fifth rabbit click gives the achievement.
		Assert.Equal(1, scores.TreeFriends);
		// Poking gives Aerin no job and costs nothing.
		Assert.Null(rabbit.WaitingFor);
		Assert.Null(villager.WaitingFor);
		Assert.Equal(Aerin.UnitState.Wait, UnitsController.instance.MyAerin.CurrentState);
		Assert.Equal(tree, LevelController.instance.treeResource);
	}

	[Fact]
	public void TheAquariumRidesToThePlaceClickedAlongTheWay()
	{
		EnterLevel("L07");
		Building place = Get("NeutralAquariumPlace");
		NeutralAquarium aquarium = (NeutralAquarium)Get("NeutralAquarium");
		// Waypoint 1 is the hub the aquarium rides through.
		WayPoint hub = WayPointsController.instance.GetByIndex(1);
		ClickOn(place);
		RunUntil(() => Vector2.Distance(aquarium.transform.position, hub.transform.position) < 10, 20);
		// state is 1 while it rides and returns to 0 once it has arrived.
		Assert.Equal(1, aquarium.state);
		RunUntil(() => aquarium.state == 0, 20);
		Assert.Equal(place.ConnectedPoint, aquarium.ConnectedPoint);
		Assert.True(Tasks.instance.GetTask(3).done);
		// With the aquarium on it, the place can no longer be reached.
		Assert.Equal(Building.ReachableType.notaccessable, place.TryReach());
	}

	[Fact]
	public void AerinOpensTheGoldenChestAndItsLeavesAreTheCapitals()
	{
		EnterLevel("L07", ce: true);
		Building chest = Get("ItemGoldLeaf");
		int leafs = iUI.instance.GoldLeafs;
		ClickOn(chest);
		Player.Run(1);
		Assert.Equal(Aerin.UnitState.Walk, UnitsController.instance.MyAerin.CurrentState);
		Player.Run(15);
		Assert.False(chest);
		// Leafs[5] records this chest as opened, and 100 leaves are added.
		Assert.True(CEController.instance.Leafs[5]);
		Assert.Equal(leafs + 100, iUI.instance.GoldLeafs);
		Assert.Equal(Aerin.UnitState.Wait, UnitsController.instance.MyAerin.CurrentState);

		// the map saves the game: at the next start the leaves are still the capital's
		Click("/UI/root/resources_panel/btnPause");
		// Pausing and leaving for the map saves the game before the rebuild.
		Player.Run(2);
		Click("/UI_windows/windowInGameMenu/window/content/button_map");
		Player.Run(8);
		// The game is rebuilt on the same folder with the Collector's Edition on; the Capital's
		// leaf counter text shows the sum.
		Scene.DataFolder(DataFolder);
		Scene.Build(true);
		Player.Run(10);
		Click("/MenuController/back/buttons/btn_capital");
		Player.Run(2);
		Assert.Equal((leafs + 100).ToString(), ((tk2dTextMesh)Player.Find("/Capital/back/ui/leafs/text").GetComponent(typeof(tk2dTextMesh))).text);
	}

	[Fact]
	public void TheMorphIsCaughtOnlyWhileItShowsAndTheSecretBookAtOnce()
	{
		EnterLevel("L07", ce: true);
		Building morph = Get("CEMorph"), book = Get("CEBook");
		tk2dSprite look = (tk2dSprite)morph.transform.FindChild("1").GetComponent(typeof(tk2dSprite));
		// Waits until the morph has faded almost away (alpha under 0.05); a click then catches
		// nothing.
		RunUntil(() => look.color.a < 0.05f, 15);
		ClickOn(morph);
		Player.Run(1);
		Assert.True(morph);
		Assert.False(CEController.instance.MorphObjects[2]);
		Assert.Equal(WindowState.closed, windowInfoMorph.instance.windowState);
		// Once it shows again (alpha over 0.5), the click catches it and sets this level's
		// MorphObjects[2].
		RunUntil(() => look.color.a > 0.5f, 15);
		ClickOn(morph);
		Player.Run(2);
		Assert.True(CEController.instance.MorphObjects[2]);
		Assert.False(morph);
		Assert.Equal(WindowState.opened, windowInfoMorph.instance.windowState);
		Click("/UI_windows/windowInfoMorph/window/footer/button_ok");
		Player.Run(1);
		ClickOn(book);
		Player.Run(2);
		// The book is caught at once: CollectObjects[6], with its picture shown in the morph
		// window.
		Assert.True(CEController.instance.CollectObjects[6]);
		Assert.False(book);
		Assert.NotNull(Player.Find("/UI_windows/windowInfoMorph/window/content/book"));
	}

	// L35: the lobster (BlockerOmar) sits on the road until Aerin has laid the seaweed in his place (NeutralOmarPlace);
	// then, asked by Aerin, he walks to the waypoint by it
	[Fact]
	public void TheLobsterGoesHomeOnlyOnceAerinHasLaidTheSeaweedInHisPlace()
	{
		EnterLevel("L35");
		BlockerOmar omar = (BlockerOmar)Get("BlockerOmar");
		Building place = Get("NeutralOmarPlace");
		ClickOn(Get("ItemSeaweed"));
		RunUntil(() => Inventory.instance.Get("seaweed"), 15);
		Player.Run(5);
		// Holding the seaweed is not enough; the lobster stays unreachable until his place is
		// laid.
		Assert.Equal(Building.ReachableType.nomirtessa, omar.TryReach());
		ClickOn(place);
		RunUntil(() => place.Level == 1, 20);
		Assert.False(Inventory.instance.Get("seaweed"));
		Player.Run(8);
		ClickOn(omar);
		RunUntil(() => omar.Level == 1, 30);
		// He ends at waypoint 5, the one by his place.
		Assert.Equal(5, omar.ConnectedPoint.index);
		Assert.True(Tasks.instance.GetTask(0).done);
	}

	// L38: the staff of the fifth crystal (ItemPosoh5) can be taken once Aerin has broken both chains that hold it, which
	// she can do only with the handle, for 10 food each; its window, with the staff's pieces so far, shows before the win
	[Fact]
	public void TheFifthStaffIsFreeToTakeOnceAerinHasBrokenBothChainsWithTheHandle()
	{
		EnterLevel("L38");
		ItemPosoh5 staff = (ItemPosoh5)Get("ItemPosoh5");
		Building[] chains = BuildingsController.instance.Buildings.Where(b => b is NeutralChains).ToArray();
		// The chains cannot be reached before Aerin holds the handle.
		Assert.Equal(Building.ReachableType.nomirtessa, chains[0].TryReach());
		ClickOn(Get("ItemHandle"));
		RunUntil(() => Inventory.instance.Get("handle") && UnitsController.instance.MyAerin.CurrentState == Aerin.UnitState.Wait, 30);
		int food = LevelController.instance.foodResource;
		// The chains are broken one at a time, and the staff stays unreachable until both are
		// broken.
		foreach (Building c in chains)
		{
			Assert.Equal(Building.ReachableType.nomirtessa, staff.TryReach());
			ClickOn(c);
			RunUntil(() => c.Level == 1 && UnitsController.instance.MyAerin.CurrentState == Aerin.UnitState.Wait, 30);
		}
		// Two chains at 10 food each cost 20.
		Assert.Equal(food - 20, LevelController.instance.foodResource);
		Assert.Equal(2, staff.chains);
		ClickOn(staff);
		RunUntil(() => windowItem2.instance.windowState == WindowState.opened, 20);
		Assert.Null(Get("ItemPosoh5"));
		Assert.True(Tasks.instance.GetTask(1).done);
		Assert.NotNull(Player.Find("/UI_windows/windowItem2/window/content/Front/posoh4"));
		// The win window stays closed until the item window's Ok is pressed.
		Player.Run(5);
		Assert.Equal(WindowState.closed, windowWinner.instance.windowState);
		Click("/UI_windows/windowItem2/window/footer/button_ok");
		RunUntil(() => windowWinner.instance.windowState == WindowState.opened);
		Assert.True(Inventory.instance.Get("posoh5"));
	}

	// L25: the locked gate (NeutralGate) opens only once Aerin has picked up its key, which it takes
	[Fact]
	public void TheLockedGateOpensOnlyOnceAerinHasItsKey()
	{
		EnterLevel("L25");
		Building gate = Get("NeutralGate");
		// The gate cannot be reached before the key is in the inventory; opening it uses the key
		// up.
		Assert.Equal(Building.ReachableType.nomirtessa, gate.TryReach());
		ClickOn(Get("ItemGateKey"));
		RunUntil(() => Inventory.instance.Get("gatekey") && UnitsController.instance.MyAerin.CurrentState == Aerin.UnitState.Wait);
		Assert.Null(Get("ItemGateKey"));
		ClickOn(gate);
		RunUntil(() => gate.Level == 1);
		Assert.False(Inventory.instance.Get("gatekey"));
		Assert.True(Tasks.instance.GetTask(1).done);
	}

	// L39: with the hard roots grown, the iron giant (MechaMonstro) sticks in them by its waypoint; the two full water
	// catapults hit it, and it walks on: the roots wither and the catapults are to be filled again
	[Fact]
	public void TheFullCatapultsHitTheIronGiantStuckInTheRoots()
	{
		EnterLevel("L39");
		while (windowTutorial.instance.windowState == WindowState.opened)	// the second and third tips follow the first
		{
			Click("/UI_windows/windowTutorial/window/header/button_x");
			Player.Run(1);
		}
		Building roots = Get("NeutralMechanoHardRoots");
		Building[] catapults = BuildingsController.instance.Buildings.Where(b => b is NeutralWaterCatapult).ToArray();
		// The roots come first, then each catapult twice in turn; each click waits for that
		// building's level to rise, so one job ends before the next click.
		foreach (Building b in new[] { roots, catapults[0], catapults[1], catapults[0], catapults[1] })
		{
			int level = b.Level;
			ClickOn(b);
			RunUntil(() => b.Level > level, 30);
		}
		// Within 40 seconds the roots wither back to level 0, the catapults are left at level 1
		// and the giant is at 0.
		RunUntil(() => roots.Level == 0, 40);
		Assert.Equal(0, roots.Level);
		Assert.Equal(new[] { 1, 1 }, catapults.Select(c => c.Level));
		Assert.Equal(0, Get("MechaMonstro").Level);
	}
}
