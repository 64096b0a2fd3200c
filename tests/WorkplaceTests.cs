using System.Linq;
using UnityEngine;
using Xunit;

// The jobs at the buildings where a unit works its time (Workplace), in the shipped levels: a worker, Aerin or Mirtessa
// works there and comes home; the building rises a level or goes; the price is paid when the unit is sent, what Aerin
// brings is spent, what she finds is hers.
public class WorkplaceTests : InLevelTest
{
	/// <summary>
	/// A copy, so a snapshot taken earlier does not change along with the live array and can still
	/// be compared.
	/// </summary>
	static int[] Res => (int[])LevelController.instance.allResources.Clone();

	static bool AerinHome => UnitsController.instance.MyAerin.CurrentState == Aerin.UnitState.Wait;

	static bool WorkersHome => UnitsController.instance.Workers.All(w => w.CurrentState == Worker.UnitState.Wait);

	static string Balloon => Show("/UI/root/buildingInfo_panel");

	/// <summary>
	/// The score as the panel shows it; int.Parse throws if the text is not a whole number.
	/// </summary>
	static int Score => int.Parse(((tk2dTextMesh)Player.Find("/UI/root/resources_panel/score").GetComponent(typeof(tk2dTextMesh))).text);

	// L20: a worker mends the parents' house for nothing; Aerin comes only with the potion and the key, twice, paid each
	// time, and spends them at the last visit
	[Fact]
	public void AWorkerMendsTheParentsHouseThenAerinBringsThePotionAndTheKeyTwice()
	{
		EnterLevel("L20");
		Building parents = Get("NeutralParents");
		int[] before = Res;
		ClickOn(parents);
		Assert.Contains("\"Parents' house\"", Balloon);
		RunUntil(() => parents.Level == 1 && WorkersHome);
		// The worker's repair took no resources.
		Assert.Equal(before, Res);
		ClickOn(parents);
		Player.Run(1);
		// Without the potion and the key, the click sends nobody.
		Assert.True(AerinHome);
		foreach (string item in new[] { "ItemKey", "ItemPotion" })
		{
			ClickOn(Get(item));
			RunUntil(() => !Get(item) && AerinHome);
		}
		ClickOn(parents);
		// The price is taken when Aerin is sent, before the job ends: 10, 20 and 20 from the last
		// three resources, none from the first.
		Assert.Equal(new[] { before[0], before[1] - 10, before[2] - 20, before[3] - 20 }, Res);
		RunUntil(() => parents.Level == 2 && AerinHome);
		// The first visit leaves both items with her.
		Assert.True(Inventory.instance.Get("key") && Inventory.instance.Get("potion2"));
		ClickOn(parents);
		// Paid a second time, so the totals are twice the first: 20, 40 and 40.
		Assert.Equal(new[] { before[0], before[1] - 20, before[2] - 40, before[3] - 40 }, Res);
		RunUntil(() => parents.Level == 3 && AerinHome);
		// The last visit uses up both items.
		Assert.Equal(0, Inventory.instance.GetItemsCount());
	}

