/*
 * Decides what an action on a building costs and which unit may perform it. GetBuildingCost asks
 * the building for a resource array through the first type or interface it matches.
 * IsEnoughResourcesForUpgrade, Diff and TakeResourcesForUpgrade read that array against the
 * LevelController totals in the order tree, food, crystall, water. ForMirtessa, ForGryphon,
 * ForWorker and ForAerin are chains of exact-type tests, each narrowed by a level or state rule,
 * and they answer whether that unit can act on the building now.
 */
using UnityEngine;

public partial class BuildingsController : MonoBehaviour {
	
	// ================ AUXILLARY
	
	public virtual int[] GetBuildingCost (Building b) {
		// Buildings whose next level would pass 3 have no cost, and NeutralCrakenAltarEmpty is
		// exempt from this cap. Example: Level 3 gives 4 > 3 and returns null.
		if (b.Level+1 > 3 && !(b as NeutralCrakenAltarEmpty))return null;
		
		int[] res = null;
		// The checks run in this order and the first match wins: Market, then IBlocker, then
		// INeutral, then NeutralStickKeeper. A building matching none of them yields null.
		if (b as Market) res = (b as Market).NeedToExchange();
		else if (b is IBlocker) res = (b as IBlocker).NeedToRemove();
		else if (b is INeutral) res = (b as INeutral).NeedToUpgrade();
		else if (b as NeutralStickKeeper) res = (b as NeutralStickKeeper).NeedToPickup();
		return res;
	}
	
	/// <summary>
	/// Returns false for a capped level or for a building with no cost, logging a message in the
	/// second case. Otherwise it returns true only if each stored resource covers its entry.
	/// Example: cost {10,0,5,0} with 12 tree and 4 crystall fails at the crystall check.
	/// </summary>
	public virtual bool IsEnoughResourcesForUpgrade (Building b) {
		LevelController lc = LevelController.instance;
		
		if (b.Level+1 > 3 && !(b as NeutralCrakenAltarEmpty))return false;
		
		int[] res = GetBuildingCost (b);
		if (res == null){Debug.Log("Здание не описано");return false;}
		
		// Indexes 0 to 3 are tree, food, crystall and water, so any cost array must have at least
		// four entries.
		if (lc.treeResource < res[0]) return false;
		if (lc.foodResource < res[1]) return false;
		if (lc.crystallResource < res[2]) return false;
		if (lc.waterResource < res[3]) return false;
		
		return true;
	}
	
	/// <summary>
	/// Subtracts each cost entry from the current stock, so a negative entry is a shortfall.
	/// Example: 12 tree against a cost of 10 gives 2, and 4 crystall against 5 gives -1. A null
	/// cost yields null.
	/// </summary>
	public virtual int[] Diff (int[] r) {
		LevelController lc = LevelController.instance;
		if (r == null) return null;
		int[] d = new int[4];
		
		d[0] = lc.treeResource - r[0];
		d[1] = lc.foodResource - r[1];
		d[2] = lc.crystallResource - r[2];
		d[3] = lc.waterResource - r[3];
		
		return d;
	}
	
	/// <summary>
	/// Spends nothing when resources are short or the building has no cost. Otherwise the cost is
	/// fetched again and passed to DelResources.
	/// </summary>
	public virtual void TakeResourcesForUpgrade (Building b) {
		if (!IsEnoughResourcesForUpgrade(b))return;
		
		LevelController.instance.DelResources(GetBuildingCost(b));
	}
	
