/*
 * Loads a level description from an XML file under the streaming assets folder and rebuilds the
 * running scene from it, as a Unity coroutine that yields between items so large levels spread
 * over several frames. LoadLevel reads the document, then fills the shared controller singletons
 * in a fixed order: resources, waypoints, buildings, decorations, timers and bonuses, tasks, then
 * cinematics. Each section first clears its controller, and buildings are placed after waypoints
 * so their connectedTo index can be resolved. The static helpers ReadPosition, TryReadInt and
 * TryParseVariant turn attribute text into positions, optional integers and small bounded variant
 * numbers. The UI is marked loaded only after background images finish loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityScript.Lang;
using BuildingType = BuildingsController.buildingType;

public partial class Loader : MonoBehaviour
{
	/// <summary>
	/// Maps the building type string in the XML to the controller's enum, for every type that needs
	/// no special placement rule; the lookup is case-sensitive. Types missing here, such as
	/// itemgoldleaf, cemorph and cebook, yield no building from this table and are created by their
	/// own branches in LoadLevel, and any other unknown type places nothing.
	/// </summary>
	private static readonly Dictionary<string, BuildingType> SimpleBuildingTypes = new Dictionary<string, BuildingType>
	{
		{ "main", BuildingType.main },
		{ "sawmill", BuildingType.sawmill },
		{ "farm", BuildingType.farm },
		{ "well", BuildingType.well },
		{ "lifetree", BuildingType.lifetree },
		{ "lifetree_place", BuildingType.lifetree_place },
		{ "mine", BuildingType.mine },
		{ "griffin", BuildingType.griffin },
		{ "fishingplace", BuildingType.fishingplace },
		{ "warehouse", BuildingType.warehouse },
		{ "minelarge", BuildingType.minelarge },
		{ "watertower", BuildingType.watertower },
		{ "renewable", BuildingType.renewable },
		{ "item", BuildingType.item },
		{ "tree", BuildingType.tree },
		{ "food", BuildingType.food },
		{ "crystall", BuildingType.crystall },
		{ "water", BuildingType.water },
		{ "blockerpit", BuildingType.blockerpit },
		{ "blockerbrokenbridge", BuildingType.blockerbrokenbridge },
		{ "blockerstone", BuildingType.blockerstone },
		{ "blockerbigstone", BuildingType.blockerbigstone },
		{ "blockerbigstone2", BuildingType.blockerbigstone2 },
		{ "blockerfire", BuildingType.blockerfire },
		{ "blockerfire2", BuildingType.blockerfire2 },
		{ "blockerbulkstone", BuildingType.blockerbulkstone },
		{ "blockerbulksticks", BuildingType.blockerbulksticks },
		{ "blockerbigcrystall", BuildingType.blockerbigcrystall },
		{ "blockeranimal", BuildingType.blockeranimal },
		{ "blockerant", BuildingType.blockerant },
		{ "blockerghostking", BuildingType.blockerghostking },
		{ "blockermonster", BuildingType.blockermonster },
		{ "blockermarsh", BuildingType.blockermarsh },
		{ "neutralpit", BuildingType.neutralpit },
		{ "neutralznahar", BuildingType.neutralznahar },
		{ "neutrallighthouse", BuildingType.neutrallighthouse },
		{ "neutralstickkeeper", BuildingType.neutralstickkeeper },
		{ "neutraldruidsaltar1", BuildingType.neutraldruidsaltar1 },
		{ "neutraldruidsaltar2", BuildingType.neutraldruidsaltar2 },
		{ "neutraldruidsaltar3", BuildingType.neutraldruidsaltar3 },
		{ "neutralstonegiant", BuildingType.neutralstonegiant },
		{ "neutralicecube", BuildingType.neutralicecube },
		{ "neutralhangrywolf", BuildingType.neutralhangrywolf },
		{ "neutralnest", BuildingType.neutralnest },
		{ "neutralsnowball", BuildingType.neutralsnowball },
		{ "neutralmill", BuildingType.neutralmill },
		{ "neutralairballoon", BuildingType.neutralairballoon },
		{ "neutraldam", BuildingType.neutraldam },
		{ "neutraldam2", BuildingType.neutraldam2 },
		{ "neutralgeyser", BuildingType.neutralgeyser },
		{ "neutralicewaterfall", BuildingType.neutralicewaterfall },
		{ "neutralpond", BuildingType.neutralpond },
		{ "neutralroots", BuildingType.neutralroots },
		{ "neutralship", BuildingType.neutralship },
		{ "neutralcitizen", BuildingType.neutralcitizen },
		{ "neutralogr", BuildingType.neutralogr },
		{ "neutralyeti", BuildingType.neutralyeti },
		{ "neutraldarkcrystall", BuildingType.neutraldarkcrystall },
		{ "neutralparents", BuildingType.neutralparents },
		{ "neutralwelllava", BuildingType.neutralwelllava },
		{ "neutralchains", BuildingType.neutralchains },
		{ "neutralreddragon", BuildingType.neutralreddragon },
		{ "neutralmortess", BuildingType.neutralmortess },
		{ "itemegg", BuildingType.itemegg },
		{ "itemhandle", BuildingType.itemhandle },
		{ "itemkey", BuildingType.itemkey },
		{ "itempotion", BuildingType.itempotion },
		{ "itemcrystall", BuildingType.itemcrystall },
		{ "itemposoh2", BuildingType.itemposoh2 },
		{ "itemposoh3", BuildingType.itemposoh3 },
		{ "itemposoh4", BuildingType.itemposoh4 },
		{ "itemposoh5", BuildingType.itemposoh5 },
		{ "itemseed", BuildingType.itemseed },
		{ "itemlava", BuildingType.itemlava },
		{ "blockerroots", BuildingType.blockerroots },
		{ "itemscarecrowpumpkin", BuildingType.itemscarecrowpumpkin },
		{ "itemscarecrowrag", BuildingType.itemscarecrowrag },
		{ "itemscarecrowrake", BuildingType.itemscarecrowrake },
		{ "neutralscarecrow", BuildingType.neutralscarecrow },
		{ "mirtessaplace", BuildingType.mirtessaplace },
		{ "itemgrass", BuildingType.itemgrass },
		{ "market", BuildingType.market },
		{ "neutralanimal", BuildingType.neutralanimal },
		{ "neutralhuman", BuildingType.neutralhuman },
		{ "blockereviltreant", BuildingType.blockereviltreant },
		{ "neutralstalagmit", BuildingType.neutralstalagmit },
		{ "blockergnom", BuildingType.blockergnom },
		{ "blockergnomking", BuildingType.blockergnomking },
		{ "itemluten", BuildingType.itemluten },
		{ "blockertroll", BuildingType.blockertroll },
		{ "itemhorn", BuildingType.itemhorn },
		{ "blockermole", BuildingType.blockermole },
		{ "itemglasses_g1", BuildingType.itemglasses_g1 },
		{ "itemglasses_g2", BuildingType.itemglasses_g2 },
		{ "itemglasses_op", BuildingType.itemglasses_op },
		{ "neutrallamp", BuildingType.neutrallamp },
		{ "neutralwagon", BuildingType.neutralwagon },
		{ "neutralwagonplace", BuildingType.neutralwagonplace },
		{ "neutralwagonempty", BuildingType.neutralwagonempty },
		{ "neutralcatapult", BuildingType.neutralcatapult },
		{ "neutralstone", BuildingType.neutralstone },
		{ "neutralsnow", BuildingType.neutralsnow },
		{ "neutraljarovnya", BuildingType.neutraljarovnya },
		{ "neutralkotelok", BuildingType.neutralkotelok },
		{ "neutralsnop", BuildingType.neutralsnop },
		{ "neutralyetihouse", BuildingType.neutralyetihouse },
		{ "neutraltavern", BuildingType.neutraltavern },
		{ "neutralhangryogr", BuildingType.neutralhangryogr },
		{ "neutralstatue", BuildingType.neutralstatue },
		{ "blockerbigmonster", BuildingType.blockerbigmonster },
		{ "neutralyeti2", BuildingType.neutralyeti2 },
		{ "neutralgate", BuildingType.neutralgate },
		{ "itemgatekey", BuildingType.itemgatekey },
		{ "neutraliceplato", BuildingType.neutraliceplato },
		{ "icegiant", BuildingType.icegiant },
		{ "neutralbigweed", BuildingType.neutralbigweed },
		{ "neutralloza", BuildingType.neutralloza },
		{ "neutralliana", BuildingType.neutralliana },
		{ "neutraljunglealtar", BuildingType.neutraljunglealtar },
		{ "neutralcleanaltar", BuildingType.neutralcleanaltar },
		{ "neutralpromenad", BuildingType.neutralpromenad },
		{ "neutralsnail", BuildingType.neutralsnail },
		{ "neutralsnailplace", BuildingType.neutralsnailplace },
		{ "itemleaf", BuildingType.itemleaf },
		{ "neutralmushrooms", BuildingType.neutralmushrooms },
		{ "neutralflower", BuildingType.neutralflower },
		{ "neutralgate2", BuildingType.neutralgate2 },
		{ "neutralsmalltreeant", BuildingType.neutralsmalltreeant },
		{ "neutrallianacage", BuildingType.neutrallianacage },
		{ "neutralleaf", BuildingType.neutralleaf },
		{ "neutraltreeanthand", BuildingType.neutraltreeanthand },
		{ "neutralpylon", BuildingType.neutralpylon },
		{ "neutralflowerbush", BuildingType.neutralflowerbush },
		{ "neutralmagicgates", BuildingType.neutralmagicgates },
		{ "neutralmagiccasket", BuildingType.neutralmagiccasket },
		{ "neutralbigivy", BuildingType.neutralbigivy },
		{ "neutralshackles", BuildingType.neutralshackles },
		{ "neutralport", BuildingType.neutralport },
		{ "neutralboat", BuildingType.neutralboat },
		{ "neutralsteammachine", BuildingType.neutralsteammachine },
		{ "itemstaff1", BuildingType.itemstaff1 },
		{ "itemstaff2", BuildingType.itemstaff2 },
		{ "itemstaff3", BuildingType.itemstaff3 },
		{ "itemspiderweb", BuildingType.itemspiderweb },
		{ "itemstuddedbush", BuildingType.itemstuddedbush },
		{ "neutralchambergates", BuildingType.neutralchambergates },
		{ "neutralduke8", BuildingType.neutralduke8 },
		{ "blockerant2", BuildingType.blockerant2 },
		{ "randomresource", BuildingType.randomresource },
		{ "blockerdarkroot", BuildingType.blockerdarkroot },
		{ "neutralbigflowerbush", BuildingType.neutralbigflowerbush },
		{ "neutraltrollhouse", BuildingType.neutraltrollhouse },
		{ "neutralkoteloktroll", BuildingType.neutralkoteloktroll },
		{ "itemgrasstroll", BuildingType.itemgrasstroll },
		{ "neutraltrollking", BuildingType.neutraltrollking },
		{ "neutraltrollaltar", BuildingType.neutraltrollaltar },
		{ "neutraltrollshaman", BuildingType.neutraltrollshaman },
		{ "neutrallavapump", BuildingType.neutrallavapump },
		{ "neutralbigtree", BuildingType.neutralbigtree },
		{ "neutraltower", BuildingType.neutraltower },
		{ "neutralcastlegate", BuildingType.neutralcastlegate },
		{ "neutralzeppelin", BuildingType.neutralzeppelin },
		{ "itemzeppelinvint", BuildingType.itemzeppelinvint },
		{ "neutraltwistedroots", BuildingType.neutraltwistedroots },
		{ "neutralgryphon", BuildingType.neutralgryphon },
		{ "neutralhardroots", BuildingType.neutralhardroots },
		{ "mirtessaplace2", BuildingType.mirtessaplace2 },
		{ "neutralgriffins", BuildingType.neutralgriffins },
		{ "neutralcolumn", BuildingType.neutralcolumn },
		{ "neutralflyship", BuildingType.neutralflyship },
		{ "itemaltarcrystall", BuildingType.itemaltarcrystall },
		{ "neutralaltarcrystall", BuildingType.neutralaltarcrystall },
		{ "blockerbigshell", BuildingType.blockerbigshell },
		{ "blockeromar", BuildingType.blockeromar },
		{ "itemseaweed", BuildingType.itemseaweed },
		{ "neutralshell", BuildingType.neutralshell },
		{ "itemsharpcorall", BuildingType.itemsharpcorall },
		{ "itempearl", BuildingType.itempearl },
		{ "blockerbubble", BuildingType.blockerbubble },
		{ "neutralmermaindhome", BuildingType.neutralmermaindhome },
		{ "neutralwatermill", BuildingType.neutralwatermill },
		{ "neutralsewer", BuildingType.neutralsewer },
		{ "neutralindustrialpipe", BuildingType.neutralindustrialpipe },
		{ "neutralfactory", BuildingType.neutralfactory },
		{ "neutraldirtymeadow", BuildingType.neutraldirtymeadow },
		{ "neutraldirtypond", BuildingType.neutraldirtypond },
		{ "neutralsulfur", BuildingType.neutralsulfur },
		{ "neutralvolcano", BuildingType.neutralvolcano },
		{ "itemblacksmithhummer", BuildingType.itemblacksmithhummer },
		{ "neutralaquariumplace", BuildingType.neutralaquariumplace },
		{ "neutralaquarium", BuildingType.neutralaquarium },
		{ "neutralbigcrystal", BuildingType.neutralbigcrystal },
		{ "neutralsmallcrystall", BuildingType.neutralsmallcrystall },
		{ "mechamonstro", BuildingType.mechamonstro },
		{ "neutralmechanohardroots", BuildingType.neutralmechanohardroots },
		{ "neutralwatercatapult", BuildingType.neutralwatercatapult },
		{ "neutralsmith", BuildingType.neutralsmith },
		{ "neutraldutch", BuildingType.neutraldutch },
		{ "neutraldamb1", BuildingType.neutraldamb1 },
		{ "neutraldamb2", BuildingType.neutraldamb2 },
		{ "neutralgryphonking", BuildingType.neutralgryphonking },
		{ "neutralomarplace", BuildingType.neutralomarplace },
		{ "neutralblackhead", BuildingType.neutralblackhead },
		{ "neutralseaking", BuildingType.neutralseaking },
		{ "blockerbigbridge", BuildingType.blockerbigbridge },
		{ "blockersulfur", BuildingType.blockersulfur },
		{ "neutralmostovaya", BuildingType.neutralmostovaya },
		{ "neutralL01ceraft", BuildingType.neutralL01ceraft },
		{ "itemL01cesail", BuildingType.itemL01cesail },
		{ "itemL01cerope", BuildingType.itemL01cerope },
		{ "itemL01cemarsh", BuildingType.itemL01cemarsh },
		{ "neutralL03cedoor", BuildingType.neutralL03cedoor },
		{ "neutralL03celever", BuildingType.neutralL03celever },
		{ "neutralL04cepit", BuildingType.neutralL04cepit },
		{ "neutralL04cegate", BuildingType.neutralL04cegate },
		{ "neutralL05cepirathouse", BuildingType.neutralL05cepirathouse },
		{ "neutralL06cetavern", BuildingType.neutralL06cetavern },
		{ "neutralL06cecube", BuildingType.neutralL06cecube },
		{ "itemL06cebush", BuildingType.itemL06cebush },
		{ "neutralL07ceship", BuildingType.neutralL07ceship },
		{ "neutralL07cefire", BuildingType.neutralL07cefire },
		{ "neutralL07cesnop", BuildingType.neutralL07cesnop },
		{ "neutralcrakenaltar", BuildingType.neutralcrakenaltar },
		{ "neutralcrakenaltarplace", BuildingType.neutralcrakenaltarplace },
		{ "neutralcrakenaltarempty", BuildingType.neutralcrakenaltarempty },
		{ "neutralcrystalplace", BuildingType.neutralcrystalplace },
		{ "neutralcannon1", BuildingType.neutralcannon1 },
		{ "neutralcannon2", BuildingType.neutralcannon2 },
		{ "neutralcannonbullets", BuildingType.neutralcannonbullets },
		{ "neutralcraken", BuildingType.neutralcraken },
		{ "neutralmine", BuildingType.neutralmine }
	};

	/// <summary>
	/// Must run as a coroutine (StartCoroutine), since it yields between sections and between
	/// items; it returns nothing and reports success only by setting iUI.instance.LevelLoaded at
	/// the end.
	/// </summary>
	public IEnumerator LoadLevel(string levelName)
	{
		// An empty name ends the coroutine before anything is cleared, so the current level stays
		// in place.
		if (levelName == string.Empty)
		{
			yield break;
		}
		XmlDocument doc = new XmlDocument();
		// With no resolver, the parser does not fetch external DTDs or entities referenced by the
		// file.
		doc.XmlResolver = null;
		// The level file is expected at Levels/<levelName>.xml inside the streaming assets folder.
		string filename = Path.Combine(Application.streamingAssetsPath, "Levels/" + levelName + ".xml");
		// On platforms where the streaming assets path is a URL rather than a file path, File IO
		// cannot read it, so the text is downloaded through WWW and parsed from a string.
		if (filename.Contains("://"))
		{
			WWW www = new WWW(filename);
			// Waits until the request finishes before reading its text.
			yield return www;
			try
			{
				// A malformed document is logged and the coroutine stops; no controller has been
				// cleared yet, so the previous level's objects remain.
				doc.LoadXml(www.text);
			}
			catch (XmlException ex)
			{
				Debug.LogError(ex);
				yield break;
			}
		}
		else
		{
			try
			{
				doc.Load(filename);
			}
			catch (XmlException ex2)
			{
				Debug.LogError(ex2);
				yield break;
			}
		}

		// levelNumber and isExtraLevel are taken from the level name already stored in
		// LevelController, before this method overwrites it with levelName below.
		int levelNumber = 0;
		bool isExtraLevel = false;
		try
		{
			// The last two characters of the stored name are parsed as the number; for example a
			// stored name ending in "07" gives 7. A name shorter than two characters or a
			// non-numeric tail throws and drops into the catch, leaving the number 0.
			levelNumber = UnityBuiltins.parseInt(LevelController.instance.LevelName.Substring(LevelController.instance.LevelName.Length - 2, 2));
			// Only a stored name of exactly eight characters counts as an extra level; this flag
			// later shifts the collectable index by 40 and grants map or amulet items.
			isExtraLevel = LevelController.instance.LevelName.Length == 8;
		}
		catch (Exception)
		{
			// levelNumber 0 disables the cebook branch and the extra-level item grants further
			// down.
			levelNumber = 0;
		}
		iUI.instance.Reset();
		LevelController.instance.LevelName = levelName;
		XmlNode config = doc.SelectSingleNode("config");
		// The config element and its backgroundimage child with a filename attribute are required;
		// if either is absent, the null access throws and the coroutine ends here.
		LevelController.instance.BackgroundImage = config.SelectSingleNode("backgroundimage").Attributes.GetNamedItem("filename").Value;
		// Existing buildings are cleared before any new ones are added, so a reload does not
		// duplicate them.
		BuildingsController.instance.Clear();
		// Current amounts and caps are zeroed for every level, so caps not given in the file stay
		// 0.
		LevelController.instance.treeResource = 0;
		LevelController.instance.foodResource = 0;
		LevelController.instance.crystallResource = 0;
		LevelController.instance.waterResource = 0;
		LevelController.instance.treeResourceMax = 0;
		LevelController.instance.foodResourceMax = 0;
		LevelController.instance.crystallResourceMax = 0;
		LevelController.instance.waterResourceMax = 0;

		XmlNode resources = config.SelectSingleNode("resources");
		if (resources != null)
		{
			foreach (XmlNode resource in resources.SelectNodes("resource"))
			{
				int amount;
				// A missing or unparsable amount yields parsed false and amount 0.
				bool parsed = TryReadInt(resource, "amount", out amount);
				// Resource names not listed below are ignored, and a later entry with the same
				// name overwrites an earlier one.
				switch (resource.Attributes.GetNamedItem("name").Value)
				{
				case "tree":
					// Initial amounts fall back to 0 when the amount cannot be read.
					LevelController.instance.initTreeResource = parsed ? amount : 0;
					break;
				case "food":
					LevelController.instance.initFoodResource = parsed ? amount : 0;
					break;
				case "crystall":
					LevelController.instance.initCrystallResource = parsed ? amount : 0;
					break;
				case "water":
					LevelController.instance.initWaterResource = parsed ? amount : 0;
					break;
				case "treemax":
					// Caps are only written when parsed, so an unreadable cap keeps the 0 set
					// above.
					if (parsed)
					{
						LevelController.instance.treeResourceMax = amount;
					}
					break;
				case "foodmax":
					if (parsed)
					{
						LevelController.instance.foodResourceMax = amount;
					}
					break;
				case "crystallmax":
					if (parsed)
					{
						LevelController.instance.crystallResourceMax = amount;
					}
					break;
				case "watermax":
					if (parsed)
					{
						LevelController.instance.waterResourceMax = amount;
					}
					break;
				}
			}
			// One frame passes before the initial values are applied.
			yield return null;
			// Applies the init values gathered above; this runs only when a resources element
			// exists, so a level without one keeps whatever init values were set before.
			LevelController.instance.SetInitResourceValues();
		}

		// Waypoints are rebuilt in two passes: the first creates every waypoint and records the
		// indexes it links to, the second turns those indexes into references once all waypoints
		// exist.
		WayPointsController.instance.Clear();
		XmlNode waypointsNode = config.SelectSingleNode("waypoints");
		if (waypointsNode != null)
		{
			// Maps each waypoint's Index to the raw list of indexes it is connected to; Add throws
			// if two waypoints share an Index.
			Dictionary<int, int[]> connections = new Dictionary<int, int[]>();
			// Sized to the number of waypoint elements so the second pass can scan all of them.
			WayPoint[] wayPoints = new WayPoint[waypointsNode.SelectNodes("waypoint").Count];
			int wayPointCount = 0;
			foreach (XmlNode node in waypointsNode.SelectNodes("waypoint"))
			{
				WayPoint wayPoint = WayPointsController.instance.Add();
				// The index attribute is required on every waypoint; it is the key other waypoints
				// and buildings use to refer to it.
				wayPoint.Index = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("index").Value);
				ReadPosition(wayPoint.transform, node);
				int[] connected = new int[node.SelectNodes("connected").Count];
				// Any waypoint carrying an exit attribute becomes the level's way out; when
				// several do, the last one in the file wins.
				if (node.Attributes.GetNamedItem("exit") != null)
				{
					LevelController.instance.WayOut = wayPoint;
				}
				// The reference array has one slot per connected element; slots stay null if a
				// listed index matches no waypoint.
				wayPoint.ConnectedWayPoints = new WayPoint[connected.Length];
				wayPoints[wayPointCount++] = wayPoint;
				int connectedCount = 0;
				foreach (XmlNode link in node.SelectNodes("connected"))
				{
					// For example, a waypoint with connected children of index 1 and 5 stores [1,
					// 5] here.
					connected[connectedCount++] = UnityBuiltins.parseInt(link.Attributes.GetNamedItem("index").Value);
				}
				connections.Add(wayPoint.Index, connected);
				yield return null;
			}
			// Second pass: links are filled in the order the waypoints appear in the file, not in
			// the order of the connected list.
			foreach (WayPoint wayPoint in wayPoints)
			{
				int linkCount = 0;
				int[] connected = connections[wayPoint.index];
				foreach (WayPoint other in wayPoints)
				{
					// Each other waypoint whose Index appears in this waypoint's list is appended;
					// with [1, 5], waypoint 5 listed before waypoint 1 in the file fills slot 0.
					if (axiTools.Contains((UnityScript.Lang.Array)(System.Array)connected, other.Index))
					{
						wayPoint.ConnectedWayPoints[linkCount++] = other;
					}
				}
				yield return null;
			}
		}

		XmlNode buildingsNode = config.SelectSingleNode("buildings");
		if (buildingsNode != null)
		{
			// Each building element is turned into at most one building; elements whose type
			// yields nothing still cost one frame.
			foreach (XmlNode node in buildingsNode.SelectNodes("building"))
			{
				string type = node.Attributes.GetNamedItem("type").Value;
				BuildingType simpleType;
				// Types in SimpleBuildingTypes are created directly; any other type leaves
				// building null unless a special branch below creates it.
				var building = SimpleBuildingTypes.TryGetValue(type, out simpleType) ? BuildingsController.instance.Add(simpleType) : null;
				// The lenta attribute only matters for the tree of life, whose building is cast to
				// TreeOfLife.
				if (type == "lifetree" && node.Attributes.GetNamedItem("lenta") != null)
				{
					(building as TreeOfLife).Lenta = true;
				}
				if (type == "itemgoldleaf")
				{
					// Gold leaves keep index 0 when their index attribute cannot be read, and a
					// message is printed to the console.
					int leafIndex = 0;
					try
					{
						leafIndex = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("index").Value);
					}
					catch (Exception)
					{
						print("Лепесток без индекса. Установите индекс и пересохраните уровень.");
					}
					// In edit mode every leaf is placed; in play, a leaf is placed only if its
					// slot in CEController.Leafs is false.
					if (EditorController.EditMode || !CEController.instance.Leafs[leafIndex])
					{
						building = BuildingsController.instance.Add(BuildingType.itemgoldleaf);
						(building as ItemGoldLeaf).index = leafIndex;
					}
				}
				// Morphs and books are only placed when the CE game mode is active.
				if (type == "cemorph" && GameModes.instance.CE)
				{
					// morphindex is 1-based: a morphindex of 3 checks MorphObjects[2].
					int morphIndex = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("morphindex").Value);
					if (EditorController.EditMode || !CEController.instance.MorphObjects[morphIndex - 1])
					{
						building = BuildingsController.instance.Add(BuildingType.cemorph);
						(building as CEMorph).index = morphIndex;
					}
				}
				else if (type == "cebook" && GameModes.instance.CE && levelNumber > 0)
				{
					// The collected-book slot is levelNumber - 1, offset by 40 for extra levels;
					// for example extra level 3 checks slot 42 and normal level 3 checks slot 2.
					if (EditorController.EditMode || !CEController.instance.CollectObjects[(isExtraLevel ? 40 : 0) + levelNumber - 1])
					{
						building = BuildingsController.instance.Add(BuildingType.cebook);
					}
				}

				// Uses Unity's object truth test, so a null or destroyed building skips all
				// attribute handling.
				if (building)
				{
					ReadPosition(building.transform, node);
					// The remaining attributes are optional; each is applied only when present,
					// and the cast-based ones assume the building is of the matching class.
					if (node.Attributes.GetNamedItem("Order") != null)
					{
						building.Order = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("Order").Value);
					}
					if (node.Attributes.GetNamedItem("connectedTo") != null)
					{
						// Resolves the waypoint by index, which works because all waypoints were
						// created in the section above.
						building.ConnectedPoint = WayPointsController.instance.GetByIndex(UnityBuiltins.parseInt(node.Attributes.GetNamedItem("connectedTo").Value));
					}
					if (node.Attributes.GetNamedItem("level") != null)
					{
						// UpdateLevelState runs right after Level is set, before levelmax and the
						// other attributes are read.
						building.Level = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("level").Value);
						building.UpdateLevelState();
					}
					if (node.Attributes.GetNamedItem("levelmax") != null)
					{
						building.LevelMax = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("levelmax").Value);
					}
					if (node.Attributes.GetNamedItem("resourceamount") != null)
					{
						// Resource storages and random resources store the amount differently, so
						// the amount is routed by the building's class; a building that is neither
						// ignores it.
						if (building is IResourceStorage)
						{
							(building as IResourceStorage).SetAmount(UnityBuiltins.parseInt(node.Attributes.GetNamedItem("resourceamount").Value));
						}
						else if (building as RandomResource)
						{
							(building as RandomResource).resourceAmount = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("resourceamount").Value);
						}
					}
					if (node.Attributes.GetNamedItem("resourcetype") != null)
					{
						// The resource type follows the same routing as the amount above.
						if (building is IResourcePostament)
						{
							(building as IResourcePostament).SetResourceType(UnityBuiltins.parseInt(node.Attributes.GetNamedItem("resourcetype").Value));
						}
						else if (building as RandomResource)
						{
							(building as RandomResource).resourceType = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("resourcetype").Value);
						}
					}
					if (node.Attributes.GetNamedItem("resourcetime") != null)
					{
						(building as IResourcePostament).genTime = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("resourcetime").Value);
					}
					if (node.Attributes.GetNamedItem("markettype") != null)
					{
						(building as Market).SetResourceType(UnityBuiltins.parseInt(node.Attributes.GetNamedItem("markettype").Value));
					}
					// inverted, stoneblocker, lavina and message are flags: their presence alone
					// sets true, whatever their value.
					if (node.Attributes.GetNamedItem("inverted") != null)
					{
						building.Inverted = true;
					}
					if (node.Attributes.GetNamedItem("angle3d") != null)
					{
						building.Angle3d = UnityBuiltins.parseFloat(node.Attributes["angle3d"].Value);
					}
					if (node.Attributes.GetNamedItem("distance3d") != null)
					{
						// The distance is parsed as a float and truncated toward zero, so "12.9"
						// becomes 12.
						building.Distance3d = (int)UnityBuiltins.parseFloat(node.Attributes["distance3d"].Value);
					}
					if (node.Attributes.GetNamedItem("lampnum") != null)
					{
						(building as NeutralLamp).LampNum = UnityBuiltins.parseInt(node.Attributes["lampnum"].Value);
					}
					if (node.Attributes.GetNamedItem("stoneblocker") != null)
					{
						(building as NeutralSnow).stoneblocker = true;
					}
					if (node.Attributes.GetNamedItem("lavina") != null)
					{
						(building as NeutralSnow).lavina = true;
					}
					if (node.Attributes.GetNamedItem("message") != null)
					{
						building.Message = true;
					}
					if (node.Attributes.GetNamedItem("monstertype") != null)
					{
						BlockerMonster monster = building as BlockerMonster;
						// Unrecognised monster type strings leave the monster's current type
						// unchanged.
						switch (node.Attributes.GetNamedItem("monstertype").Value)
						{
						case "Ghost":
							monster.CurrentMonsterType = BlockerMonster.MonsterType.Ghost;
							break;
						case "Troll":
							monster.CurrentMonsterType = BlockerMonster.MonsterType.Troll;
							break;
						case "Yeti":
							monster.CurrentMonsterType = BlockerMonster.MonsterType.Yeti;
							break;
						case "Ogr":
							monster.CurrentMonsterType = BlockerMonster.MonsterType.Ogr;
							break;
						case "CaveTroll":
							monster.CurrentMonsterType = BlockerMonster.MonsterType.CaveTroll;
							break;
						case "Venus":
							monster.CurrentMonsterType = BlockerMonster.MonsterType.Venus;
							break;
						case "Bandit":
							monster.CurrentMonsterType = BlockerMonster.MonsterType.Bandit;
							break;
						case "Knight":
							monster.CurrentMonsterType = BlockerMonster.MonsterType.Knight;
							break;
						case "Pirate":
							monster.CurrentMonsterType = BlockerMonster.MonsterType.Pirate;
							break;
						}
					}
					if (node.Attributes.GetNamedItem("bigmonstertype") != null)
					{
						BlockerBigMonster bigMonster = building as BlockerBigMonster;
						switch (node.Attributes.GetNamedItem("bigmonstertype").Value)
						{
						case "Yeti":
							bigMonster.CurrentMonsterType = BlockerBigMonster.MonsterType.Yeti;
							break;
						case "WinterBeast":
							bigMonster.CurrentMonsterType = BlockerBigMonster.MonsterType.WinterBeast;
							break;
						case "GateGuard":
							bigMonster.CurrentMonsterType = BlockerBigMonster.MonsterType.GateGuard;
							break;
						}
					}
					// Only the first of the variant attributes from treetype to nfacttype found on
					// a node is applied; roottype and handtype are checked on their own.
					int variant;
					if (node.Attributes.GetNamedItem("treetype") != null)
					{
						// Tree variants 0 to 4 are accepted; any other text leaves TreeType as it
						// was.
						if (TryParseVariant(node.Attributes.GetNamedItem("treetype").Value, 4, out variant))
						{
							(building as BlockerBulkSticks).TreeType = variant;
						}
					}
					else if (node.Attributes.GetNamedItem("bridgetype") != null)
					{
						// The upper bound passed to TryParseVariant is inclusive, so bridge types
						// 0 to 5 are accepted.
						if (TryParseVariant(node.Attributes.GetNamedItem("bridgetype").Value, 5, out variant))
						{
							(building as BlockerBridge).BridgeType = variant;
						}
					}
					else if (node.Attributes.GetNamedItem("towertype") != null)
					{
						// Tower types accept only "0" or "1".
						if (TryParseVariant(node.Attributes.GetNamedItem("towertype").Value, 1, out variant))
						{
							(building as NeutralTower).NeutralTowerType = variant;
						}
					}
					else if (node.Attributes.GetNamedItem("meadowtype") != null)
					{
						if (TryParseVariant(node.Attributes.GetNamedItem("meadowtype").Value, 2, out variant))
						{
							(building as NeutralDirtyMeadow).MeadowType = variant;
						}
					}
					else if (node.Attributes.GetNamedItem("pipetype") != null)
					{
						if (TryParseVariant(node.Attributes.GetNamedItem("pipetype").Value, 2, out variant))
						{
							(building as NeutralSewer).PipeType = variant;
						}
					}
					else if (node.Attributes.GetNamedItem("bbridgetype") != null)
					{
						// Big bridge types accept "0" to "3".
						if (TryParseVariant(node.Attributes.GetNamedItem("bbridgetype").Value, 3, out variant))
						{
							(building as BlockerBigBridge).BigdridgeType = variant;
						}
					}
					else if (node.Attributes.GetNamedItem("itmcrystalltype") != null)
					{
						if (TryParseVariant(node.Attributes.GetNamedItem("itmcrystalltype").Value, 3, out variant))
						{
							(building as ItemAltarCrystall).ItemCrystallType = variant;
						}
					}
					else if (node.Attributes.GetNamedItem("nminetype") != null)
					{
						if (TryParseVariant(node.Attributes.GetNamedItem("nminetype").Value, 2, out variant))
						{
							(building as NeutralMine).NeutralMineType = variant;
						}
					}
					else if (node.Attributes.GetNamedItem("nfacttype") != null)
					{
						if (TryParseVariant(node.Attributes.GetNamedItem("nfacttype").Value, 2, out variant))
						{
							(building as NeutralFactory).NeutralFactoryType = variant;
						}
					}
					if (node.Attributes.GetNamedItem("roottype") != null)
					{
						// Root types accept "0" to "5" and are applied even when one of the
						// variant attributes above was also present.
						if (TryParseVariant(node.Attributes.GetNamedItem("roottype").Value, 5, out variant))
						{
							(building as NeutralTwistedRoots).rootType = variant;
						}
					}
					if (node.Attributes.GetNamedItem("animaltype") != null)
					{
						NeutralAnimal animal = building as NeutralAnimal;
						// Unrecognised animal type strings leave the current animal type
						// unchanged.
						switch (node.Attributes.GetNamedItem("animaltype").Value)
						{
						case "RabbitWhite":
							animal.CurrentAnimalType = NeutralAnimal.AnimalType.RabbitWhite;
							break;
						case "RabbitGray":
							animal.CurrentAnimalType = NeutralAnimal.AnimalType.RabbitGray;
							break;
						case "Duck":
							animal.CurrentAnimalType = NeutralAnimal.AnimalType.Duck;
							break;
						case "Butterfly":
							animal.CurrentAnimalType = NeutralAnimal.AnimalType.Butterfly;
							break;
						}
						// Colour applies only to butterflies; it starts opaque white and each
						// channel attribute, a float, overrides one component.
						if (animal.CurrentAnimalType == NeutralAnimal.AnimalType.Butterfly)
						{
							Color color = new Color(1f, 1f, 1f, 1f);
							if (node.Attributes.GetNamedItem("color_r") != null)
							{
								color.r = UnityBuiltins.parseFloat(node.Attributes.GetNamedItem("color_r").Value);
							}
							if (node.Attributes.GetNamedItem("color_g") != null)
							{
								color.g = UnityBuiltins.parseFloat(node.Attributes.GetNamedItem("color_g").Value);
							}
							if (node.Attributes.GetNamedItem("color_b") != null)
							{
								color.b = UnityBuiltins.parseFloat(node.Attributes.GetNamedItem("color_b").Value);
							}
							if (node.Attributes.GetNamedItem("color_a") != null)
							{
								color.a = UnityBuiltins.parseFloat(node.Attributes.GetNamedItem("color_a").Value);
							}
							animal.color = color;
						}
					}
					if (node.Attributes.GetNamedItem("humantype") != null)
					{
						NeutralHuman human = building as NeutralHuman;
						// Unrecognised human type strings leave the current type unchanged.
						switch (node.Attributes.GetNamedItem("humantype").Value)
						{
						case "Man":
							human.CurrentHumanType = NeutralHuman.HumanType.Man;
							break;
						case "Woman":
							human.CurrentHumanType = NeutralHuman.HumanType.Woman;
							break;
						case "Gnom":
							human.CurrentHumanType = NeutralHuman.HumanType.Gnom;
							break;
						case "Winter":
							human.CurrentHumanType = NeutralHuman.HumanType.Winter;
							break;
						case "Jungle":
							human.CurrentHumanType = NeutralHuman.HumanType.Jungle;
							break;
						case "Shaman":
							human.CurrentHumanType = NeutralHuman.HumanType.Shaman;
							break;
						case "Pirate":
							human.CurrentHumanType = NeutralHuman.HumanType.Pirate;
							break;
						case "PirateCaptain":
							human.CurrentHumanType = NeutralHuman.HumanType.PirateCaptain;
							break;
						}
					}
					if (node.Attributes.GetNamedItem("altartype") != null)
					{
						// The same altartype attribute serves two altar classes; whichever cast
						// succeeds gets the value, and the troll altar only knows t1 and t2.
						NeutralJungleAltar jungleAltar = building as NeutralJungleAltar;
						NeutralTrollAltar trollAltar = building as NeutralTrollAltar;
						if (jungleAltar)
						{
							switch (node.Attributes.GetNamedItem("altartype").Value)
							{
							case "t1":
								jungleAltar.altarType = NeutralJungleAltar.AltarType.t1;
								break;
							case "t2":
								jungleAltar.altarType = NeutralJungleAltar.AltarType.t2;
								break;
							case "t3":
								jungleAltar.altarType = NeutralJungleAltar.AltarType.t3;
								break;
							case "t4":
								jungleAltar.altarType = NeutralJungleAltar.AltarType.t4;
								break;
							}
						}
						if (trollAltar)
						{
							switch (node.Attributes.GetNamedItem("altartype").Value)
							{
							case "t1":
								trollAltar.altarType = NeutralTrollAltar.AltarType.t1;
								break;
							case "t2":
								trollAltar.altarType = NeutralTrollAltar.AltarType.t2;
								break;
							}
						}
					}
					if (node.Attributes.GetNamedItem("vinttype") != null)
					{
						ItemZeppelinVint vint = building as ItemZeppelinVint;
						switch (node.Attributes.GetNamedItem("vinttype").Value)
						{
						case "t1":
							vint.vintType = ItemZeppelinVint.VintType.t1;
							break;
						case "t2":
							vint.vintType = ItemZeppelinVint.VintType.t2;
							break;
						case "t3":
							vint.vintType = ItemZeppelinVint.VintType.t3;
							break;
						}
					}
					if (node.Attributes.GetNamedItem("lozatype") != null)
					{
						NeutralLoza loza = building as NeutralLoza;
						switch (node.Attributes.GetNamedItem("lozatype").Value)
						{
						case "t1":
							loza.lozaType = NeutralLoza.LozaType.t1;
							break;
						case "t2":
							loza.lozaType = NeutralLoza.LozaType.t2;
							break;
						}
					}
					if (node.Attributes.GetNamedItem("stonetype") != null)
					{
						NeutralStone stone = building as NeutralStone;
						switch (node.Attributes.GetNamedItem("stonetype").Value)
						{
						// Stone types are named L17, L28 and L32; other strings leave the stone
						// type unchanged.
						case "L17":
							stone.stoneType = NeutralStone.StoneType.L17;
							break;
						case "L28":
							stone.stoneType = NeutralStone.StoneType.L28;
							break;
						case "L32":
							stone.stoneType = NeutralStone.StoneType.L32;
							break;
						}
					}
					if (node.Attributes.GetNamedItem("handtype") != null)
					{
						// Hand variants accept "0" to "2".
						if (TryParseVariant(node.Attributes.GetNamedItem("handtype").Value, 2, out variant))
						{
							(building as NeutralTreeAntHand).hand = variant;
						}
					}
					// The icon update and late initialization run only after every attribute has
					// been applied, so they see the final configuration.
					building.UpdateIcon();
					building.LateInitialize();
				}
				// One frame per building element, whether or not a building was placed.
				yield return null;
			}
		}

		DecorsController.instance.Clear();
		XmlNode decorationsNode = config.SelectSingleNode("decorations");
		if (decorationsNode != null)
		{
			foreach (XmlNode node in decorationsNode.SelectNodes("decoration"))
			{
				// The name and collection attributes are required; Add may return nothing, in
				// which case the element is skipped.
				var decor = DecorsController.instance.Add(node.Attributes.GetNamedItem("name").Value, node.Attributes.GetNamedItem("collection").Value);
				if (decor)
				{
					decor.Name = node.Attributes.GetNamedItem("name").Value;
					decor.CollectionName = node.Attributes.GetNamedItem("collection").Value;
					ReadPosition(decor.transform, node);
					// Decorations use a lowercase order attribute, unlike buildings, which use
					// Order.
					if (node.Attributes.GetNamedItem("order") != null)
					{
						decor.Order = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("order").Value);
					}
					if (node.Attributes.GetNamedItem("scale") != null)
					{
						decor.Scale = UnityBuiltins.parseFloat(node.Attributes.GetNamedItem("scale").Value);
					}
					if (node.Attributes.GetNamedItem("scalex") != null)
					{
						decor.ScaleX = UnityBuiltins.parseFloat(node.Attributes.GetNamedItem("scalex").Value);
					}
					if (node.Attributes.GetNamedItem("scaley") != null)
					{
						decor.ScaleY = UnityBuiltins.parseFloat(node.Attributes.GetNamedItem("scaley").Value);
					}
					if (node.Attributes.GetNamedItem("light") != null)
					{
						decor.DecorLight = UnityBuiltins.parseInt(node.Attributes.GetNamedItem("light").Value);
					}
					// Decoration colour defaults to opaque white, with each channel given as an
					// integer.
					Color32 decorColor = new Color32(255, 255, 255, 255);
					if (node.Attributes.GetNamedItem("color_r") != null)
					{
						// The int is cast to byte without range checks; in the default unchecked
						// context, a value of 300 wraps to 44.
						decorColor.r = (byte)UnityBuiltins.parseInt(node.Attributes.GetNamedItem("color_r").Value);
					}
					if (node.Attributes.GetNamedItem("color_g") != null)
					{
						decorColor.g = (byte)UnityBuiltins.parseInt(node.Attributes.GetNamedItem("color_g").Value);
					}
					if (node.Attributes.GetNamedItem("color_b") != null)
					{
						decorColor.b = (byte)UnityBuiltins.parseInt(node.Attributes.GetNamedItem("color_b").Value);
					}
					if (node.Attributes.GetNamedItem("color_a") != null)
					{
						decorColor.a = (byte)UnityBuiltins.parseInt(node.Attributes.GetNamedItem("color_a").Value);
					}
					decor.DecorColor = decorColor;
					if (node.Attributes.GetNamedItem("complex") != null)
					{
						// The complex attribute is only used when the decoration is a
						// DecorComplex; its comma-separated names are each passed to setName with
						// false, in list order.
						DecorComplex complex = decor as DecorComplex;
						if (complex)
						{
							foreach (string part in node.Attributes.GetNamedItem("complex").Value.Split(','))
							{
								complex.setName(part, false);
							}
						}
					}
				}
				yield return null;
			}
		}

		// Bonuses are cleared even when the level has no settings element.
		BonusController.instance.Clear();
		XmlNode settings = config.SelectSingleNode("settings");
		if (settings != null)
		{
			// Without a timers element, the level time limits, bonus time and star thresholds keep
			// their previous values.
			XmlNode timers = settings.SelectSingleNode("timers");
			if (timers != null)
			{
				// Time is set to -1 while the limits change and back to 0 once they are set, for
				// both level and bonus timers.
				LevelController.instance.LevelTime = -1f;
				// The limit and bonuslimit attributes are required when timers is present.
				LevelController.instance.LevelTimeLimit = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("limit").Value);
				if (timers.Attributes.GetNamedItem("limitpro") != null)
				{
					LevelController.instance.LevelTimeLimitPro = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("limitpro").Value);
				}
				else
				{
					// Without limitpro, the pro limit equals the normal limit.
					LevelController.instance.LevelTimeLimitPro = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("limit").Value);
				}
				LevelController.instance.LevelTime = 0f;
				BonusController.instance.BonusTime = -1f;
				BonusController.instance.BonusTimeLimit = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("bonuslimit").Value);
				BonusController.instance.BonusTime = 0f;
				if (timers.Attributes.GetNamedItem("stars3") != null)
				{
					LevelController.instance.Stars3 = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("stars3").Value);
				}
				else
				{
					// Star thresholds default to 50 for three stars and 25 for two when not given.
					LevelController.instance.Stars3 = 50;
				}
				if (timers.Attributes.GetNamedItem("stars2") != null)
				{
					LevelController.instance.Stars2 = UnityBuiltins.parseInt(timers.Attributes.GetNamedItem("stars2").Value);
				}
				else
				{
					LevelController.instance.Stars2 = 25;
				}
			}
			// When settings exists, it must contain a bonuses element, since it is used without a
			// null check.
			foreach (XmlNode bonus in settings.SelectSingleNode("bonuses").SelectNodes("bonus"))
			{
				// An unrecognised bonus type falls through with the enum's default value, and the
				// bonus is still added at its pos.
				BonusController.BonusType bonusType = default(BonusController.BonusType);
				switch (bonus.Attributes["type"].Value)
				{
				case "speed":
					bonusType = BonusController.BonusType.speed;
					break;
				case "freeze":
					bonusType = BonusController.BonusType.freeze;
					break;
				case "worker":
					bonusType = BonusController.BonusType.worker;
					break;
				case "incpickup":
					bonusType = BonusController.BonusType.incpickup;
					break;
				case "renew":
					bonusType = BonusController.BonusType.renew;
					break;
				case "incgenerate":
					bonusType = BonusController.BonusType.incgenerate;
					break;
				}
				BonusController.instance.Add(bonusType, UnityBuiltins.parseInt(bonus.Attributes.GetNamedItem("pos").Value));
			}
		}

		Tasks.instance.Clear();
		XmlNode tasksNode = config.SelectSingleNode("tasks");
		if (tasksNode != null)
		{
			// Each task needs building, condition and text attributes, passed to Tasks in that
			// order.
			foreach (XmlNode task in tasksNode.SelectNodes("task"))
			{
				Tasks.instance.Add(task.Attributes.GetNamedItem("building").Value, task.Attributes.GetNamedItem("condition").Value, task.Attributes.GetNamedItem("text").Value);
			}
		}

		CinemaController.instance.Clear();
		XmlNode cinemationsNode = config.SelectSingleNode("cinemations");
		if (cinemationsNode != null)
		{
			foreach (XmlNode cinemaNode in cinemationsNode.SelectNodes("cinemation"))
			{
				// Each cinematic is created with its name and length first, then its events are
				// appended in file order.
				var cinema = CinemaController.instance.AddCinema(cinemaNode.Attributes.GetNamedItem("name").Value, UnityBuiltins.parseInt(cinemaNode.Attributes.GetNamedItem("length").Value));
				foreach (XmlNode eventNode in cinemaNode.SelectNodes("event"))
				{
					// The event type is derived by CinemaEvent from the type string; the branches
					// below read only the attributes their type needs.
					CinemaEvent cinemaEvent = new CinemaEvent(eventNode.Attributes.GetNamedItem("type").Value);
					var eventType = cinemaEvent.type;
					if (eventType == cinemaTypes.cameraMove)
					{
						cinemaEvent.start = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("start").Value);
						cinemaEvent.length = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("length").Value);
						// Positions are "x,y" pairs; for example startP "10,20" gives a camera
						// start of (10, 20).
						string[] values = eventNode.Attributes.GetNamedItem("startP").Value.Split(',');
						cinemaEvent.camStartPos = new Vector2(UnityBuiltins.parseFloat(values[0]), UnityBuiltins.parseFloat(values[1]));
						values = eventNode.Attributes.GetNamedItem("endP").Value.Split(',');
						cinemaEvent.camEndPos = new Vector2(UnityBuiltins.parseFloat(values[0]), UnityBuiltins.parseFloat(values[1]));
						// scale holds the start and end zoom as one "start,end" pair.
						values = eventNode.Attributes.GetNamedItem("scale").Value.Split(',');
						cinemaEvent.camStartScale = UnityBuiltins.parseFloat(values[0]);
						cinemaEvent.camEndScale = UnityBuiltins.parseFloat(values[1]);
					}
					else if (eventType == cinemaTypes.dialogue)
					{
						cinemaEvent.start = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("start").Value);
						cinemaEvent.dialogueText = eventNode.Attributes.GetNamedItem("text").Value;
						// Only the exact value "1" turns auto switching on; any other value leaves
						// it off.
						cinemaEvent.dialogueAutoSwitch = eventNode.Attributes.GetNamedItem("autoSwitch").Value == "1";
					}
					else if (eventType == cinemaTypes.unitMove)
					{
						cinemaEvent.start = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("start").Value);
						switch (eventNode.Attributes.GetNamedItem("unitType").Value)
						{
						case "aerin":
							cinemaEvent.unitType = unitTypes.aerin;
							break;
						case "worker":
							cinemaEvent.unitType = unitTypes.worker;
							break;
						case "mirtessa":
							cinemaEvent.unitType = unitTypes.mirtessa;
							break;
						case "gryphon":
							cinemaEvent.unitType = unitTypes.gryphon;
							break;
						case "mortess":
							cinemaEvent.unitType = unitTypes.mortess;
							break;
						case "ship":
							cinemaEvent.unitType = unitTypes.ship;
							break;
						case "troll":
							cinemaEvent.unitType = unitTypes.troll;
							break;
						case "ork":
							cinemaEvent.unitType = unitTypes.ork;
							break;
						case "ant":
							cinemaEvent.unitType = unitTypes.ant;
							break;
						case "citizen":
							cinemaEvent.unitType = unitTypes.citizen;
							break;
						case "yeti":
							cinemaEvent.unitType = unitTypes.yeti;
							break;
						case "duke":
							cinemaEvent.unitType = unitTypes.duke;
							break;
						// An unknown unit name is logged and the event keeps its default unit
						// type, but it is still added.
						default:
							Debug.Log("unknown unit");
							break;
						}
						// Each animation kind reads its own attributes: stay needs startWP, go
						// needs startWP and endWP, anim needs animation, and rotate needs
						// rotateFrom and rotateTo.
						switch (eventNode.Attributes.GetNamedItem("animType").Value)
						{
						case "stay":
							cinemaEvent.unitAnimType = unitAnimTypes.stay;
							cinemaEvent.unitStartWP = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("startWP").Value);
							break;
						case "go":
							cinemaEvent.unitAnimType = unitAnimTypes.go;
							cinemaEvent.unitStartWP = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("startWP").Value);
							cinemaEvent.unitEndWP = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("endWP").Value);
							break;
						case "anim":
							cinemaEvent.unitAnimType = unitAnimTypes.anim;
							cinemaEvent.unitAnimation = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("animation").Value);
							break;
						case "rotate":
							cinemaEvent.unitAnimType = unitAnimTypes.rotate;
							cinemaEvent.unitRotateFrom = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("rotateFrom").Value);
							cinemaEvent.unitRotateTo = UnityBuiltins.parseInt(eventNode.Attributes.GetNamedItem("rotateTo").Value);
							break;
						}
					}
					cinema.cinema.Add(cinemaEvent);
				}
			}
		}

		// The editor refreshes its data only when an editor instance exists in the scene.
		if (EditorController.instance)
		{
			EditorController.instance.UpdateData();
		}
		// Decoration colliders and waypoint editing are enabled only in edit mode.
		DecorsController.instance.EnableColliders(EditorController.EditMode);
		WayPointsController.instance.EnableEditor(EditorController.EditMode);
		// Extra levels 8 and 9 grant the map and the amulet respectively when loaded; other levels
		// grant nothing here.
		if (levelNumber > 0 && isExtraLevel)
		{
			if (levelNumber == 8)
			{
				Inventory.instance.Add("map");
			}
			else if (levelNumber == 9)
			{
				Inventory.instance.Add("amulet");
			}
		}
		// The level label shows the localized prefix followed by levelNumber, so a name that
		// failed to parse shows 0.
		tk2dTextMesh levelLabel = iUI.instance.transform.FindChild("root/resources_panel/level").GetComponent<tk2dTextMesh>();
		levelLabel.text = LanguageManager_js.GetText("UI.level") + levelNumber.ToString();
		levelLabel.Commit();
		// Waits frame by frame until background images finish loading before declaring the level
		// loaded.
		while (LevelController.instance.loadingBackgroundImages)
		{
			yield return null;
		}
		// LevelLoaded and the start of rainfall come last, after every section above has been
		// rebuilt.
		iUI.instance.LevelLoaded = true;
		Rainfall.instance.Begin();
	}

	/// <summary>
	/// Converts the node's x and y attributes into local position by halving and rounding; z is
	/// left as it was, and both attributes are required.
	/// </summary>
	private static void ReadPosition(Transform target, XmlNode node)
	{
		Vector3 position = target.localPosition;
		// Mathf.Round sends halves to the even neighbour: an x of 101 gives 50.5 and becomes 50,
		// while 103 gives 51.5 and becomes 52.
		position.x = Mathf.Round(UnityBuiltins.parseFloat(node.Attributes.GetNamedItem("x").Value) / 2);
		target.localPosition = position;
		// The position is read again before y is set, so each axis is written through a fresh copy
		// of localPosition.
		position = target.localPosition;
		position.y = Mathf.Round(UnityBuiltins.parseFloat(node.Attributes.GetNamedItem("y").Value) / 2);
		target.localPosition = position;
	}

	/// <summary>
	/// Reads an optional integer attribute: any exception, including the one raised when the
	/// attribute is missing and GetNamedItem returns null, yields 0 and false instead of stopping
	/// the load.
	/// </summary>
	private static bool TryReadInt(XmlNode node, string attribute, out int value)
	{
		try
		{
			value = UnityBuiltins.parseInt(node.Attributes.GetNamedItem(attribute).Value);
			return true;
		}
		catch (Exception)
		{
			value = 0;
			return false;
		}
	}

	/// <summary>
	/// Accepts only the exact decimal strings "0" up to max; for max 2, "2" gives 2, while "02", "
	/// 2" or "3" return false.
	/// </summary>
	private static bool TryParseVariant(string value, int max, out int variant)
	{
		// The out value doubles as the loop counter, so a failed match leaves it at max + 1;
		// callers only use it when the result is true.
		for (variant = 0; variant <= max; variant++)
		{
			if (value == variant.ToString())
			{
				return true;
			}
		}
		return false;
	}
}