	// L19: once the workers have mended her house, Mirtessa heals the leaf a level a visit, going home between (her house
	// is no heal of hers); her spells and Aerin's on the mushrooms count for the wizard; the roots that Aerin clears go,
	// for their score
	[Fact]
	public void MirtessaHealsTheLeafThreeTimesAndAerinsSpellsCount()
	{
		EnterLevel("L19");
		Building house = Get("MirtessaPlace"), leaf = Get("NeutralLeaf");
		ClickOn(house);
		RunUntil(() => UnitsController.instance.MyMirtessa && WorkersHome);
		for (int level = 1; level <= 3; level++)
		{
			ClickOn(leaf);
			// RunUntil finishes within the same pass, so the lambda reads this pass's level.
			RunUntil(() => leaf.Level == level && UnitsController.instance.MyMirtessa.CurrentState == Mirtessa.UnitState.Wait);
		}
		// Mirtessa's visits raised only the leaf; her house stays at the level the workers gave
		// it.
		Assert.Equal(1, house.Level);
		Assert.Equal(3, Achievements.instance.Scores["Alice"].wizard);
		// After the third visit neither the house nor the leaf sends anyone.
		ClickOn(house);
		ClickOn(leaf);
		Assert.Contains("\"The leaf is green again.\"", Balloon);

		ClickOn(Get("NeutralMushrooms"));
		RunUntil(() => Get("NeutralMushrooms").Level == 1 && AerinHome);
		// Aerin's spell on the mushrooms adds to Mirtessa's three.
		Assert.Equal(4, Achievements.instance.Scores["Alice"].wizard);
		ClickOn(Get("NeutralMushrooms"));
		Player.Run(1);
		// A second click at the mushrooms sends nobody.
		Assert.True(AerinHome);
		Building roots = Get("NeutralRoots");
		int score = Score;
		ClickOn(roots);
		RunUntil(() => !roots && AerinHome);
		// Clearing the roots is worth 100 points.
		Assert.Equal(score + 100, Score);
	}

	// L34: Aerin gets a torch at the brazier and tea at the tavern, each only while she has none; a worker stacks the hay,
	// and she sets it on fire with both
	[Fact]
	public void TheTorchAndTheTeaSetTheHaystackOnFire()
	{
		EnterLevel("L34");
		Building haystack = Get("NeutralSnop");
		ClickOn(haystack);
		RunUntil(() => haystack.Level == 1 && WorkersHome);
		foreach (string giver in new[] { "NeutralJarovnya", "NeutralTavern" })
		{
			ClickOn(Get(giver));
			RunUntil(() => Get(giver).WaitingFor == null && AerinHome);
			ClickOn(Get(giver));
			Player.Run(1);
			// While she holds this giver's item, a second click sends nobody.
			Assert.True(AerinHome);
		}
		Assert.Equal(2, Inventory.instance.GetItemsCount());
		ClickOn(haystack);
		RunUntil(() => haystack.Level == 2 && AerinHome);
		Assert.Equal(0, Inventory.instance.GetItemsCount());
	}

	// L38: the two lenses and the frame, each shown among the glasses' parts, make the glasses; with them the mole goes
	[Fact]
	public void TheLensesAndTheFrameMakeTheGlassesThatTheMoleWants()
	{
		EnterLevel("L38");
		Building mole = Get("BlockerMole");
		foreach (string part in new[] { "ItemGlasses_g1", "ItemGlasses_g2", "ItemGlasses_op" })
		{
			Assert.False(Inventory.instance.Get("glasses"));
			ClickOn(mole);
			Player.Run(1);
			Assert.True(AerinHome);
			ClickOn(Get(part));
			RunUntil(() => windowItemMulty.instance.windowState == WindowState.opened);
			Assert.Contains("\"Glasses\"", Show("/UI_windows/windowItemMulty"));
			// Drops "Item" and lowers the case, e.g. "ItemGlasses_g1" becomes "glasses_g1", the
			// child showing that part.
			Assert.NotNull(Player.Find("/UI_windows/windowItemMulty/window/content/glasses/Front/" + part.Substring(4).ToLower()));
			Click("/UI_windows/windowItemMulty/window/footer/button_ok");
			RunUntil(() => windowItemMulty.instance.windowState == WindowState.closed && AerinHome);
		}
		Assert.True(Inventory.instance.Get("glasses"));
		ClickOn(mole);
		RunUntil(() => !mole && AerinHome);
		Assert.Equal(0, Inventory.instance.GetItemsCount());
	}

