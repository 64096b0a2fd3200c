/*
 * Writes the level currently loaded in the editor to an XML file under StreamingAssets/Levels,
 * named after the given level. Save builds an XmlDocument in memory from several controller
 * singletons (LevelController, WayPointsController, BuildingsController, DecorsController,
 * BonusController, Tasks and CinemaController), so each of their instances must exist when it
 * runs. Under one config root it writes, in this order: the background image, eight resource
 * values, waypoints with their links, buildings with a type tag and extras for their class,
 * decorations, timer and bonus settings, tasks, and cinematic sequences when there are any. Many
 * optional attributes are left out when they hold a default value, so whatever reads the file must
 * assume those defaults. Nothing reaches disk until the final doc.Save call.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityScript.Lang;

public partial class Loader : MonoBehaviour
{
	/// <summary>
	/// Builds the whole document first and writes it only at the end. levelName becomes the file
	/// name as given, so "L05" produces &lt;streamingAssetsPath&gt;/Levels/L05.xml. A null
	/// controller instance or a null array on one of them throws a NullReferenceException partway
	/// through, and in that case no file is written.
	/// </summary>
	public virtual void Save( System.String levelName )
	{
		// Path.Combine adds the relative part "Levels/<name>.xml" to the streaming-assets root.
		// The Levels folder is never created here, so it must already exist for the final save to
		// succeed.
		System.String _path = Path.Combine( Application.streamingAssetsPath, (( "Levels/" + levelName ) + ".xml") );
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		// The empty standalone argument leaves the standalone pseudo-attribute out, so the header
		// carries only version and encoding.
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", System.String.Empty));
		// i is the loop counter for the resources, bonuses, tasks and cinemations loops, and each
		// of those loops resets it to 0. att1 and att2 are reused for every x and y attribute
		// below. Every reuse assigns a newly created attribute, so no attribute object ends up
		// attached to two elements.
		System.Int32 i;
		i = default(System.Int32);
		System.Xml.XmlAttribute att1 = null;
		System.Xml.XmlAttribute att2 = null;
		// config is the only root element. Each section below is appended to it, and the order of
		// the sections in the file follows the order of these AppendChild calls.
		System.Xml.XmlNode configadd = doc.CreateElement("config");
		doc.AppendChild(configadd);
		System.Xml.XmlNode backgroundnode = doc.CreateElement("backgroundimage");
		System.Xml.XmlAttribute backgroundatt = doc.CreateAttribute("filename");
		// The background file name is copied as it is, with no path or extension handling.
		backgroundatt.Value = LevelController.instance.BackgroundImage;
		backgroundnode.Attributes.Append(backgroundatt);
		configadd.AppendChild(backgroundnode);
		// Each resource row becomes its own resource element with name and amount attributes, not
		// one attribute on a shared element.
		System.Xml.XmlNode resourceslist = doc.CreateElement("resources");
		configadd.AppendChild(resourceslist);
		// Each row holds a tag name and the matching LevelController value as text. The first four
		// rows are the init values and the last four the max values. The loop below depends on
		// this table having exactly eight rows.
		System.String[][] _array = new System.String[][]{new System.String[]{"tree", LevelController.instance.initTreeResource.ToString()}, new System.String[]{"food", LevelController.instance.initFoodResource.ToString()}, new System.String[]{"crystall", LevelController.instance.initCrystallResource.ToString()}, new System.String[]{"water", LevelController.instance.initWaterResource.ToString()}, new System.String[]{"treemax", LevelController.instance.treeResourceMax.ToString()}, new System.String[]{"foodmax", LevelController.instance.foodResourceMax.ToString()}, new System.String[]{"crystallmax", LevelController.instance.crystallResourceMax.ToString()}, new System.String[]{"watermax", LevelController.instance.waterResourceMax.ToString()}};
		i = 0;
		System.Xml.XmlNode res;
		System.Xml.XmlAttribute att;
		System.Xml.XmlAttribute att20;
		// The bound 8 is hard-coded rather than taken from _array.Length. Adding a row without
		// raising it leaves that row unsaved, and removing a row makes _array[i] throw
		// IndexOutOfRangeException.
		for (; i < 8; i++)
		{
			res = doc.CreateElement("resource");
			att = doc.CreateAttribute("name");
			att20 = doc.CreateAttribute("amount");
			att.Value = _array[i][0];
			att20.Value = _array[i][1];
			res.Attributes.Append(att);
			res.Attributes.Append(att20);
			resourceslist.AppendChild(res);
		}
		// Each waypoint gets a waypoint element, and its outgoing links are stored as child
		// connected elements.
		System.Xml.XmlNode wayptsadd = doc.CreateElement("waypoints");
		configadd.AppendChild(wayptsadd);
		// Becomes true only if some waypoint is the same object as
		// LevelController.instance.WayOut. It is used only for the console check after the loop.
		System.Boolean _ExitExist = false;
		WayPoint[] wayPoints = WayPointsController.instance.WayPoints;
		System.Int32 w;
		for (w = 0; w < wayPoints.Length; w++)
		{
			System.Xml.XmlNode node = doc.CreateElement("waypoint");
			att1 = doc.CreateAttribute("x");
			// Positions are stored as whole numbers of half units. For example, localPosition.x
			// 1.26 becomes 2.52, which rounds to 3. Mathf.Round sends exact halves to the even
			// neighbour, so 1.25 becomes 2.5 and then 2. Restoring the position means halving the
			// stored number, so any offset finer than the half-unit grid is lost.
			att1.Value = Mathf.Round(wayPoints[w].transform.localPosition.x * 2).ToString();
			node.Attributes.Append(att1);
			att2 = doc.CreateAttribute("y");
			att2.Value = Mathf.Round(wayPoints[w].transform.localPosition.y * 2).ToString();
			node.Attributes.Append(att2);
			System.Xml.XmlAttribute att3 = doc.CreateAttribute("index");
			// The waypoint's own Index is the key that connected elements and each building's
			// connectedTo attribute use to refer back to it. Two waypoints with the same Index
			// could not be told apart in the file.
			att3.Value = wayPoints[w].Index.ToString();
			node.Attributes.Append(att3);
			// The exit is found by comparing object references. The marker attribute is created
			// without a value, so it is written as exit="" and only its presence carries meaning.
			// At most one waypoint can match, because WayOut is a single reference.
			if (LevelController.instance.WayOut == wayPoints[w]){
				System.Xml.XmlAttribute att4 = doc.CreateAttribute( "exit" );
				node.Attributes.Append( att4 );
				_ExitExist = true;
			}
			// The waypoint element is attached before its children are added. XmlNode trees allow
			// this, so the connected children still end up inside it.
			wayptsadd.AppendChild(node);
			// Links are saved as the Index of the target waypoint, not its position. A link that
			// both waypoints list appears under each of them. A waypoint with no links gets no
			// children.
			System.Int32 j = 0;
			System.Int32 len = wayPoints[w].ConnectedWayPoints.Length;
			for (; j < len; j++){
				System.Xml.XmlNode _icp = doc.CreateElement("connected");
				node.AppendChild(_icp);
				System.Xml.XmlAttribute _icpAI = doc.CreateAttribute("index");
				_icpAI.Value = wayPoints[w].ConnectedWayPoints[j].Index.ToString();
				_icp.Attributes.Append(_icpAI);
			}
		}
		// A missing exit is only reported to the Unity console. Saving goes on, and the file is
		// written with no exit marker on any waypoint.
		if (!_ExitExist) Debug.LogError("Точка выхода не установлена");
		// One building element is written per entry of BuildingsController.instance.Buildings, in
		// array order.
		System.Xml.XmlNode buildingsadd = doc.CreateElement("buildings");
		configadd.AppendChild(buildingsadd);
		System.Int32 b = 0;
		Building[] buildings = BuildingsController.instance.Buildings;
		// The length is read once before the loop, so the array must not be replaced while the
		// save runs.
		System.Int32 d = buildings.Length;
		for (; b < d; b++)
		{
			System.Xml.XmlNode node20 = doc.CreateElement("building");
			System.Xml.XmlAttribute att9 = doc.CreateAttribute("type");
			// The tag starts as "unknown" and is then run through every cast test below. These are
			// separate if statements, not an else chain, so when an object matches several classes
			// the last matching line decides the tag. Moving a line can therefore change the tag
			// saved for a subclass.
			att9.Value = "unknown";
			if( buildings[b] as MainBuilding != null ) att9.Value = "main";
			if( buildings[b] as Sawmill != null ) att9.Value = "sawmill";
			if( buildings[b] as Farm != null ) att9.Value = "farm";
			if( buildings[b] as Well != null ) att9.Value = "well";
			if( buildings[b] as TreeOfLife != null ) att9.Value = "lifetree";
			if( buildings[b] as TreeOfLife_place != null ) att9.Value = "lifetree_place";
			if( buildings[b] as Mine != null ) att9.Value = "mine";
			if( buildings[b] as Griffin != null ) att9.Value = "griffin";
			if( buildings[b] as FishingPlace != null ) att9.Value = "fishingplace";
			if( buildings[b] as Warehouse != null ) att9.Value = "warehouse";
			if( buildings[b] as MineLarge != null ) att9.Value = "minelarge";
			if( buildings[b] as WaterTower != null ) att9.Value = "watertower";
			if( buildings[b] as Renewable != null ) att9.Value = "renewable";

			// IItem is tested before the named item classes. An object that is both an IItem and,
			// for example, an ItemEgg ends up as "itemegg". Only an IItem that matches none of the
			// later tests keeps the tag "item".
			if( buildings[b] as IItem != null ) att9.Value = "item";
			if( buildings[b] as RTree != null ) att9.Value = "tree";
			if( buildings[b] as RFood != null ) att9.Value = "food";
			if( buildings[b] as RCrystall != null ) att9.Value = "crystall";
			if( buildings[b] as RWater != null ) att9.Value = "water";

			if( buildings[b] as BlockerPit != null ) att9.Value = "blockerpit";
			if( buildings[b] as BlockerBridge != null ) att9.Value = "blockerbrokenbridge";
			if( buildings[b] as BlockerStone != null ) att9.Value = "blockerstone";
			if( buildings[b] as BlockerBigStone != null ) att9.Value = "blockerbigstone";
			if( buildings[b] as BlockerBigStone2 != null ) att9.Value = "blockerbigstone2";
			if( buildings[b] as BlockerFire != null ) att9.Value = "blockerfire";
			if( buildings[b] as BlockerFire2 != null ) att9.Value = "blockerfire2";
			if( buildings[b] as BlockerBulkStone != null ) att9.Value = "blockerbulkstone";
			if( buildings[b] as BlockerBulkSticks != null ) att9.Value = "blockerbulksticks";
			if( buildings[b] as BlockerBigCrystall != null ) att9.Value = "blockerbigcrystall";
			if( buildings[b] as BlockerAnimal != null ) att9.Value = "blockeranimal";
			if( buildings[b] as BlockerAnt != null ) att9.Value = "blockerant";
			if( buildings[b] as BlockerGhostKing != null ) att9.Value = "blockerghostking";
			if( buildings[b] as BlockerMonster != null ) att9.Value = "blockermonster";
			if( buildings[b] as BlockerMarsh != null ) att9.Value = "blockermarsh";

			if( buildings[b] as NeutralPit != null ) att9.Value = "neutralpit";
			if( buildings[b] as NeutralLighthouse != null ) att9.Value = "neutrallighthouse";
			if( buildings[b] as NeutralStickKeeper != null ) att9.Value = "neutralstickkeeper";
			if( buildings[b] as NeutralDruidsAltar1 != null ) att9.Value = "neutraldruidsaltar1";
			if( buildings[b] as NeutralDruidsAltar2 != null ) att9.Value = "neutraldruidsaltar2";
			if( buildings[b] as NeutralDruidsAltar3 != null ) att9.Value = "neutraldruidsaltar3";
			if( buildings[b] as NeutralStoneGiant != null ) att9.Value = "neutralstonegiant";
			if( buildings[b] as NeutralIceCube != null ) att9.Value = "neutralicecube";
			if( buildings[b] as NeutralHangryWolf != null ) att9.Value = "neutralhangrywolf";
			if( buildings[b] as NeutralNest != null ) att9.Value = "neutralnest";
			if( buildings[b] as NeutralSnowball != null ) att9.Value = "neutralsnowball";
			if( buildings[b] as NeutralMill != null ) att9.Value = "neutralmill";
			if( buildings[b] as NeutralAirBalloon != null ) att9.Value = "neutralairballoon";
			if( buildings[b] as NeutralDam != null ) att9.Value = "neutraldam";
			if( buildings[b] as NeutralDam2 != null ) att9.Value = "neutraldam2";
			if( buildings[b] as NeutralGeyser != null ) att9.Value = "neutralgeyser";
			if( buildings[b] as NeutralIceWaterfall != null ) att9.Value = "neutralicewaterfall";
			if( buildings[b] as NeutralPond != null ) att9.Value = "neutralpond";
			if( buildings[b] as NeutralRoots != null ) att9.Value = "neutralroots";
			if( buildings[b] as NeutralShip != null ) att9.Value = "neutralship";
			if( buildings[b] as NeutralCitizen != null ) att9.Value = "neutralcitizen";
			if( buildings[b] as NeutralOgr != null ) att9.Value = "neutralogr";
			if( buildings[b] as NeutralYeti != null ) att9.Value = "neutralyeti";
			if( buildings[b] as NeutralDarkCrystall != null ) att9.Value = "neutraldarkcrystall";
			if( buildings[b] as NeutralWellLava != null ) att9.Value = "neutralwelllava";
			if( buildings[b] as NeutralChains != null ) att9.Value = "neutralchains";
			if( buildings[b] as NeutralRedDragon != null ) att9.Value = "neutralreddragon";
			if( buildings[b] as NeutralParents != null ) att9.Value = "neutralparents";
			if( buildings[b] as NeutralMortess != null ) att9.Value = "neutralmortess";

			if( buildings[b] as ItemEgg != null ) att9.Value = "itemegg";
			if( buildings[b] as ItemHandle != null ) att9.Value = "itemhandle";
			if( buildings[b] as ItemPotion != null ) att9.Value = "itempotion";
			if( buildings[b] as ItemCrystall != null ) att9.Value = "itemcrystall";
			if( buildings[b] as ItemPosoh2 != null ) att9.Value = "itemposoh2";
			if( buildings[b] as ItemPosoh3 != null ) att9.Value = "itemposoh3";
			if( buildings[b] as ItemPosoh4 != null ) att9.Value = "itemposoh4";
			if( buildings[b] as ItemPosoh5 != null ) att9.Value = "itemposoh5";
			if( buildings[b] as ItemSeed != null ) att9.Value = "itemseed";
			if( buildings[b] as ItemLava != null ) att9.Value = "itemlava";
			if( buildings[b] as ItemKey != null ) att9.Value = "itemkey";
			if( buildings[b] as BlockerRoots != null ) att9.Value = "blockerroots";
			if( buildings[b] as Item_Scarecrow_Pumpkin != null ) att9.Value = "itemscarecrowpumpkin";
			if( buildings[b] as Item_Scarecrow_Rag != null ) att9.Value = "itemscarecrowrag";
			if( buildings[b] as Item_Scarecrow_Rake != null ) att9.Value = "itemscarecrowrake";

			if( buildings[b] as NeutralScarecrow != null ) att9.Value = "neutralscarecrow";
			if( buildings[b] as MirtessaPlace != null ) att9.Value = "mirtessaplace";
			if( buildings[b] as ItemGrass != null ) att9.Value = "itemgrass";
			if( buildings[b] as ItemGoldLeaf != null ) att9.Value = "itemgoldleaf";
			if( buildings[b] as Market != null ) att9.Value = "market";
			if( buildings[b] as NeutralAnimal != null ) att9.Value = "neutralanimal";
			if( buildings[b] as NeutralHuman != null ) att9.Value = "neutralhuman";

			if( buildings[b] as BlockerEvilTreant != null ) att9.Value = "blockereviltreant";
			if( buildings[b] as NeutralStalagmit != null ) att9.Value = "neutralstalagmit";
			if( buildings[b] as BlockerGnom != null ) att9.Value = "blockergnom";
			if( buildings[b] as BlockerGnomKing != null ) att9.Value = "blockergnomking";
			if( buildings[b] as ItemLuten != null ) att9.Value = "itemluten";
			if( buildings[b] as BlockerTroll != null ) att9.Value = "blockertroll";
			if( buildings[b] as ItemHorn != null ) att9.Value = "itemhorn";
			if( buildings[b] as BlockerMole != null ) att9.Value = "blockermole";
			if( buildings[b] as ItemGlasses_g1 != null ) att9.Value = "itemglasses_g1";
			if( buildings[b] as ItemGlasses_g2 != null ) att9.Value = "itemglasses_g2";
			if( buildings[b] as ItemGlasses_op != null ) att9.Value = "itemglasses_op";
			if( buildings[b] as NeutralLamp != null ) att9.Value = "neutrallamp";
			if( buildings[b] as NeutralWagon != null ) att9.Value = "neutralwagon";
			if( buildings[b] as NeutralWagonPlace != null ) att9.Value = "neutralwagonplace";
			if( buildings[b] as NeutralWagonEmpty != null ) att9.Value = "neutralwagonempty";
			if( buildings[b] as NeutralCatapult != null ) att9.Value = "neutralcatapult";

			if( buildings[b] as NeutralStone != null ) att9.Value = "neutralstone";
			if( buildings[b] as NeutralSnow != null ) att9.Value = "neutralsnow";
			if( buildings[b] as NeutralJarovnya != null ) att9.Value = "neutraljarovnya";
			if( buildings[b] as NeutralKotelok != null ) att9.Value = "neutralkotelok";
			if( buildings[b] as NeutralSnop != null ) att9.Value = "neutralsnop";
			if( buildings[b] as NeutralYetiHouse != null ) att9.Value = "neutralyetihouse";
			if( buildings[b] as NeutralTavern != null ) att9.Value = "neutraltavern";
			if( buildings[b] as NeutralHangryOgr != null ) att9.Value = "neutralhangryogr";
			if( buildings[b] as NeutralStatue != null ) att9.Value = "neutralstatue";
			if( buildings[b] as BlockerBigMonster != null ) att9.Value = "blockerbigmonster";
			if( buildings[b] as NeutralYeti2 != null ) att9.Value = "neutralyeti2";
			if( buildings[b] as NeutralGate != null ) att9.Value = "neutralgate";
			if( buildings[b] as ItemGateKey != null ) att9.Value = "itemgatekey";
			if( buildings[b] as NeutralIcePlato != null ) att9.Value = "neutraliceplato";
			if( buildings[b] as IceGiant != null ) att9.Value = "icegiant";

			if( buildings[b] as NeutralBigWeed != null ) att9.Value = "neutralbigweed";
			if( buildings[b] as NeutralLoza != null ) att9.Value = "neutralloza";
			if( buildings[b] as NeutralLiana != null ) att9.Value = "neutralliana";
			if( buildings[b] as NeutralJungleAltar != null ) att9.Value = "neutraljunglealtar";
			if( buildings[b] as NeutralCleanAltar != null ) att9.Value = "neutralcleanaltar";
			if( buildings[b] as NeutralPromenad != null ) att9.Value = "neutralpromenad";
			if( buildings[b] as NeutralSnail != null ) att9.Value = "neutralsnail";
			if( buildings[b] as NeutralSnailPlace != null ) att9.Value = "neutralsnailplace";
			if( buildings[b] as Item_Leaf != null ) att9.Value = "itemleaf";
			if( buildings[b] as NeutralMushrooms != null ) att9.Value = "neutralmushrooms";
			if( buildings[b] as NeutralFlower != null ) att9.Value = "neutralflower";
			if( buildings[b] as NeutralGate2 != null ) att9.Value = "neutralgate2";
			if( buildings[b] as NeutralSmallTreeAnt != null ) att9.Value = "neutralsmalltreeant";
			if( buildings[b] as NeutralLianaCage != null ) att9.Value = "neutrallianacage";
			if( buildings[b] as NeutralLeaf != null ) att9.Value = "neutralleaf";
			if( buildings[b] as NeutralTreeAntHand != null ) att9.Value = "neutraltreeanthand";
			if( buildings[b] as NeutralPylon != null ) att9.Value = "neutralpylon";
			if( buildings[b] as NeutralFlowerBush != null ) att9.Value = "neutralflowerbush";
			if( buildings[b] as NeutralBigIvy != null ) att9.Value = "neutralbigivy";
			if( buildings[b] as NeutralMagicGates != null ) att9.Value = "neutralmagicgates";
			if( buildings[b] as NeutralMagicCasket != null ) att9.Value = "neutralmagiccasket";
			if( buildings[b] as NeutralShackles != null ) att9.Value = "neutralshackles";
			if( buildings[b] as NeutralPort != null ) att9.Value = "neutralport";
			if( buildings[b] as NeutralBoat != null ) att9.Value = "neutralboat";
			if( buildings[b] as NeutralSteamMachine != null ) att9.Value = "neutralsteammachine";
			if( buildings[b] as ItemStaff1 != null ) att9.Value = "itemstaff1";
			if( buildings[b] as ItemStaff2 != null ) att9.Value = "itemstaff2";
			if( buildings[b] as ItemStaff3 != null ) att9.Value = "itemstaff3";
			if( buildings[b] as ItemSpiderWeb != null ) att9.Value = "itemspiderweb";
			if( buildings[b] as ItemStuddedBush != null ) att9.Value = "itemstuddedbush";
			if( buildings[b] as NeutralChamberGates != null ) att9.Value = "neutralchambergates";
			if( buildings[b] as NeutralDuke8 != null ) att9.Value = "neutralduke8";
			if( buildings[b] as BlockerAnt2 != null ) att9.Value = "blockerant2";
			if( buildings[b] as RandomResource != null ) att9.Value = "randomresource";
			if( buildings[b] as BlockerDarkRoot != null ) att9.Value = "blockerdarkroot";
			if( buildings[b] as NeutralBigFlowerBush != null ) att9.Value = "neutralbigflowerbush";
			if( buildings[b] as NeutralTrollHouse != null ) att9.Value = "neutraltrollhouse";
			if( buildings[b] as NeutralKotelokTroll != null ) att9.Value = "neutralkoteloktroll";
			if( buildings[b] as ItemGrassTroll != null ) att9.Value = "itemgrasstroll";
			if( buildings[b] as NeutralTrollKing != null ) att9.Value = "neutraltrollking";
			if( buildings[b] as NeutralTrollAltar != null ) att9.Value = "neutraltrollaltar";
			if( buildings[b] as NeutralTrollShaman != null ) att9.Value = "neutraltrollshaman";
			if( buildings[b] as NeutralLavaPump != null ) att9.Value = "neutrallavapump";
			if( buildings[b] as NeutralBigTree != null ) att9.Value = "neutralbigtree";
			if( buildings[b] as NeutralTower != null ) att9.Value = "neutraltower";
			if( buildings[b] as NeutralCastleGate != null ) att9.Value = "neutralcastlegate";
			if( buildings[b] as NeutralZeppelin != null ) att9.Value = "neutralzeppelin";
			if( buildings[b] as ItemZeppelinVint != null ) att9.Value = "itemzeppelinvint";
			if( buildings[b] as NeutralTwistedRoots != null ) att9.Value = "neutraltwistedroots";
			if( buildings[b] as NeutralGryphon != null ) att9.Value = "neutralgryphon";
			if( buildings[b] as NeutralHardRoots != null ) att9.Value = "neutralhardroots";
			if( buildings[b] as MirtessaPlace2 != null ) att9.Value = "mirtessaplace2";
			if( buildings[b] as NeutralGriffins != null ) att9.Value = "neutralgriffins";
			if( buildings[b] as NeutralColumn != null ) att9.Value = "neutralcolumn";
			if( buildings[b] as NeutralFlyShip != null ) att9.Value = "neutralflyship";
			if( buildings[b] as ItemAltarCrystall != null ) att9.Value = "itemaltarcrystall";
			if( buildings[b] as NeutralAltarCrystall != null ) att9.Value = "neutralaltarcrystall";
			if( buildings[b] as BlockerBigShell != null ) att9.Value = "blockerbigshell";
			// The extra NeutralSnail test matters only for an object that casts to both classes.
			// The NeutralSnail line earlier set "neutralsnail", and without this exclusion this
			// line would overwrite it with "blockeromar".
			if( buildings[b] as BlockerOmar != null && buildings[b] as NeutralSnail == null ) att9.Value = "blockeromar";
			if( buildings[b] as ItemSeaweed != null ) att9.Value = "itemseaweed";
			if( buildings[b] as NeutralShell != null ) att9.Value = "neutralshell";
			if( buildings[b] as ItemSharpCorall != null ) att9.Value = "itemsharpcorall";
			if( buildings[b] as ItemPearl != null ) att9.Value = "itempearl";
			if( buildings[b] as BlockerBubble != null ) att9.Value = "blockerbubble";
			if( buildings[b] as NeutralMermaindHome != null ) att9.Value = "neutralmermaindhome";
			if( buildings[b] as NeutralWaterMill != null ) att9.Value = "neutralwatermill";
			if( buildings[b] as NeutralSewer != null ) att9.Value = "neutralsewer";
			if( buildings[b] as NeutralIndustrialPipe != null ) att9.Value = "neutralindustrialpipe";
			if( buildings[b] as NeutralFactory != null ) att9.Value = "neutralfactory";
			if( buildings[b] as NeutralDirtyMeadow != null ) att9.Value = "neutraldirtymeadow";
			if( buildings[b] as NeutralDirtyPond != null ) att9.Value = "neutraldirtypond";
			if( buildings[b] as NeutralSulfur != null ) att9.Value = "neutralsulfur";
			if( buildings[b] as NeutralVolcano != null ) att9.Value = "neutralvolcano";
			if( buildings[b] as ItemBlacksmithHummer != null ) att9.Value = "itemblacksmithhummer";
			if( buildings[b] as NeutralMine != null ) att9.Value = "neutralmine";
			if( buildings[b] as NeutralAquariumPlace != null ) att9.Value = "neutralaquariumplace";
			if( buildings[b] as NeutralAquarium != null ) att9.Value = "neutralaquarium";
			if( buildings[b] as NeutralBigCrystal != null ) att9.Value = "neutralbigcrystal";
			if( buildings[b] as NeutralSmallCrystall != null ) att9.Value = "neutralsmallcrystall";
			if( buildings[b] as MechaMonstro != null ) att9.Value = "mechamonstro";
			if( buildings[b] as NeutralMechanoHardRoots != null ) att9.Value = "neutralmechanohardroots";
			if( buildings[b] as NeutralWaterCatapult != null ) att9.Value = "neutralwatercatapult";
			if( buildings[b] as NeutralSmith != null ) att9.Value = "neutralsmith";
			if( buildings[b] as NeutralDutch != null ) att9.Value = "neutraldutch";
			if( buildings[b] as NeutralDamb1 != null ) att9.Value = "neutraldamb1";
			if( buildings[b] as NeutralDamb2 != null ) att9.Value = "neutraldamb2";
			if( buildings[b] as NeutralGryphonKing != null ) att9.Value = "neutralgryphonking";
			if( buildings[b] as NeutralOmarPlace != null ) att9.Value = "neutralomarplace";
			if( buildings[b] as NeutralBlackHead != null ) att9.Value = "neutralblackhead";
			if( buildings[b] as NeutralSeaKing != null ) att9.Value = "neutralseaking";
			if( buildings[b] as BlockerBigBridge != null ) att9.Value = "blockerbigbridge";
			if( buildings[b] as BlockerSulfur != null ) att9.Value = "blockersulfur";
			if( buildings[b] as NeutralMostovaya != null ) att9.Value = "neutralmostovaya";

			// These tags keep capital letters, for example "neutralL01ceraft", unlike the
			// all-lowercase tags above. Any code that matches tag text must compare them with the
			// same case.
			if( buildings[b] as NeutralL01ceRaft != null ) att9.Value = "neutralL01ceraft";
			if( buildings[b] as ItemL01ceSail != null ) att9.Value = "itemL01cesail";
			if( buildings[b] as ItemL01ceRope != null ) att9.Value = "itemL01cerope";
			if( buildings[b] as ItemL01ceMarsh != null ) att9.Value = "itemL01cemarsh";
			
			if( buildings[b] as NeutralL03ceDoor != null ) att9.Value = "neutralL03cedoor";
			if( buildings[b] as NeutralL03ceLever != null ) att9.Value = "neutralL03celever";
			
			if( buildings[b] as NeutralL04cePit != null ) att9.Value = "neutralL04cepit";
			if( buildings[b] as NeutralL04ceGate != null ) att9.Value = "neutralL04cegate";

			if( buildings[b] as NeutralL05cePiratHouse != null ) att9.Value = "neutralL05cepirathouse";

			if( buildings[b] as NeutralL06ceTavern != null ) att9.Value = "neutralL06cetavern";
			if( buildings[b] as NeutralL06ceCube != null ) att9.Value = "neutralL06cecube";
			if( buildings[b] as ItemL06ceBush != null ) att9.Value = "itemL06cebush";

			if( buildings[b] as NeutralL07ceShip != null ) att9.Value = "neutralL07ceship";
			if( buildings[b] as NeutralL07ceFire != null ) att9.Value = "neutralL07cefire";
			if( buildings[b] as NeutralL07ceSnop != null ) att9.Value = "neutralL07cesnop";

			if( buildings[b] as NeutralCrakenAltar != null ) att9.Value = "neutralcrakenaltar";
			if( buildings[b] as NeutralCrakenAltarPlace != null ) att9.Value = "neutralcrakenaltarplace";
			if( buildings[b] as NeutralCrakenAltarEmpty != null ) att9.Value = "neutralcrakenaltarempty";
			if( buildings[b] as NeutralCrystalPlace != null ) att9.Value = "neutralcrystalplace";
			if( buildings[b] as NeutralCannon1 != null ) att9.Value = "neutralcannon1";
			if( buildings[b] as NeutralCannon2 != null ) att9.Value = "neutralcannon2";
			if( buildings[b] as NeutralCannonBullets != null ) att9.Value = "neutralcannonbullets";
			if( buildings[b] as NeutralCraken != null ) att9.Value = "neutralcraken";
			
			if( buildings[b] as CEMorph != null ) att9.Value = "cemorph";
			if( buildings[b] as CEBook != null ) att9.Value = "cebook";

			// The type attribute is appended first, so it comes first on every building element,
			// followed by level.
			node20.Attributes.Append(att9);
			System.Xml.XmlAttribute att10 = doc.CreateAttribute("level");
			att10.Value = buildings[b].Level.ToString();
			node20.Attributes.Append(att10);
			// The attribute name here is "Order" with a capital O, while decorations use "order".
			// XML names are case-sensitive, so a reader has to match each spelling. An Order of 0
			// is treated as the default and not written.
			if (buildings[b].Order != 0)
			{
				System.Xml.XmlAttribute att11 = doc.CreateAttribute("Order");
				att11.Value = buildings[b].Order.ToString();
				node20.Attributes.Append(att11);
			}
			// levelmax is written only when it differs from MaxAccessLevels. For example, LevelMax
			// 3 with MaxAccessLevels 5 writes levelmax="3", while equal values leave the attribute
			// out.
			if (buildings[b].LevelMax != buildings[b].MaxAccessLevels)
			{
				System.Xml.XmlAttribute att12 = doc.CreateAttribute("levelmax");
				att12.Value = buildings[b].LevelMax.ToString();
				node20.Attributes.Append(att12);
			}
			// Building positions use the same half-unit rounding as waypoints, so a building at x
			// 4.5 is stored as 9.
			att1 = doc.CreateAttribute("x");
			att1.Value = Mathf.Round(buildings[b].transform.localPosition.x * 2).ToString();
			node20.Attributes.Append(att1);
			att2 = doc.CreateAttribute("y");
			att2.Value = Mathf.Round(buildings[b].transform.localPosition.y * 2).ToString();
			node20.Attributes.Append(att2);
			// The condition relies on ConnectedPoint converting to bool, so an unset reference
			// writes no connectedTo. When it is set, the value is the linked waypoint's Index,
			// which matches the index attribute on the waypoint elements.
			if (buildings[b].ConnectedPoint)
			{
				System.Xml.XmlAttribute att16 = doc.CreateAttribute("connectedTo");
				att16.Value = buildings[b].ConnectedPoint.Index.ToString();
				node20.Attributes.Append(att16);
			}
			// Any object implementing IResourceStorage writes its current amount from GetAmount(),
			// whatever its building class is.
			if (buildings[b] as IResourceStorage != null)
			{
				System.Xml.XmlAttribute att17 = doc.CreateAttribute("resourceamount");
				att17.Value = (buildings[b] as IResourceStorage).GetAmount().ToString();
				node20.Attributes.Append(att17);
			}
			// resourcetype uses the enum or value's ToString text. resourcetime is skipped when
			// genTime converts to the integer 40, so 40 acts as the default and any other value is
			// written as is.
			if (buildings[b] as IResourcePostament != null)
			{
				System.Xml.XmlAttribute att18 = doc.CreateAttribute("resourcetype");
				att18.Value = (buildings[b] as IResourcePostament).GetResourceType().ToString();
				node20.Attributes.Append(att18);
				if (System.Convert.ToInt32((buildings[b] as IResourcePostament).genTime) != 40)
				{
					System.Xml.XmlAttribute att25 = doc.CreateAttribute("resourcetime");
					att25.Value = (buildings[b] as IResourcePostament).genTime.ToString();
					node20.Attributes.Append(att25);
				}
			}
			// A Market writes its resource type under markettype, a different name from the
			// resourcetype attribute written above.
			if (buildings[b] as Market != null)
			{
				System.Xml.XmlAttribute att26 = doc.CreateAttribute("markettype");
				att26.Value = (buildings[b] as Market).GetResourceType().ToString();
				node20.Attributes.Append(att26);
			}
			// Inverted is a bool, so it is written only when true, and its text is then "True".
			if (buildings[b].Inverted)
			{
				System.Xml.XmlAttribute att27 = doc.CreateAttribute("inverted");
				att27.Value = buildings[b].Inverted.ToString();
				node20.Attributes.Append(att27);
			}
			// Message follows the same pattern: the attribute appears only when it is true, with
			// the value "True".
			if (buildings[b].Message)
			{
				System.Xml.XmlAttribute att28 = doc.CreateAttribute("message");
				att28.Value = buildings[b].Message.ToString();
				node20.Attributes.Append(att28);
			}
			// lenta is written with the fixed text "True" to match how the bool flags above are
			// formatted. A TreeOfLife whose Lenta is false writes nothing.
			TreeOfLife _tol = buildings[b] as TreeOfLife;
			if (_tol != null && _tol.Lenta)
			{
				System.Xml.XmlAttribute att29 = doc.CreateAttribute("lenta");
				att29.Value = "True";
				node20.Attributes.Append(att29);
			}
			// The invariant culture makes the decimal separator always '.', so an angle of 12.5 is
			// saved as "12.5" on any system locale. Zero is left out.
			if (buildings[b].Angle3d != 0)
			{
				System.Xml.XmlAttribute att30 = doc.CreateAttribute("angle3d");
				att30.Value = buildings[b].Angle3d.ToString(System.Globalization.CultureInfo.InvariantCulture);
				node20.Attributes.Append(att30);
			}
			// distance3d is written only when it is not zero.
			if (buildings[b].Distance3d != 0)
			{
				System.Xml.XmlAttribute att31 = doc.CreateAttribute("distance3d");
				att31.Value = buildings[b].Distance3d.ToString();
				node20.Attributes.Append(att31);
			}
			// Each monster-like class stores its variant as the ToString text of its own type
			// field, under its own attribute name.
			BlockerMonster _monster = buildings[b] as BlockerMonster;
			if (_monster != null)
			{
				System.Xml.XmlAttribute att32 = doc.CreateAttribute("monstertype");
				att32.Value = _monster.CurrentMonsterType.ToString();
				node20.Attributes.Append(att32);
			}
			// BlockerBigMonster writes bigmonstertype, separate from BlockerMonster's monstertype.
			// An object that cast to both classes would get both attributes.
			BlockerBigMonster _bigmonster = buildings[b] as BlockerBigMonster;
			if (_bigmonster != null)
			{
				System.Xml.XmlAttribute att33 = doc.CreateAttribute("bigmonstertype");
				att33.Value = _bigmonster.CurrentMonsterType.ToString();
				node20.Attributes.Append(att33);
			}
			// Animals save their variant and a tint. The colour channels are floats where 1 is the
			// default.
			NeutralAnimal _na = buildings[b] as NeutralAnimal;
			if (_na != null)
			{
				System.Xml.XmlAttribute att34 = doc.CreateAttribute("animaltype");
				att34.Value = _na.CurrentAnimalType.ToString();
				node20.Attributes.Append(att34);
				Color c = _na.color;
				// Each channel is written only when it is not 1, using the invariant culture. For
				// example, the colour (1, 0.5, 1) writes only color_g="0.5". Alpha is never saved
				// for animals.
				if (c.r != 1)
				{
					System.Xml.XmlAttribute attR = doc.CreateAttribute("color_r");
					attR.Value = c.r.ToString(System.Globalization.CultureInfo.InvariantCulture);
					node20.Attributes.Append(attR);
				}
				if (c.g != 1)
				{
					System.Xml.XmlAttribute attG = doc.CreateAttribute("color_g");
					attG.Value = c.g.ToString(System.Globalization.CultureInfo.InvariantCulture);
					node20.Attributes.Append(attG);
				}
				if (c.b != 1)
				{
					System.Xml.XmlAttribute attB = doc.CreateAttribute("color_b");
					attB.Value = c.b.ToString(System.Globalization.CultureInfo.InvariantCulture);
					node20.Attributes.Append(attB);
				}
			}
			// All nine casts are made first and then tested in one else-if chain. At most one of
			// these variant attributes is written per building, and an object matching several of
			// these classes gets only the first one in the chain.
			BlockerBulkSticks bbs = buildings[b] as BlockerBulkSticks;
			BlockerBridge bbr = buildings[b] as BlockerBridge;
			NeutralTwistedRoots ntr = buildings[b] as NeutralTwistedRoots;

			NeutralTower ntow = buildings[b] as NeutralTower;
			NeutralDirtyMeadow ndme = buildings[b] as NeutralDirtyMeadow;
			NeutralSewer nsew = buildings[b] as NeutralSewer;
			
			BlockerBigBridge bbb = buildings[b] as BlockerBigBridge;
			
			ItemAltarCrystall iac = buildings[b] as ItemAltarCrystall;
			NeutralMine nmin = buildings[b] as NeutralMine;
			NeutralFactory nfac = buildings[b] as NeutralFactory;
			
			if (bbs != null)
			{
				System.Xml.XmlAttribute att35 = doc.CreateAttribute("treetype");
				att35.Value = bbs.TreeType.ToString();
				node20.Attributes.Append(att35);
			}
			else if (bbr != null)
			{
				System.Xml.XmlAttribute att36 = doc.CreateAttribute("bridgetype");
				att36.Value = bbr.BridgeType.ToString();
				node20.Attributes.Append(att36);
			}
			else if (ntr != null)
			{
				System.Xml.XmlAttribute att37 = doc.CreateAttribute("roottype");
				att37.Value = ntr.rootType.ToString();
				node20.Attributes.Append(att37);
			}
			else if (ntow != null)
			{
				System.Xml.XmlAttribute att38 = doc.CreateAttribute("towertype");
				att38.Value = ntow.NeutralTowerType.ToString();
				node20.Attributes.Append(att38);
			}
			else if (ndme != null)
			{
				System.Xml.XmlAttribute att39 = doc.CreateAttribute("meadowtype");
				att39.Value = ndme.MeadowType.ToString();
				node20.Attributes.Append(att39);
			}
			else if (nsew != null)
			{
				System.Xml.XmlAttribute att40 = doc.CreateAttribute("pipetype");
				att40.Value = nsew.PipeType.ToString();
				node20.Attributes.Append(att40);
			}
			else if (bbb != null)
			{
				System.Xml.XmlAttribute att41 = doc.CreateAttribute("bbridgetype");
				att41.Value = bbb.BigdridgeType.ToString();
				node20.Attributes.Append(att41);
			}
			
			else if (iac != null)
			{
				System.Xml.XmlAttribute atti0 = doc.CreateAttribute("itmcrystalltype");
				atti0.Value = iac.ItemCrystallType.ToString();
				node20.Attributes.Append(atti0);
			}
			else if (nmin != null)
			{
				System.Xml.XmlAttribute atti1 = doc.CreateAttribute("nminetype");
				atti1.Value = nmin.NeutralMineType.ToString();
				node20.Attributes.Append(atti1);
			}
			else if (nfac != null)
			{
				System.Xml.XmlAttribute atti2 = doc.CreateAttribute("nfacttype");
				atti2.Value = nfac.NeutralFactoryType.ToString();
				node20.Attributes.Append(atti2);
			}
			
			// From here the checks are independent again, so an object can collect several of the
			// attributes that follow.
			NeutralHuman _nh = buildings[b] as NeutralHuman;
			
			if (_nh != null)
			{
				System.Xml.XmlAttribute att42 = doc.CreateAttribute("humantype");
				att42.Value = _nh.CurrentHumanType.ToString();
				node20.Attributes.Append(att42);
			}
			
			// lampnum is written for every NeutralLamp, with no default value being skipped.
			NeutralLamp _nl = buildings[b] as NeutralLamp;
			
			if (_nl != null)
			{
				System.Xml.XmlAttribute att43 = doc.CreateAttribute("lampnum");
				att43.Value = _nl.LampNum.ToString();
				node20.Attributes.Append(att43);
			}
			
			// stoneblocker is checked before lavina. When both are true only stoneblocker is
			// written, and when neither is true nothing is written.
			NeutralSnow _ns = buildings[b] as NeutralSnow;
			if (_ns != null && _ns.stoneblocker){
				System.Xml.XmlAttribute att47 = doc.CreateAttribute("stoneblocker");
				att47.Value = _ns.stoneblocker.ToString();
				node20.Attributes.Append(att47);
			}
			else if (_ns != null && _ns.lavina){
				System.Xml.XmlAttribute att48 = doc.CreateAttribute("lavina");
				att48.Value = _ns.lavina.ToString();
				node20.Attributes.Append(att48);
			}
			
			// Jungle and troll altars both use the attribute name altartype. The building's type
			// tag is what tells their values apart.
			NeutralJungleAltar _nja = buildings[b] as NeutralJungleAltar;
			if (_nja != null)
			{
				System.Xml.XmlAttribute att44 = doc.CreateAttribute("altartype");
				att44.Value = _nja.altarType.ToString();
				node20.Attributes.Append(att44);
			}
			
			// If an object cast to both altar classes, this second Append would replace the first
			// altartype, because XmlAttributeCollection.Append replaces an attribute with the same
			// name.
			NeutralTrollAltar _nta = buildings[b] as NeutralTrollAltar;
			if (_nta != null)
			{
				System.Xml.XmlAttribute att45 = doc.CreateAttribute("altartype");
				att45.Value = _nta.altarType.ToString();
				node20.Attributes.Append(att45);
			}
			
			// vinttype holds the ToString text of the vintType field.
			ItemZeppelinVint _izv = buildings[b] as ItemZeppelinVint;
			
			if (_izv != null)
			{
				System.Xml.XmlAttribute att46 = doc.CreateAttribute("vinttype");
				att46.Value = _izv.vintType.ToString();
				node20.Attributes.Append(att46);
			}
			
			// lozatype holds the ToString text of the lozaType field.
			NeutralLoza _nlz = buildings[b] as NeutralLoza;
			
			if (_nlz != null)
			{
				System.Xml.XmlAttribute att49 = doc.CreateAttribute("lozatype");
				att49.Value = _nlz.lozaType.ToString();
				node20.Attributes.Append(att49);
			}
			
			// stonetype holds the ToString text of the stoneType field.
			NeutralStone _nst = buildings[b] as NeutralStone;
			
			if (_nst != null)
			{
				System.Xml.XmlAttribute att50 = doc.CreateAttribute("stonetype");
				att50.Value = _nst.stoneType.ToString();
				node20.Attributes.Append(att50);
			}
			
			// The attribute is called handtype, but its value comes from the field named hand.
			NeutralTreeAntHand _nth = buildings[b] as NeutralTreeAntHand;
			
			if (_nth != null)
			{
				System.Xml.XmlAttribute att51 = doc.CreateAttribute("handtype");
				att51.Value = _nth.hand.ToString();
				node20.Attributes.Append(att51);
			}
			
			// RandomResource writes resourcetype and resourceamount, the same names used above for
			// IResourcePostament and IResourceStorage. If the object also implements those
			// interfaces, Append replaces the earlier attributes, so these values are the ones
			// saved.
			RandomResource _rr = buildings[b] as RandomResource;
			if (_rr != null)
			{
				System.Xml.XmlAttribute att52 = doc.CreateAttribute("resourcetype");
				att52.Value = _rr.resourceType.ToString();
				node20.Attributes.Append(att52);
				System.Xml.XmlAttribute att53 = doc.CreateAttribute("resourceamount");
				att53.Value = _rr.resourceAmount.ToString();
				node20.Attributes.Append(att53);
			}
			
			// A gold leaf saves its index under the plain name index. This is the same attribute
			// name used on waypoints, but here it is an attribute of a building element.
			ItemGoldLeaf _igl = buildings[b] as ItemGoldLeaf;
			if (_igl != null)
			{
				System.Xml.XmlAttribute att_index = doc.CreateAttribute("index");
				att_index.Value = _igl.index.ToString();
				node20.Attributes.Append(att_index);
			}
			
			// morphindex carries the CEMorph's index field.
			CEMorph _morph = buildings[b] as CEMorph;
			if (_morph != null)
			{
				System.Xml.XmlAttribute att_morph = doc.CreateAttribute("morphindex");
				att_morph.Value = _morph.index.ToString();
				node20.Attributes.Append(att_morph);
			}
			
			// The building element is attached only after all its attributes are set, so the
			// buildings section keeps the same order as the Buildings array.
			buildingsadd.AppendChild(node20);
		}
		// Decorations are saved from DecorsController.instance.Decors, in array order.
		System.Xml.XmlNode decosadd = doc.CreateElement("decorations");
		configadd.AppendChild(decosadd);
		System.Int32 l = 0;
		Decor[] decors = DecorsController.instance.Decors;
		for (; l < decors.Length; l++)
		{
			System.Xml.XmlNode decosnode = doc.CreateElement("decoration");
			System.Xml.XmlAttribute att54 = doc.CreateAttribute("collection");
			// The collection and name strings are copied as they are. The pair describes the
			// decoration's source, while x and y give its placement.
			att54.Value = decors[l].CollectionName;
			decosnode.Attributes.Append(att54);
			System.Xml.XmlAttribute att55 = doc.CreateAttribute("name");
			att55.Value = decors[l].Name;
			decosnode.Attributes.Append(att55);
			// Decorations use the same half-unit position encoding as waypoints and buildings.
			att1 = doc.CreateAttribute("x");
			att1.Value = Mathf.Round(decors[l].transform.localPosition.x * 2).ToString();
			decosnode.Attributes.Append(att1);
			att2 = doc.CreateAttribute("y");
			att2.Value = Mathf.Round(decors[l].transform.localPosition.y * 2).ToString();
			decosnode.Attributes.Append(att2);
			// The lowercase attribute name "order" is used here. An order of 0 is left out.
			if (decors[l].Order != 0)
			{
				System.Xml.XmlAttribute att56 = doc.CreateAttribute("order");
				att56.Value = decors[l].Order.ToString();
				decosnode.Attributes.Append(att56);
			}
			// Each scale value is written with the invariant culture only when it differs from 1.
			// For example, ScaleX 0.75 writes scalex="0.75" and leaves scale and scaley out.
			if (decors[l].Scale != 1)
			{
				System.Xml.XmlAttribute att57 = doc.CreateAttribute("scale");
				att57.Value = decors[l].Scale.ToString(System.Globalization.CultureInfo.InvariantCulture);
				decosnode.Attributes.Append(att57);
			}
			if (decors[l].ScaleX != 1)
			{
				System.Xml.XmlAttribute att58 = doc.CreateAttribute("scalex");
				att58.Value = decors[l].ScaleX.ToString(System.Globalization.CultureInfo.InvariantCulture);
				decosnode.Attributes.Append(att58);
			}
			if (decors[l].ScaleY != 1)
			{
				System.Xml.XmlAttribute att59 = doc.CreateAttribute("scaley");
				att59.Value = decors[l].ScaleY.ToString(System.Globalization.CultureInfo.InvariantCulture);
				decosnode.Attributes.Append(att59);
			}
			// DecorLight counts as default at 255 and is written as a plain integer otherwise.
			if (decors[l].DecorLight != 255)
			{
				System.Xml.XmlAttribute att60 = doc.CreateAttribute("light");
				att60.Value = decors[l].DecorLight.ToString();
				decosnode.Attributes.Append(att60);
			}
			// Color32 channels are bytes from 0 to 255, and each channel is left out at 255.
			// Opaque white writes no colour at all, while (255, 128, 255, 200) writes only
			// color_g="128" and color_a="200". Animals use the same names with float values, so
			// the scale of the value depends on which element it sits on.
			Color32 _c32 = decors[l].DecorColor;
			if (_c32.r != 255)
			{
				System.Xml.XmlAttribute attR2 = doc.CreateAttribute("color_r");
				attR2.Value = _c32.r.ToString();
				decosnode.Attributes.Append(attR2);
			}
			if (_c32.g != 255)
			{
				System.Xml.XmlAttribute attG2 = doc.CreateAttribute("color_g");
				attG2.Value = _c32.g.ToString();
				decosnode.Attributes.Append(attG2);
			}
			if (_c32.b != 255)
			{
				System.Xml.XmlAttribute attB2 = doc.CreateAttribute("color_b");
				attB2.Value = _c32.b.ToString();
				decosnode.Attributes.Append(attB2);
			}
			if (_c32.a != 255)
			{
				System.Xml.XmlAttribute attA2 = doc.CreateAttribute("color_a");
				attA2.Value = _c32.a.ToString();
				decosnode.Attributes.Append(attA2);
			}
			// Only a DecorComplex gets the complex attribute. Plain decorations are unaffected.
			DecorComplex _dc = decors[l] as DecorComplex;
			if (_dc != null)
			{
				System.String complist = System.String.Empty;
				System.String[] _stra = _dc.names;
				System.Int32 index = 0;
				System.String[] nameList = _stra;
				System.Int32 len4 = nameList.Length;
				// Collects every name for which getName returns false, each followed by a comma.
				// For example, names a, b and c with getName false for a and c give "a,c,".
				for (; index < len4; index++) if (!_dc.getName(nameList[index])) complist = ( complist + (_dc.names[index] + ",") );
				// An empty list means getName was true for every name, and then the attribute is
				// left out. Otherwise the trailing comma is cut, so "a,c," becomes "a,c".
				if( complist != System.String.Empty ){
					complist = complist.Substring( 0, (complist.Length - 1) );
					System.Xml.XmlAttribute attrComplex = doc.CreateAttribute( "complex" );
					attrComplex.Value = complist;
					decosnode.Attributes.Append( attrComplex );
				}
			}
			
			decosadd.AppendChild(decosnode);
		}
		// settings groups the timers element and the bonuses element. Unlike the decoration
		// attributes, all five timer values are always written.
		System.Xml.XmlNode settingsadd = doc.CreateElement("settings");
		configadd.AppendChild(settingsadd);
		System.Xml.XmlNode timersadd = doc.CreateElement("timers");
		settingsadd.AppendChild(timersadd);
		System.Xml.XmlAttribute att61 = doc.CreateAttribute("limit");
		// The time limits and star thresholds are formatted with plain ToString and written even
		// when they are zero.
		att61.Value = LevelController.instance.LevelTimeLimitNorm.ToString();
		timersadd.Attributes.Append(att61);
		System.Xml.XmlAttribute att62 = doc.CreateAttribute("limitpro");
		att62.Value = LevelController.instance.LevelTimeLimitPro.ToString();
		timersadd.Attributes.Append(att62);
		System.Xml.XmlAttribute att63 = doc.CreateAttribute("bonuslimit");
		// The bonus time limit comes from BonusController, not LevelController, so that instance
		// must exist too.
		att63.Value = BonusController.instance.BonusTimeLimit.ToString();
		timersadd.Attributes.Append(att63);
		System.Xml.XmlAttribute att64 = doc.CreateAttribute("stars3");
		att64.Value = LevelController.instance.Stars3.ToString();
		timersadd.Attributes.Append(att64);
		System.Xml.XmlAttribute att65 = doc.CreateAttribute("stars2");
		att65.Value = LevelController.instance.Stars2.ToString();
		timersadd.Attributes.Append(att65);
		System.Xml.XmlNode bonusesadd = doc.CreateElement("bonuses");
		settingsadd.AppendChild(bonusesadd);
		i = 0;
		// Each bonus becomes a bonus element with its type and pos as ToString text. The bound is
		// re-read on every pass, so an empty Bonuses array leaves an empty bonuses element.
		for (; i < BonusController.instance.Bonuses.Length; i++)
		{
			System.Xml.XmlNode bonusnode = doc.CreateElement("bonus");
			bonusesadd.AppendChild(bonusnode);
			System.Xml.XmlAttribute att66 = doc.CreateAttribute("type");
			System.Xml.XmlAttribute att67 = doc.CreateAttribute("pos");
			att66.Value = BonusController.instance.Bonuses[i].Type.ToString();
			att67.Value = BonusController.instance.Bonuses[i].Pos.ToString();
			bonusnode.Attributes.Append(att66);
			bonusnode.Attributes.Append(att67);
		}
		// The tasks element is appended even when there are no tasks.
		System.Xml.XmlNode tasksadd = doc.CreateElement("tasks");
		configadd.AppendChild(tasksadd);
		i = 0;
		// GetTask(i) is called once for each attribute, so it must return the same task for the
		// same i throughout this loop. building, condition and text are copied as plain strings.
		for (; i < Tasks.instance.GetTasksCount(); i++)
		{
			System.Xml.XmlNode tasknode = doc.CreateElement("task");
			System.Xml.XmlAttribute att68 = doc.CreateAttribute("building");
			System.Xml.XmlAttribute att69 = doc.CreateAttribute("condition");
			System.Xml.XmlAttribute att70 = doc.CreateAttribute("text");
			att68.Value = Tasks.instance.GetTask(i).building;
			att69.Value = Tasks.instance.GetTask(i).condition;
			att70.Value = Tasks.instance.GetTask(i).text;
			tasknode.Attributes.Append(att68);
			tasknode.Attributes.Append(att69);
			tasknode.Attributes.Append(att70);
			tasksadd.AppendChild(tasknode);
		}
		// The cinemations element is added only when at least one cinemation exists. A level
		// without cinematics therefore has no such element, rather than an empty one.
		if( CinemaController.instance.cinemations.Length > 0 ){
			System.Xml.XmlNode cinemetsadd = doc.CreateElement( "cinemations" );
			configadd.AppendChild( cinemetsadd );
			
			i = 0;
			for (; i < CinemaController.instance.cinemations.Length; i++)
			{
				// Each cinemation is saved with its name and its timeLength as text, and its
				// events become child event elements in array order.
				System.Xml.XmlNode cinemat = doc.CreateElement( "cinemation" );
				System.Xml.XmlAttribute cname = doc.CreateAttribute("name");
				System.Xml.XmlAttribute clength = doc.CreateAttribute("length");
				cname.Value = CinemaController.instance.cinemations[i].name;
				clength.Value = CinemaController.instance.cinemations[i].timeLength.ToString();
				cinemat.Attributes.Append(cname);
				cinemat.Attributes.Append(clength);
				
				// One event element is written per CinemaEvent, in the order of the cinema
				// collection.
				foreach (CinemaEvent cev in CinemaController.instance.cinemations[i].cinema)
				{
					System.Xml.XmlNode cevt = doc.CreateElement("event");
					
					// Every possible attribute is created for each event. The switch below appends
					// only the ones that apply to the event type, and the rest are never attached.
					System.Xml.XmlAttribute cevt_type = doc.CreateAttribute("type");
					cevt_type.Value = cev.type.ToString();
					System.Xml.XmlAttribute cevt_start = doc.CreateAttribute("start");
					cevt_start.Value = cev.start.ToString();
					System.Xml.XmlAttribute cevt_length = doc.CreateAttribute("length");
					cevt_length.Value = cev.length.ToString();

					System.Xml.XmlAttribute cevt_text = doc.CreateAttribute("text");
					cevt_text.Value = cev.dialogueText;
					System.Xml.XmlAttribute cevt_autoSwitch = doc.CreateAttribute("autoSwitch");
					// The bool is written as "0" or "1", not as "True" or "False" like the
					// building flags.
					cevt_autoSwitch.Value = (cev.dialogueAutoSwitch == false) ? "0" : "1";
					
					System.Xml.XmlAttribute cevt_startP = doc.CreateAttribute("startP");
					// A point is written as "x,y" with the invariant culture. For example, (3.5,
					// -2) becomes "3.5,-2". A locale that used ',' for decimals would instead
					// produce "3,5,-2", which cannot be split back into two numbers.
					cevt_startP.Value = cev.camStartPos.x.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+cev.camStartPos.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
					System.Xml.XmlAttribute cevt_endP = doc.CreateAttribute("endP");
					cevt_endP.Value = cev.camEndPos.x.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+cev.camEndPos.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
					System.Xml.XmlAttribute cevt_scale = doc.CreateAttribute("scale");
					// scale packs the start and end camera scales into one "start,end" pair, using
					// the same comma format.
					cevt_scale.Value = cev.camStartScale.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+cev.camEndScale.ToString(System.Globalization.CultureInfo.InvariantCulture);
					
					System.Xml.XmlAttribute cevt_unitType = doc.CreateAttribute("unitType");
					cevt_unitType.Value = cev.unitType.ToString();
					System.Xml.XmlAttribute cevt_animType = doc.CreateAttribute("animType");
					cevt_animType.Value = cev.unitAnimType.ToString();

					System.Xml.XmlAttribute attr_startWP = doc.CreateAttribute("startWP");
					attr_startWP.Value = cev.unitStartWP.ToString();
					System.Xml.XmlAttribute attr_endWP = doc.CreateAttribute("endWP");
					attr_endWP.Value = cev.unitEndWP.ToString();
					System.Xml.XmlAttribute attr_anAni = doc.CreateAttribute("animation");
					attr_anAni.Value = cev.unitAnimation.ToString();

					System.Xml.XmlAttribute attr_rotateFrom = doc.CreateAttribute("rotateFrom");
					attr_rotateFrom.Value = cev.unitRotateFrom.ToString();
					System.Xml.XmlAttribute attr_rotateTo = doc.CreateAttribute("rotateTo");
					attr_rotateTo.Value = cev.unitRotateTo.ToString();
					
					// An event whose type matches none of these cases is still appended, but with
					// no attributes.
					switch( cev.type ){
						// Camera moves are the only event type that writes length together with
						// the start and end position and scale.
						case cinemaTypes.cameraMove:
							cevt.Attributes.Append( cevt_type );
							cevt.Attributes.Append( cevt_start );
							cevt.Attributes.Append( cevt_length );
							cevt.Attributes.Append( cevt_startP );
							cevt.Attributes.Append( cevt_endP );
							cevt.Attributes.Append( cevt_scale );
							break;
						// Unit moves write type and start but not length, and then let the
						// animation type decide which waypoint or animation fields follow.
						case cinemaTypes.unitMove:
							cevt.Attributes.Append( cevt_type );
							cevt.Attributes.Append( cevt_start );
							
							cevt.Attributes.Append( cevt_unitType );
							cevt.Attributes.Append( cevt_animType );
							// stay writes startWP, go writes both waypoints, anim writes
							// animation, and rotate writes the from and to values. Any other
							// animation type gets only the four attributes above.
							switch( cev.unitAnimType ){
								case unitAnimTypes.stay:
									cevt.Attributes.Append( attr_startWP );
									break;
								case unitAnimTypes.go:
									cevt.Attributes.Append( attr_startWP );
									cevt.Attributes.Append( attr_endWP );
									break;
								case unitAnimTypes.anim:
									cevt.Attributes.Append( attr_anAni );
									break;
								case unitAnimTypes.rotate:
									cevt.Attributes.Append( attr_rotateFrom );
									cevt.Attributes.Append( attr_rotateTo );
									break;
							
							}
							break;
						// Dialogue events store the text and the autoSwitch flag, and no camera or
						// unit data.
						case cinemaTypes.dialogue:
							cevt.Attributes.Append( cevt_type );
							cevt.Attributes.Append( cevt_start );
							cevt.Attributes.Append( cevt_text );
							cevt.Attributes.Append( cevt_autoSwitch );
							break;
					    // A fade writes only its type, not even start. Its timing can therefore
					    // only come from its position among the events.
					    case cinemaTypes.fade:
							cevt.Attributes.Append( cevt_type );
							break;
					
					}
					
					// The event element is attached after its attributes, so each cinemation keeps
					// the original event order.
					cinemat.AppendChild( cevt );
				}
				
				cinemetsadd.AppendChild( cinemat );
			
			}		
		}
		// The only disk write happens here, and it replaces any existing file at _path. An
		// exception earlier in Save leaves the previous file untouched.
		doc.Save(_path);
	}
}