	/// <summary>
	/// Every test compares GetType exactly, so subclasses of the listed types do not match. Each
	/// block runs only while result is still false, and a type match is then narrowed by its level
	/// rule. Most types here need Level 0; NeutralWaterCatapult allows levels 0 and 1, and
	/// NeutralLeaf allows 0 to 2.
	/// </summary>
	public virtual bool ForMirtessa (Building building) {
		Mirtessa _mirtessa = UnitsController.instance.MyMirtessa;
		
		// A type that matches but fails its level check sets result false and falls through to
		// tests it cannot match, so it ends false.
		bool result = (typeof(NeutralFlowerBush) == building.GetType());
		if (result){ result = (building.Level == 0);}
		if (!(result)){ result = (typeof(NeutralBigFlowerBush) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){ result = (typeof(BlockerDarkRoot) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){ result = (typeof(NeutralBigTree) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){ result = (typeof(NeutralTwistedRoots) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){ result = (typeof(NeutralHardRoots) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){ result = (typeof(NeutralMechanoHardRoots) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){ result = (typeof(NeutralWaterCatapult) == building.GetType());
		if (result){result = ( building.Level < 2);}}
		if (!(result)){ result = (typeof(NeutralLeaf) == building.GetType());
		if (result){result = (building.Level < 3);}}
		// NeutralBigCrystal belongs to Mirtessa only at Level 0; ForAerin takes it at Level 1.
		if (!(result)){ result = (typeof(NeutralBigCrystal) == building.GetType());
		if (result){result = (building.Level == 0);}}
		return result;
	}
	
	/// <summary>
	/// True for a BlockerMonster of any kind except Venus, and for any NeutralOgr, NeutralRedDragon
	/// or BlockerBigMonster whatever its level.
	/// </summary>
	public virtual bool ForGryphon (Building building) {
		bool result = (typeof(BlockerMonster) == building.GetType());
		if (result){result = (!(((BlockerMonster)building).CurrentMonsterType == BlockerMonster.MonsterType.Venus));}
		if (!(result)){result = (typeof(NeutralOgr) == building.GetType());}
		if (!(result)){result = (typeof(NeutralRedDragon) == building.GetType());}
		if (!(result)){result = (typeof(BlockerBigMonster) == building.GetType());}
		return result;
	}
	
	/// <summary>
	/// Worker eligibility, built as the same exact-type chain as ForMirtessa. Several types are
	/// split with ForAerin by level, so the worker takes one stage and Aerin the next, and the two
	/// sets must stay complementary when levels change.
	/// </summary>
	public virtual bool ForWorker (Building building) {
		
		// MainBuilding, Sawmill, Farm, Mine and Well are compared with the building's own
		// LevelMax, so a fully upgraded one is refused. Example: Level 2 with LevelMax 3 passes,
		// and Level 3 does not.
		bool result = (typeof(MainBuilding) == building.GetType());
		if (result){result = ( building.Level < building.LevelMax);}
		if (!(result)){ result = (typeof(Sawmill) == building.GetType());
		if (result){result = ( building.Level < building.LevelMax);}}
		if (!(result)){ result = (typeof(Farm) == building.GetType());
		if (result){result = ( building.Level < building.LevelMax);}}
		if (!(result)){ result = (typeof(Mine) == building.GetType());
		if (result){result = ( building.Level < building.LevelMax);}}
		if (!(result)){ result = (typeof(Well) == building.GetType());
		if (result){result = ( building.Level < building.LevelMax);}}
		// Warehouse, FishingPlace, MineLarge and WaterTower pass at any level.
		if (!(result)){ result = (typeof(Warehouse) == building.GetType());}
		if (!(result)){ result = (typeof(FishingPlace) == building.GetType());}
		if (!(result)){ result = (typeof(MineLarge) == building.GetType());}
		if (!(result)){ result = (typeof(WaterTower) == building.GetType());}
		
		// TreeOfLife goes to the worker at Level 0 only when Lenta is false. ForAerin takes the
		// Lenta-true case, so the two never both accept the same level-0 tree.
		if (!(result)){ result = (typeof(TreeOfLife) == building.GetType());
		if (result){result = (building.Level == 0);}
		if (result){result = (!((TreeOfLife)building).Lenta);}}
		
		// Resource nodes and Renewable pass at any level. typeof(Renewable) matches only an object
		// whose runtime type is exactly Renewable, not its subclasses.
		if (!(result)){ result = (typeof(RWater) == building.GetType());}
		if (!(result)){ result = (typeof(RFood) == building.GetType());}
		if (!(result)){ result = (typeof(RCrystall) == building.GetType());}
		if (!(result)){ result = (typeof(RTree) == building.GetType());}
		if (!(result)){ result = (typeof(Renewable) == building.GetType());}
		
		// Griffin passes only at Level 0.
		if (!(result)){ result = (typeof(Griffin) == building.GetType());
		if (result){result = (building.Level == 0);}}
		
		// These blockers pass at any level.
		if (!(result)){result = (typeof(BlockerStone) == building.GetType());}
		if (!(result)){result = (typeof(BlockerPit) == building.GetType());}
		if (!(result)){result = (typeof(BlockerMarsh) == building.GetType());}
		if (!(result)){result = (typeof(BlockerFire) == building.GetType());}
		if (!(result)){result = (typeof(BlockerBulkStone) == building.GetType());}
		if (!(result)){result = (typeof(BlockerBulkSticks) == building.GetType());}
		if (!(result)){result = (typeof(BlockerBigStone) == building.GetType());}
		if (!(result)){result = (typeof(BlockerBigStone2) == building.GetType());}
		if (!(result)){result = (typeof(BlockerBigCrystall) == building.GetType());}
		// The dam types pass at levels 0 to 2.
		if (!(result)){result = (typeof(NeutralDam) == building.GetType());
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralDam2) == building.GetType());
		if (result){result = (building.Level < 3);}}
		// Each druid altar type passes only at Level 0.
		if (!(result)){result = (typeof(NeutralDruidsAltar) == building.GetType());
		if (result){result = (building.Level == 0);}}
		
		if (!(result)){result = (typeof(NeutralDruidsAltar1) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralDruidsAltar2) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralDruidsAltar3) == building.GetType());
		if (result){result = (building.Level == 0);}}
		
		
		// NeutralLighthouse is the worker's at levels 0 and 1 and Aerin's at Level 2.
		if (!(result)){result = (typeof(NeutralLighthouse) == building.GetType());
		if (result){result = (building.Level < 2);}}
		if (!(result)){result = (typeof(BlockerBridge) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// NeutralParents is the worker's at Level 0 and Aerin's at 1 and 2. NeutralPit is the
		// worker's at 0 and Aerin's at 1.
		if (!(result)){result = (typeof(NeutralParents) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralPit) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// Market passes at any level. NeutralCitizen is the worker's at Level 1 and Aerin's at
		// Level 0.
		if (!(result)){result = (typeof(Market) == building.GetType());}
		if (!(result)){result = (typeof(NeutralCitizen) == building.GetType());
		if (result){result = (building.Level == 1);}}
		// NeutralWagonEmpty passes at levels 0 to 2.
		if (!(result)){result = (typeof(NeutralWagonEmpty) == building.GetType());
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralSnow) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralSnop) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralYetiHouse) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralStatue) == building.GetType());
		if (result){result = (building.Level == 0);}}
		
		if (!(result)){result = (typeof(NeutralPromenad) == building.GetType());
		if (result){result = (building.Level == 0);}}
		
		if (!(result)){result = (typeof(BlockerAnt) == building.GetType());
		if (result){result = (building.Level == 0);}}
		
		// MirtessaPlace is checked only at Level 0 here. GetMirtessaPlace uses it at Level 1.
		if (!(result)){result = (typeof(MirtessaPlace) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// NeutralBoat is the worker's at Level 0 and Aerin's at Level 1.
		if (!(result)){result = (typeof(NeutralBoat) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralChamberGates) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralTrollHouse) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// RandomResource passes at any level.
		if (!(result)){result = (typeof(RandomResource) == building.GetType());}
		// NeutralKotelokTroll is the worker's at Level 0 and Aerin's at Level 1.
		if (!(result)){result = (typeof(NeutralKotelokTroll) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralTower) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralCastleGate) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralGriffins) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralColumn) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// NeutralAltarCrystall is the worker's at Level 0 and Aerin's at Level 1. BlockerBubble
		// passes at any level.
		if (!(result)){result = (typeof(NeutralAltarCrystall) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(BlockerBubble) == building.GetType());}
		if (!(result)){result = (typeof(NeutralMermaindHome) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralWaterMill) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralSewer) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralIndustrialPipe) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralFactory) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		// NeutralDirtyMeadow and NeutralDirtyPond pass at levels 0 to 2.
		if (!(result)){result = (typeof(NeutralDirtyMeadow) == building.GetType());
		if (result) {result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralDirtyPond) == building.GetType());
		if (result) {result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralMine) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		// NeutralDamb1 and NeutralDamb2 pass at levels 0 to 2.
		if (!(result)){result = (typeof(NeutralDamb1) == building.GetType());
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralDamb2) == building.GetType());
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(BlockerBigBridge) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(BlockerSulfur) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralMostovaya) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// NeutralZeppelin and NeutralL01ceRaft are the worker's at Level 0 and Aerin's at Level 1.
		if (!(result)){result = (typeof(NeutralZeppelin) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralL01ceRaft) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralL05cePiratHouse) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralL04ceGate) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralL06ceTavern) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// NeutralL06ceCube and NeutralL07ceSnop are the worker's at Level 0 and Aerin's at Level
		// 1.
		if (!(result)){result = (typeof(NeutralL06ceCube) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralL07ceSnop) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// NeutralL07ceShip and NeutralCannonBullets pass at any level, and the two cannons only at
		// Level 0.
		if (!(result)){result = (typeof(NeutralL07ceShip) == building.GetType());}
		if (!(result)){result = (typeof(NeutralCannon1) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralCannon2) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralCannonBullets) == building.GetType());}
		// NeutralCrakenAltarEmpty is the worker's at levels 0 to 2 and Aerin's at exactly 3. This
		// matches its exemption from the level cap in GetBuildingCost, which lets its cost be read
		// at Level 3.
		if (!(result)){result = (typeof(NeutralCrakenAltarEmpty) == building.GetType());
		if (result){result = (building.Level < 3);}}
		return result;
	}
	
	/// <summary>
	/// Aerin eligibility, built as the same exact-type chain. Many types here pick up where
	/// ForWorker or ForMirtessa stop at a later level, and a few use state other than Level:
	/// TreeOfLife's Lenta, ItemLava's picked count and an inventory lookup.
	/// </summary>
	public virtual bool ForAerin (Building building) {
		
		// TreeOfLife_place is tested apart from TreeOfLife because the type match is exact.
		bool result = (typeof(TreeOfLife_place) == building.GetType());
		if (result){result = (building.Level == 0);}
		// A level-0 TreeOfLife is Aerin's only when Lenta is set, the reverse of the rule in
		// ForWorker.
		if (!(result)){ result = (typeof(TreeOfLife) == building.GetType());
		if (result){result = (building.Level == 0);}
		if (result){result = (((TreeOfLife)building).Lenta);}}
		if (!(result)){result = (typeof(NeutralPit) == building.GetType());
		if (result){result = (building.Level == 1);}}
		// NeutralNest passes at levels 0 to 3.
		if (!(result)){result = (typeof(NeutralNest) == building.GetType());
		if (result){result = (building.Level < 4);}}
		if (!(result)){result = (typeof(NeutralStoneGiant) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// BlockerGhostKing passes at any level.
		if (!(result)){result = (typeof(BlockerGhostKing) == building.GetType());}
		if (!(result)){ result = (typeof(NeutralAirBalloon) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){ result = (typeof(NeutralShip) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralStickKeeper) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralPond) == building.GetType());
		if (result){result = (building.Level < 3);}}
		// NeutralIceCube, NeutralSnowball, NeutralIceWaterfall, NeutralRoots and
		// NeutralDarkCrystall pass at any level.
		if (!(result)){result = (typeof(NeutralIceCube) == building.GetType());}
		if (!(result)){result = (typeof(NeutralHangryWolf) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralSnowball) == building.GetType());}
		if (!(result)){result = (typeof(NeutralMill) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralIceWaterfall) == building.GetType());}
		if (!(result)){result = (typeof(NeutralGeyser) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralRoots) == building.GetType());}
		if (!(result)){result = (typeof(NeutralDarkCrystall) == building.GetType());}
		// NeutralWellLava passes at levels 0 to 2.
		if (!(result)){result = (typeof(NeutralWellLava) == building.GetType());
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralChains) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// The two checks bound NeutralParents to levels 1 and 2, since Level 0 belongs to
		// ForWorker.
		if (!(result)){result = (typeof(NeutralParents) == building.GetType());
		if (result){result = (building.Level > 0);}
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralMortess) == building.GetType());
		if (result){result = (building.Level == 1);}}
		// ItemEgg and ItemHandle pass at any level. ItemCrystall needs Level 0.
		if (!(result)){result = (typeof(ItemEgg) == building.GetType());}
		if (!(result)){result = (typeof(ItemHandle) == building.GetType());}
		if (!(result)){result = (typeof(ItemCrystall) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(ItemPosoh2) == building.GetType());}
		if (!(result)){result = (typeof(ItemPosoh3) == building.GetType());}
		if (!(result)){result = (typeof(ItemPosoh4) == building.GetType());}
		if (!(result)){result = (typeof(ItemPosoh5) == building.GetType());}
		if (!(result)){result = (typeof(ItemSeed) == building.GetType());}
		// ItemLava depends on its picked count, not its level. Example: picked 2 passes and picked
		// 3 fails.
		if (!(result)){result = (typeof(ItemLava) == building.GetType());
		if (result){result = (((ItemLava)building).picked < 3);}}
		if (!(result)){result = (typeof(ItemPotion) == building.GetType());}
		if (!(result)){result = (typeof(NeutralLighthouse) == building.GetType());
		if (result){result = (building.Level == 2);}}
		if (!(result)){result = (typeof(ItemKey) == building.GetType());}
		if (!(result)){result = (typeof(BlockerEvilTreant) == building.GetType());}
		if (!(result)){result = (typeof(Item_Scarecrow_Pumpkin) == building.GetType());}
		if (!(result)){result = (typeof(Item_Scarecrow_Rag) == building.GetType());}
		if (!(result)){result = (typeof(Item_Scarecrow_Rake) == building.GetType());}
		
		if (!(result)){result = (typeof(ItemGoldLeaf) == building.GetType());}
		if (!(result)){result = (typeof(ItemLuten) == building.GetType());}
		if (!(result)){result = (typeof(NeutralCitizen) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(BlockerRoots) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralScarecrow) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralStalagmit) == building.GetType());}
		if (!(result)){result = (typeof(BlockerGnom) == building.GetType());}
		if (!(result)){result = (typeof(BlockerGnomKing) == building.GetType());}
		if (!(result)){result = (typeof(ItemHorn) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(BlockerMole) == building.GetType());}
		if (!(result)){result = (typeof(ItemGlasses_g1) == building.GetType());}
		if (!(result)){result = (typeof(ItemGlasses_g2) == building.GetType());}
		if (!(result)){result = (typeof(ItemGlasses_op) == building.GetType());}
		if (!(result)){result = (typeof(NeutralLamp) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralCatapult) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralStone) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// NeutralJarovnya passes only while Inventory.instance.Get("fakel") is false.
		if (!(result)){result = (typeof(NeutralJarovnya) == building.GetType());
		if (result){result = (!(Inventory.instance.Get("fakel")));}}
		if (!(result)){result = (typeof(NeutralKotelok) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralTavern) == building.GetType());}
		// NeutralSnop is Aerin's at Level 1 and the worker's at Level 0.
		if (!(result)){result = (typeof(NeutralSnop) == building.GetType());
		if (result){result = (building.Level == 1);}}
		if (!(result)){result = (typeof(NeutralHangryOgr) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralYeti) == building.GetType());}
		// NeutralYeti passes at any level, and NeutralYeti2 at levels 0 and 1.
		if (!(result)){result = (typeof(NeutralYeti2) == building.GetType());
		if (result){result = (building.Level < 2);}}
		if (!(result)){result = (typeof(NeutralGate) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(ItemGateKey) == building.GetType());}
		if (!(result)){result = (typeof(NeutralIcePlato) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralJungleAltar) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralCleanAltar) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(Item_Leaf) == building.GetType());}
		if (!(result)){result = (typeof(NeutralSnailPlace) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralSnail) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralMushrooms) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralFlower) == building.GetType());
		if (result){result = (building.Level == 0);}}
		// NeutralGate2 and NeutralLianaCage pass at levels 0 to 2.
		if (!(result)){result = (typeof(NeutralGate2) == building.GetType());
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralSmallTreeAnt) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralLianaCage) == building.GetType());
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralTreeAntHand) == building.GetType());
		if (result){result = (building.Level == 0);}}
		
		// NeutralPylon passes at levels 0 and 1. The staff items, ItemSpiderWeb and
		// ItemStuddedBush pass only while Level is below 1.
		if (!(result)){result = (typeof(NeutralPylon) == building.GetType());
		if (result){result = (building.Level < 2);}}
		if (!(result)){result = (typeof(ItemStaff1) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(ItemStaff2) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(ItemStaff3) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(ItemSpiderWeb) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(ItemStuddedBush) == building.GetType());
		if (result){result = (building.Level < 1);}}
		
		if (!(result)){result = (typeof(NeutralBoat) == building.GetType());
		if (result){result = (building.Level == 1);}}
		if (!(result)){result = (typeof(NeutralMagicGates) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(NeutralMagicCasket) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(NeutralBigIvy) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(NeutralPort) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(NeutralSteamMachine) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(BlockerAnt2) == building.GetType());
		if (result){result = (building.Level < 1);}}
		// NeutralDuke8 passes at levels 0 to 2.
		if (!(result)){result = (typeof(NeutralDuke8) == building.GetType());
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(NeutralShackles) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(ItemGrassTroll) == building.GetType());}
		if (!(result)){result = (typeof(NeutralKotelokTroll) == building.GetType());
		if (result){result = (building.Level == 1);}}
		if (!(result)){result = (typeof(NeutralTrollAltar) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(NeutralTrollKing) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(NeutralTrollShaman) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(NeutralLavaPump) == building.GetType());
		if (result){result = (building.Level < 1);}}
		
		if (!(result)){result = (typeof(ItemZeppelinVint) == building.GetType());}
		if (!(result)){result = (typeof(NeutralZeppelin) == building.GetType());
		if (result){result = (building.Level == 1);}}
		// NeutralGryphon is a separate type from Griffin and passes only below Level 1.
		// ItemAltarCrystall passes at any level.
		if (!(result)){result = (typeof(NeutralGryphon) == building.GetType());
		if (result){result = (building.Level < 1);}}
		if (!(result)){result = (typeof(ItemAltarCrystall) == building.GetType());}
		if (!(result)){result = (typeof(NeutralAltarCrystall) == building.GetType());
		if (result){result = (building.Level == 1);}}
		if (!(result)){result = (typeof(BlockerBigShell) == building.GetType());}
		if (!(result)){result = (typeof(BlockerOmar) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralOmarPlace) == building.GetType());
		if (result){result = (building.Level == 0);}}
		if (!(result)){result = (typeof(ItemSeaweed) == building.GetType());}
		if (!(result)){result = (typeof(NeutralShell) == building.GetType());
		if (result){result = (building.Level < 3);}}
		if (!(result)){result = (typeof(ItemSharpCorall) == building.GetType());}
		// NeutralSulfur and NeutralSmith pass at levels 0 and 1.
		if (!(result)){result = (typeof(NeutralSulfur) == building.GetType());
		if (result) {result = (building.Level < 2);}}
		if (!(result)){result = (typeof(NeutralVolcano) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(ItemPearl) == building.GetType());}
		if (!(result)){result = (typeof(ItemBlacksmithHummer) == building.GetType());}
		if (!(result)){result = (typeof(NeutralBigCrystal) == building.GetType());
		if (result) {result = (building.Level == 1);}}
		// MechaMonstro and NeutralDutch pass only at Level 1.
		if (!(result)){result = (typeof(MechaMonstro) == building.GetType());
		if (result) {result = (building.Level == 1);}}
		if (!(result)){result = (typeof(NeutralSmith) == building.GetType());
		if (result) {result = (building.Level < 2);}}
		
		if (!(result)){result = (typeof(NeutralDutch) == building.GetType());
		if (result) {result = (building.Level == 1);}}
		
		
		
		if (!(result)){result = (typeof(NeutralSmallCrystall) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralBlackHead) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralSeaKing) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralL01ceRaft) == building.GetType());
		if (result) {result = (building.Level == 1);}}
		// The three L01ce items pass only while Level is below 1.
		if (!(result)){result = (typeof(ItemL01ceMarsh) == building.GetType());
		if (result) {result = (building.Level < 1);}}
		if (!(result)){result = (typeof(ItemL01ceRope) == building.GetType());
		if (result) {result = (building.Level < 1);}}
		if (!(result)){result = (typeof(ItemL01ceSail) == building.GetType());
		if (result) {result = (building.Level < 1);}}
		if (!(result)){result = (typeof(NeutralL03ceLever) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralL06ceCube) == building.GetType());
		if (result) {result = (building.Level == 1);}}
		if (!(result)){result = (typeof(ItemL06ceBush) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralL07ceFire) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		if (!(result)){result = (typeof(NeutralL07ceSnop) == building.GetType());
		if (result) {result = (building.Level == 1);}}
		if (!(result)){result = (typeof(NeutralCrystalPlace) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		// Level 3 exactly, the stage after the worker's levels 0 to 2 for the same type.
		if (!(result)){result = (typeof(NeutralCrakenAltarEmpty) == building.GetType());
		if (result) {result = (building.Level == 3);}}
		
		// NeutralGryphonKing passes only at Level 0.
		if (!(result)){result = (typeof(NeutralGryphonKing) == building.GetType());
		if (result) {result = (building.Level == 0);}}
		
		return result;
	}
	
}