	// L17: the workers mend the pirates' houses; the village is given once the last of them stands
	[Fact]
	public void ThePirateVillageIsGivenWhenItsLastHouseIsMended()
	{
		EnterLevel("L17");
		Building[] houses = BuildingsController.instance.Buildings.Where(b => b is NeutralL05cePiratHouse).ToArray();
		for (int i = 0; i < houses.Length; i++)
		{
			// The village is not given while any house is still unmended.
			Assert.Equal(0, Achievements.instance.Scores["Alice"].Village);
			ClickOn(houses[i]);
			// RunUntil finishes within the same pass, so the lambda reads this pass's index.
			RunUntil(() => houses[i].Level == 1 && WorkersHome);
		}
		Assert.Equal(1, Achievements.instance.Scores["Alice"].Village);
	}

	// L16: the snail waits until its place has a leaf; sent off, it crawls to the point beside its place. The pickups are
	// no tasks: the leaf picked last and the scarecrow dressed with all three parts come before the win
	[Fact]
	public void TheSnailCrawlsToItsPlaceOnceItHasALeaf()
	{
		EnterLevel("L16");
		Building snail = Get("NeutralSnail"), place = Get("NeutralSnailPlace");
		ClickOn(snail);
		Player.Run(1);
		Assert.True(AerinHome);
		foreach (string item in new[] { "Item_Scarecrow_Pumpkin", "Item_Scarecrow_Rag", "Item_Scarecrow_Rake", "Item_Leaf" })
		{
			ClickOn(Get(item));
			RunUntil(() => !Get(item) && AerinHome);
		}
		// Picking the items up finishes neither task.
		Assert.False(Tasks.instance.GetTask(0).done || Tasks.instance.GetTask(1).done);
		ClickOn(place);
		RunUntil(() => place.Level == 1 && AerinHome);
		// The place takes the leaf from the inventory.
		Assert.False(Inventory.instance.Get("leaf"));
		ClickOn(snail);
		RunUntil(() => snail.Level == 1, 60);
		// The snail stops at the first waypoint joined to its place's point, not at the place
		// itself.
		Assert.Equal(place.ConnectedPoint.ConnectedWayPoints[0], snail.ConnectedPoint);
		Assert.True(Tasks.instance.GetTask(1).done);
		// Nothing has triggered the happy animation before the scarecrow is dressed.
		Assert.False(UnitsController.instance.AnimHappy);
		ClickOn(Get("NeutralScarecrow"));
		RunUntil(() => UnitsController.instance.AnimHappy);
		Assert.Equal(1, Get("NeutralScarecrow").Level);
	}

	// L14: a worker mends a druids' altar for its price; mended, a click sends nobody and takes nothing
	[Fact]
	public void AMendedDruidsAltarTakesNoWorkerAgain()
	{
		EnterLevel("L14");
		Building altar = Get("NeutralDruidsAltar1");
		int crystals = LevelController.instance.crystallResource;
		ClickOn(altar);
		RunUntil(() => altar.Level == 1 && WorkersHome);
		ClickOn(altar);
		Player.Run(1);
		Assert.True(WorkersHome);
		// Only the first repair was paid: the second click took nothing.
		Assert.Equal(crystals - 5, LevelController.instance.crystallResource);
	}

	// L13: the snow on the slope comes down only when the pit beside it is filled; then a worker clears it
	[Fact]
	public void TheAvalancheComesDownWhenThePitBesideItIsFilled()
	{
		EnterLevel("L13");
		Building snow = Get("NeutralSnow"), pit = Get("BlockerPit");
		ClickOn(snow);
		// Before the pit is filled, a click at the snow sends nobody.
		Assert.Null(snow.WaitingFor);
		ClickOn(pit);
		RunUntil(() => !pit && WorkersHome);
		// Filling the pit brings the snow down, which shows as the Broken/snow child.
		Assert.NotNull(Player.Find("/LevelController/BuildingsController/" + snow.name + "/Broken/snow"));
		ClickOn(snow);
		RunUntil(() => snow.Level == 1 && WorkersHome);
	}
}
