/*
 * Rebuilds the running level from an XML file under the StreamingAssets "Levels" folder, run as a
 * Unity coroutine that yields between items so a large level is spread over many frames. It reads
 * the file first, then replaces the contents of the shared singleton controllers (level,
 * buildings, waypoints, decorations, bonuses, tasks, cinematics) section by section, clearing each
 * one even when its XML section is absent. Waypoints are built before buildings because a
 * building's "connectedTo" attribute is resolved against the waypoints already created. The
 * coroutine ends by waiting for the level's background images to finish loading, then flags the UI
 * as loaded and starts the rainfall effect.
 */
using UnityEngine;

public partial class Loader : MonoBehaviour
{
	/// <summary>
	/// Coroutine entry point: levelName is a bare file name without folder or extension, and the
	/// method must be driven by a coroutine runner for its yields to take effect. It returns early,
	/// and leaves existing state untouched, only for an empty name or XML that fails to parse. Any
	/// other failure, such as a missing required attribute, throws out of the iterator and leaves
	/// the level partly rebuilt.
	/// </summary>
	public virtual System.Collections.IEnumerator Load (string levelName)
	{
		// An empty name stops the coroutine before anything is read or cleared, so the current
		// level stays as it is.
		if (levelName == string.Empty)
			yield break;
		var xml = new System.Xml.XmlDocument ();
		// With no resolver set, the XmlDocument does not fetch external resources that the file
		// refers to, such as a DTD; only the file's own content is parsed.
		xml.XmlResolver = null;
		// The path is built from a fixed "Levels/" subfolder and an ".xml" suffix. For example,
		// levelName "abc" resolves to "<streamingAssetsPath>/Levels/abc.xml".
		var filePath = System.IO.Path.Combine (Application.streamingAssetsPath, "Levels/" + levelName + ".xml");
		string result = string.Empty;
		if (filePath.Contains ("://")) {
			var www = new WWW (filePath);
			yield return www;
			// Only XmlException is caught. A parse error is logged and loading stops before any
			// controller has been cleared.
			try {
				xml.LoadXml (www.text);
			} catch (System.Xml.XmlException ex) {
				Debug.LogError (ex);
				yield break;
			}
		} else {
			// The disk branch catches only XmlException as well. IO exceptions raised by
			// XmlDocument.Load, such as for a missing file, are not handled by this block and
			// propagate out of the coroutine.
			try {
				xml.Load (filePath);
			} catch (System.Xml.XmlException ex) {
				Debug.LogError (ex);
				yield break;
			}
		}
		int lev = 0;
		bool celev = false;
		try {
			// The last two characters of the previous name are parsed as the number. For example,
			// an 8-character name ending in "07" gives lev 7 and celev true, and a 6-character
			// name ending in "12" gives lev 12 and celev false. A name shorter than two
			// characters, or one ending in non-digits, throws and falls into the catch.
			lev = int.Parse (LevelController.instance.LevelName.Substring (LevelController.instance.LevelName.Length - 2, 2));
			celev = LevelController.instance.LevelName.Length == 8;
		} catch {
			// When parsing fails, the celev assignment above is skipped, so celev stays false
			// along with lev 0. With lev 0, the cebook branch, the inventory grants and any
			// nonzero label number are all skipped.
			lev = 0;
		}

		// The UI is reset before any level state is replaced. The LevelLoaded flag is set again
		// only at the very end of a successful load.
		iUI.instance.Reset ();

		LevelController.instance.LevelName = levelName;

		// root["name"] returns the first child element with that name, or null. Every optional
		// section below is guarded by a null test on it, while the background image element is
		// required.
		System.Xml.XmlNode root = xml ["config"];
	  
		// The backgroundimage element and its filename attribute must both exist; a missing one
		// throws a NullReferenceException here, after the UI has already been reset.
		LevelController.instance.BackgroundImage = root ["backgroundimage"].Attributes ["filename"].Value;

		// Buildings are cleared here rather than in the buildings section, so the section further
		// down only adds. A file with no buildings element still ends up with none.
		BuildingsController.instance.Clear ();

		//resources
		LevelController.instance.treeResource = 0;
		// Current amounts and capacities are zeroed for every load. The init values are not reset
		// here, so a resource name missing from the file keeps the init value it had before.
		LevelController.instance.foodResource = 0;
		LevelController.instance.crystallResource = 0;
		LevelController.instance.waterResource = 0;

		// Capacities default to 0 and are only raised by "...max" entries. A max entry with a
		// non-numeric amount is silently ignored and leaves the 0.
		LevelController.instance.treeResourceMax = 0;
		LevelController.instance.foodResourceMax = 0;
		LevelController.instance.crystallResourceMax = 0;
		LevelController.instance.waterResourceMax = 0;

		if (root ["resources"] != null) {
			int amount = 0;
			// Each resource element needs a "name" attribute; reading it is outside the try
			// blocks, so a missing name throws. Names not listed are ignored, and for a repeated
			// name the later element wins. For example, name="food" amount="12" sets
			// initFoodResource to 12.
			foreach (System.Xml.XmlNode resNode in root ["resources"].SelectNodes("resource")) {
				if (resNode.Attributes ["name"].Value == "tree") {
					try {
						// int.Parse failures, such as amount="abc" or a missing amount attribute,
						// are caught, and the init value is set to 0 instead of keeping the
						// earlier one.
						amount = int.Parse (resNode.Attributes ["amount"].Value);
						LevelController.instance.initTreeResource = amount;
					} catch {
						LevelController.instance.initTreeResource = 0;
					}
				} else if (resNode.Attributes ["name"].Value == "food") {
					try {
						amount = int.Parse (resNode.Attributes ["amount"].Value);
						LevelController.instance.initFoodResource = amount;
					} catch {
						LevelController.instance.initFoodResource = 0;
					}
				} else if (resNode.Attributes ["name"].Value == "crystall") {
					try {
						amount = int.Parse (resNode.Attributes ["amount"].Value);
						LevelController.instance.initCrystallResource = amount;
					} catch {
						LevelController.instance.initCrystallResource = 0;
					}
				} else if (resNode.Attributes ["name"].Value == "water") {
					try {
						amount = int.Parse (resNode.Attributes ["amount"].Value);
						LevelController.instance.initWaterResource = amount;
					} catch {
						LevelController.instance.initWaterResource = 0;
					}
				} else if (resNode.Attributes ["name"].Value == "treemax") {
					// Capacity parse failures are swallowed without assignment, so the capacity
					// keeps the 0 written above.
					try {
						amount = int.Parse (resNode.Attributes ["amount"].Value);
						LevelController.instance.treeResourceMax = amount;
					} catch {
					}
				} else if (resNode.Attributes ["name"].Value == "foodmax") {
					try {
						amount = int.Parse (resNode.Attributes ["amount"].Value);
						LevelController.instance.foodResourceMax = amount;
					} catch {
					}
				} else if (resNode.Attributes ["name"].Value == "crystallmax") {
					try {
						amount = int.Parse (resNode.Attributes ["amount"].Value);
						LevelController.instance.crystallResourceMax = amount;
					} catch {
					}
				} else if (resNode.Attributes ["name"].Value == "watermax") {
					try {
						amount = int.Parse (resNode.Attributes ["amount"].Value);
						LevelController.instance.waterResourceMax = amount;
					} catch {
					}
				}
			}
			// One frame passes between reading the values and applying them. SetInitResourceValues
			// runs only when a resources element exists, so a file without one never calls it.
			yield return null;
			LevelController.instance.SetInitResourceValues ();
		}

		// withexit records whether any waypoint carries an "exit" attribute.
		bool withexit = false;
		
		// Waypoints are cleared even when the file has no waypoints element. Buildings read later
		// can then only connect to waypoints from this file.
		WayPointsController.instance.Clear ();
		if (root ["waypoints"] != null) {
			// Connections are resolved in two passes. The first pass creates every waypoint and
			// stores its neighbour index list in dict, keyed by its own index. The second pass
			// turns those indices into references, which lets a waypoint name a neighbour defined
			// later in the file.
			var dict = new System.Collections.Generic.Dictionary<int,int[]> ();
			WayPoint wp = null;
			// The array is sized from the same node query the loop iterates, so each created
			// waypoint gets exactly one slot, in file order.
			var wps = new WayPoint[root["waypoints"].SelectNodes("waypoint").Count];
			int pos = 0;
			int[] connected = null;
			foreach (System.Xml.XmlNode wpNode in root ["waypoints"].SelectNodes("waypoint")) {
				wp = WayPointsController.instance.Add ();
				// The index attribute is required, and indices must be unique, because dict.Add
				// further down throws on a repeated key.
				wp.Index = int.Parse (wpNode.Attributes ["index"].Value);
				// File coordinates are halved and rounded to whole units. Mathf.Round sends halves
				// to the even neighbour, so x="303" gives 151.5, which becomes 152, and x="301"
				// gives 150.5, which becomes 150. The value is parsed with the current culture,
				// unlike the InvariantCulture parses used for angles and scales.
				float x = Mathf.Round (float.Parse (wpNode.Attributes ["x"].Value) / 2);
				// x and y are written in separate read-modify-write steps on localPosition, which
				// leaves the existing z untouched.
				Vector3 posX = wp.transform.localPosition;
				posX.x = x;
				wp.transform.localPosition = posX;
				float y = Mathf.Round (float.Parse (wpNode.Attributes ["y"].Value) / 2);
				Vector3 posY = wp.transform.localPosition;
				posY.y = y;
				wp.transform.localPosition = posY;
				// The array length equals the number of "connected" children, and
				// ConnectedWayPoints below is allocated with the same length before the second
				// pass fills it.
				connected = new int[wpNode.SelectNodes ("connected").Count];
				// Only the presence of "exit" matters; its value is never read. If several
				// waypoints carry it, the last one in file order becomes WayOut.
				if (wpNode.Attributes ["exit"] != null) {
					LevelController.instance.WayOut = wp;
					withexit = true;
				}

				int cpos = 0;
				wp.ConnectedWayPoints = new WayPoint[connected.Length];
				// pos counts waypoints already created; it is reused as a fill cursor in the
				// second pass.
				wps [pos++] = wp;

				foreach (System.Xml.XmlNode connectedNode in wpNode.SelectNodes("connected"))
					connected [cpos++] = int.Parse (connectedNode.Attributes ["index"].Value);
				// A repeated index throws ArgumentException here and ends the coroutine with only
				// some waypoints created.
				dict.Add (wp.Index, connected);
				// Yielding once per waypoint costs one frame for each, so a file with 100
				// waypoints spends at least 100 frames in this loop.
				yield return null;
			}
			// Neighbours are filled in file order of the waypoint list, not in the order of the
			// connected elements. For example, if waypoint 3 lists 5 then 1, and waypoint 1
			// appears first in the file, slot 0 holds waypoint 1 and slot 1 holds waypoint 5.
			foreach (WayPoint wp2 in wps) {
				pos = 0;
				// The index list stored in the first pass is looked up here through wp2.index.
				connected = dict [wp2.index];
				// Every waypoint whose Index appears in the list, as tested by axiTools.Contains,
				// takes the next slot. A listed index that matches no waypoint leaves its slot
				// null at the end of the array.
				foreach (WayPoint cwp in wps)
					if (axiTools.Contains (connected, cwp.Index))
						wp2.ConnectedWayPoints [pos++] = cwp;
				yield return null;
			}
		}

		// Each building element needs a "type" attribute, which is compared against a fixed set of
		// strings. The comparisons are exact and case-sensitive.
		if (root ["buildings"] != null) {
			Building building = null;
			foreach (System.Xml.XmlNode buildingNode in root["buildings"].SelectNodes("building")) {
				// The type tests are separate if statements, not an else-if chain, so every test
				// runs for every node. A type matching none of them leaves building null, and the
				// node is skipped apart from its frame yield.
				if (buildingNode.Attributes ["type"].Value == "main")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.main);
				if (buildingNode.Attributes ["type"].Value == "sawmill")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.sawmill);
				if (buildingNode.Attributes ["type"].Value == "farm")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.farm);
				if (buildingNode.Attributes ["type"].Value == "well")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.well);
				// For a life tree, only the presence of "lenta" matters; any value, even an empty
				// one, sets Lenta to true.
				if (buildingNode.Attributes ["type"].Value == "lifetree") {
					building = BuildingsController.instance.Add (BuildingsController.buildingType.lifetree);
					if (buildingNode.Attributes ["lenta"] != null)
						(building as TreeOfLife).Lenta = true;
				}
				if (buildingNode.Attributes ["type"].Value == "lifetree_place")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.lifetree_place);
				if (buildingNode.Attributes ["type"].Value == "mine")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.mine);
				if (buildingNode.Attributes ["type"].Value == "griffin")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.griffin);
				if (buildingNode.Attributes ["type"].Value == "fishingplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.fishingplace);
				if (buildingNode.Attributes ["type"].Value == "warehouse")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.warehouse);
				if (buildingNode.Attributes ["type"].Value == "minelarge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.minelarge);
				if (buildingNode.Attributes ["type"].Value == "watertower")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.watertower);
				if (buildingNode.Attributes ["type"].Value == "renewable")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.renewable);
				if (buildingNode.Attributes ["type"].Value == "item")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.item);
				if (buildingNode.Attributes ["type"].Value == "tree")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.tree);
				if (buildingNode.Attributes ["type"].Value == "food")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.food);
				if (buildingNode.Attributes ["type"].Value == "crystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.crystall);
				if (buildingNode.Attributes ["type"].Value == "water")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.water);
				if (buildingNode.Attributes ["type"].Value == "blockerpit")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerpit);
				if (buildingNode.Attributes ["type"].Value == "blockerbrokenbridge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbrokenbridge);
				if (buildingNode.Attributes ["type"].Value == "blockerstone")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerstone);
				if (buildingNode.Attributes ["type"].Value == "blockerbigstone")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigstone);
				if (buildingNode.Attributes ["type"].Value == "blockerbigstone2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigstone2);
				if (buildingNode.Attributes ["type"].Value == "blockerfire")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerfire);
				if (buildingNode.Attributes ["type"].Value == "blockerfire2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerfire2);
				if (buildingNode.Attributes ["type"].Value == "blockerbulkstone")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbulkstone);
				if (buildingNode.Attributes ["type"].Value == "blockerbulksticks")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbulksticks);
				if (buildingNode.Attributes ["type"].Value == "blockerbigcrystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigcrystall);
				if (buildingNode.Attributes ["type"].Value == "blockeranimal")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockeranimal);
				if (buildingNode.Attributes ["type"].Value == "blockerant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerant);
				if (buildingNode.Attributes ["type"].Value == "blockerghostking")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerghostking);
				if (buildingNode.Attributes ["type"].Value == "blockermonster")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockermonster);
				if (buildingNode.Attributes ["type"].Value == "blockermarsh")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockermarsh);
				if (buildingNode.Attributes ["type"].Value == "neutralpit")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpit);
				if (buildingNode.Attributes ["type"].Value == "neutralznahar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralznahar);
				if (buildingNode.Attributes ["type"].Value == "neutrallighthouse")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutrallighthouse);
				if (buildingNode.Attributes ["type"].Value == "neutralstickkeeper")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstickkeeper);
				if (buildingNode.Attributes ["type"].Value == "neutraldruidsaltar1")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldruidsaltar1);
				if (buildingNode.Attributes ["type"].Value == "neutraldruidsaltar2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldruidsaltar2);
				if (buildingNode.Attributes ["type"].Value == "neutraldruidsaltar3")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldruidsaltar3);
				if (buildingNode.Attributes ["type"].Value == "neutralstonegiant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstonegiant);
				if (buildingNode.Attributes ["type"].Value == "neutralicecube")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralicecube);
				if (buildingNode.Attributes ["type"].Value == "neutralhangrywolf")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralhangrywolf);
				if (buildingNode.Attributes ["type"].Value == "neutralnest")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralnest);
				if (buildingNode.Attributes ["type"].Value == "neutralsnowball")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnowball);
				if (buildingNode.Attributes ["type"].Value == "neutralmill")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmill);
				if (buildingNode.Attributes ["type"].Value == "neutralairballoon")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralairballoon);
				if (buildingNode.Attributes ["type"].Value == "neutraldam")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldam);
				if (buildingNode.Attributes ["type"].Value == "neutraldam2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldam2);
				if (buildingNode.Attributes ["type"].Value == "neutralgeyser")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgeyser);
				if (buildingNode.Attributes ["type"].Value == "neutralicewaterfall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralicewaterfall);
				if (buildingNode.Attributes ["type"].Value == "neutralpond")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpond);
				if (buildingNode.Attributes ["type"].Value == "neutralroots")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralroots);
				if (buildingNode.Attributes ["type"].Value == "neutralship")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralship);
				if (buildingNode.Attributes ["type"].Value == "neutralcitizen")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcitizen);
				if (buildingNode.Attributes ["type"].Value == "neutralogr")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralogr);
				if (buildingNode.Attributes ["type"].Value == "neutralyeti")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralyeti);
				if (buildingNode.Attributes ["type"].Value == "neutraldarkcrystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldarkcrystall);
				if (buildingNode.Attributes ["type"].Value == "neutralparents")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralparents);
				if (buildingNode.Attributes ["type"].Value == "neutralwelllava")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwelllava);
				if (buildingNode.Attributes ["type"].Value == "neutralchains")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralchains);
				if (buildingNode.Attributes ["type"].Value == "neutralreddragon")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralreddragon);
				if (buildingNode.Attributes ["type"].Value == "neutralmortess")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmortess);
				if (buildingNode.Attributes ["type"].Value == "itemegg")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemegg);
				if (buildingNode.Attributes ["type"].Value == "itemhandle")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemhandle);
				if (buildingNode.Attributes ["type"].Value == "itemkey")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemkey);
				if (buildingNode.Attributes ["type"].Value == "itempotion")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itempotion);
				if (buildingNode.Attributes ["type"].Value == "itemcrystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemcrystall);
				if (buildingNode.Attributes ["type"].Value == "itemposoh2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemposoh2);
				if (buildingNode.Attributes ["type"].Value == "itemposoh3")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemposoh3);
				if (buildingNode.Attributes ["type"].Value == "itemposoh4")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemposoh4);
				if (buildingNode.Attributes ["type"].Value == "itemposoh5")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemposoh5);
				if (buildingNode.Attributes ["type"].Value == "itemseed")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemseed);
				if (buildingNode.Attributes ["type"].Value == "itemlava")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemlava);
				if (buildingNode.Attributes ["type"].Value == "blockerroots")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerroots);
				if (buildingNode.Attributes ["type"].Value == "itemscarecrowpumpkin")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemscarecrowpumpkin);
				if (buildingNode.Attributes ["type"].Value == "itemscarecrowrag")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemscarecrowrag);
				if (buildingNode.Attributes ["type"].Value == "itemscarecrowrake")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemscarecrowrake);
				if (buildingNode.Attributes ["type"].Value == "neutralscarecrow")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralscarecrow);
				if (buildingNode.Attributes ["type"].Value == "mirtessaplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.mirtessaplace);
				if (buildingNode.Attributes ["type"].Value == "itemgrass")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemgrass);
				if (buildingNode.Attributes ["type"].Value == "itemgoldleaf") {
					// A leaf without a parsable index only prints a console message and falls back
					// to index 0.
					int iglindex = 0;
					try {
						iglindex = int.Parse (buildingNode.Attributes ["index"].Value);
					} catch {
						print ("Лепесток без индекса. Установите индекс и пересохраните уровень.");
					}
					// Outside edit mode, a leaf is created only when the entry of
					// CEController.instance.Leafs at its index is false. Otherwise building stays
					// null, and the position and attribute block below is skipped for this node.
					if (EditorController.EditMode || (!CEController.instance.Leafs [iglindex])) {
						building = BuildingsController.instance.Add (BuildingsController.buildingType.itemgoldleaf);
						ItemGoldLeaf igl = building as ItemGoldLeaf;
						// The index is copied onto the created leaf so it can be matched with its
						// Leafs entry.
						igl.index = iglindex;
					}
				}
				if (buildingNode.Attributes ["type"].Value == "market")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.market);
				if (buildingNode.Attributes ["type"].Value == "neutralanimal")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralanimal);
				if (buildingNode.Attributes ["type"].Value == "neutralhuman")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralhuman);
				if (buildingNode.Attributes ["type"].Value == "blockereviltreant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockereviltreant);
				if (buildingNode.Attributes ["type"].Value == "neutralstalagmit")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstalagmit);
				if (buildingNode.Attributes ["type"].Value == "blockergnom")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockergnom);
				if (buildingNode.Attributes ["type"].Value == "blockergnomking")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockergnomking);
				if (buildingNode.Attributes ["type"].Value == "itemluten")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemluten);
				if (buildingNode.Attributes ["type"].Value == "blockertroll")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockertroll);
				if (buildingNode.Attributes ["type"].Value == "itemhorn")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemhorn);
				if (buildingNode.Attributes ["type"].Value == "blockermole")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockermole);
				if (buildingNode.Attributes ["type"].Value == "itemglasses_g1")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemglasses_g1);
				if (buildingNode.Attributes ["type"].Value == "itemglasses_g2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemglasses_g2);
				if (buildingNode.Attributes ["type"].Value == "itemglasses_op")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemglasses_op);
				if (buildingNode.Attributes ["type"].Value == "neutrallamp")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutrallamp);
				if (buildingNode.Attributes ["type"].Value == "neutralwagon")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwagon);
				if (buildingNode.Attributes ["type"].Value == "neutralwagonplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwagonplace);
				if (buildingNode.Attributes ["type"].Value == "neutralwagonempty")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwagonempty);
				if (buildingNode.Attributes ["type"].Value == "neutralcatapult")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcatapult);
				if (buildingNode.Attributes ["type"].Value == "neutralstone")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstone);
				if (buildingNode.Attributes ["type"].Value == "neutralsnow")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnow);
				if (buildingNode.Attributes ["type"].Value == "neutraljarovnya")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraljarovnya);
				if (buildingNode.Attributes ["type"].Value == "neutralkotelok")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralkotelok);
				if (buildingNode.Attributes ["type"].Value == "neutralsnop")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnop);
				if (buildingNode.Attributes ["type"].Value == "neutralyetihouse")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralyetihouse);
				if (buildingNode.Attributes ["type"].Value == "neutraltavern")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltavern);
				if (buildingNode.Attributes ["type"].Value == "neutralhangryogr")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralhangryogr);
				if (buildingNode.Attributes ["type"].Value == "neutralstatue")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralstatue);
				if (buildingNode.Attributes ["type"].Value == "blockerbigmonster")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigmonster);
				if (buildingNode.Attributes ["type"].Value == "neutralyeti2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralyeti2);
				if (buildingNode.Attributes ["type"].Value == "neutralgate")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgate);
				if (buildingNode.Attributes ["type"].Value == "itemgatekey")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemgatekey);
				if (buildingNode.Attributes ["type"].Value == "neutraliceplato")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraliceplato);
				if (buildingNode.Attributes ["type"].Value == "icegiant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.icegiant);
				if (buildingNode.Attributes ["type"].Value == "neutralbigweed")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralbigweed);
				if (buildingNode.Attributes ["type"].Value == "neutralloza")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralloza);
				if (buildingNode.Attributes ["type"].Value == "neutralliana")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralliana);
				if (buildingNode.Attributes ["type"].Value == "neutraljunglealtar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraljunglealtar);
				if (buildingNode.Attributes ["type"].Value == "neutralcleanaltar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcleanaltar);
				if (buildingNode.Attributes ["type"].Value == "neutralpromenad")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpromenad);
				if (buildingNode.Attributes ["type"].Value == "neutralsnail")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnail);
				if (buildingNode.Attributes ["type"].Value == "neutralsnailplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsnailplace);
				if (buildingNode.Attributes ["type"].Value == "itemleaf")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemleaf);
				if (buildingNode.Attributes ["type"].Value == "neutralmushrooms")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmushrooms);
				if (buildingNode.Attributes ["type"].Value == "neutralflower")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralflower);
				if (buildingNode.Attributes ["type"].Value == "neutralgate2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgate2);
				if (buildingNode.Attributes ["type"].Value == "neutralsmalltreeant")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsmalltreeant);
				if (buildingNode.Attributes ["type"].Value == "neutrallianacage")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutrallianacage);
				if (buildingNode.Attributes ["type"].Value == "neutralleaf")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralleaf);
				if (buildingNode.Attributes ["type"].Value == "neutraltreeanthand")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltreeanthand);
				if (buildingNode.Attributes ["type"].Value == "neutralpylon")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralpylon);
				if (buildingNode.Attributes ["type"].Value == "neutralflowerbush")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralflowerbush);
				if (buildingNode.Attributes ["type"].Value == "neutralmagicgates")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmagicgates);
				if (buildingNode.Attributes ["type"].Value == "neutralmagiccasket")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmagiccasket);
				if (buildingNode.Attributes ["type"].Value == "neutralbigivy")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralbigivy);
				if (buildingNode.Attributes ["type"].Value == "neutralshackles")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralshackles);
				if (buildingNode.Attributes ["type"].Value == "neutralport")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralport);
				if (buildingNode.Attributes ["type"].Value == "neutralboat")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralboat);
				if (buildingNode.Attributes ["type"].Value == "neutralsteammachine")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsteammachine);
				if (buildingNode.Attributes ["type"].Value == "itemstaff1")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemstaff1);
				if (buildingNode.Attributes ["type"].Value == "itemstaff2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemstaff2);
				if (buildingNode.Attributes ["type"].Value == "itemstaff3")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemstaff3);
				if (buildingNode.Attributes ["type"].Value == "itemspiderweb")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemspiderweb);
				if (buildingNode.Attributes ["type"].Value == "itemstuddedbush")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemstuddedbush);
				if (buildingNode.Attributes ["type"].Value == "neutralchambergates")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralchambergates);
				if (buildingNode.Attributes ["type"].Value == "neutralduke8")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralduke8);
				if (buildingNode.Attributes ["type"].Value == "blockerant2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerant2);
				if (buildingNode.Attributes ["type"].Value == "randomresource")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.randomresource);
				if (buildingNode.Attributes ["type"].Value == "blockerdarkroot")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerdarkroot);
				if (buildingNode.Attributes ["type"].Value == "neutralbigflowerbush")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralbigflowerbush);
				if (buildingNode.Attributes ["type"].Value == "neutraltrollhouse")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltrollhouse);
				if (buildingNode.Attributes ["type"].Value == "neutralkoteloktroll")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralkoteloktroll);
				if (buildingNode.Attributes ["type"].Value == "itemgrasstroll")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemgrasstroll);
				if (buildingNode.Attributes ["type"].Value == "neutraltrollking")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltrollking);
				if (buildingNode.Attributes ["type"].Value == "neutraltrollaltar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltrollaltar);
				if (buildingNode.Attributes ["type"].Value == "neutraltrollshaman")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltrollshaman);
				if (buildingNode.Attributes ["type"].Value == "neutrallavapump")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutrallavapump);
				if (buildingNode.Attributes ["type"].Value == "neutralbigtree")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralbigtree);
				if (buildingNode.Attributes ["type"].Value == "neutraltower")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltower);
				if (buildingNode.Attributes ["type"].Value == "neutralcastlegate")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcastlegate);
				if (buildingNode.Attributes ["type"].Value == "neutralzeppelin")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralzeppelin);
				if (buildingNode.Attributes ["type"].Value == "itemzeppelinvint")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemzeppelinvint);
				if (buildingNode.Attributes ["type"].Value == "neutraltwistedroots")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraltwistedroots);
				if (buildingNode.Attributes ["type"].Value == "neutralgryphon")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgryphon);
				if (buildingNode.Attributes ["type"].Value == "neutralhardroots")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralhardroots);
				if (buildingNode.Attributes ["type"].Value == "mirtessaplace2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.mirtessaplace2);
				if (buildingNode.Attributes ["type"].Value == "neutralgriffins")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgriffins);
				if (buildingNode.Attributes ["type"].Value == "neutralcolumn")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcolumn);
				if (buildingNode.Attributes ["type"].Value == "neutralflyship")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralflyship);
				if (buildingNode.Attributes ["type"].Value == "itemaltarcrystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemaltarcrystall);
				if (buildingNode.Attributes ["type"].Value == "neutralaltarcrystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralaltarcrystall);
				if (buildingNode.Attributes ["type"].Value == "blockerbigshell")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigshell);
				if (buildingNode.Attributes ["type"].Value == "blockeromar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockeromar);
				if (buildingNode.Attributes ["type"].Value == "itemseaweed")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemseaweed);
				if (buildingNode.Attributes ["type"].Value == "neutralshell")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralshell);
				if (buildingNode.Attributes ["type"].Value == "itemsharpcorall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemsharpcorall);
				if (buildingNode.Attributes ["type"].Value == "itempearl")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itempearl);
				if (buildingNode.Attributes ["type"].Value == "blockerbubble")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbubble);
				if (buildingNode.Attributes ["type"].Value == "neutralmermaindhome")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmermaindhome);
				if (buildingNode.Attributes ["type"].Value == "neutralwatermill")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwatermill);
				if (buildingNode.Attributes ["type"].Value == "neutralsewer")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsewer);
				if (buildingNode.Attributes ["type"].Value == "neutralindustrialpipe")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralindustrialpipe);
				if (buildingNode.Attributes ["type"].Value == "neutralfactory")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralfactory);
				if (buildingNode.Attributes ["type"].Value == "neutraldirtymeadow")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldirtymeadow);
				if (buildingNode.Attributes ["type"].Value == "neutraldirtypond")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldirtypond);
				if (buildingNode.Attributes ["type"].Value == "neutralsulfur")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsulfur);
				if (buildingNode.Attributes ["type"].Value == "neutralvolcano")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralvolcano);
				if (buildingNode.Attributes ["type"].Value == "itemblacksmithhummer")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemblacksmithhummer);
				if (buildingNode.Attributes ["type"].Value == "neutralaquariumplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralaquariumplace);
				if (buildingNode.Attributes ["type"].Value == "neutralaquarium")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralaquarium);
				if (buildingNode.Attributes ["type"].Value == "neutralbigcrystal")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralbigcrystal);
				if (buildingNode.Attributes ["type"].Value == "neutralsmallcrystall")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsmallcrystall);
				if (buildingNode.Attributes ["type"].Value == "mechamonstro")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.mechamonstro);
				if (buildingNode.Attributes ["type"].Value == "neutralmechanohardroots")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmechanohardroots);
				if (buildingNode.Attributes ["type"].Value == "neutralwatercatapult")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralwatercatapult);
				if (buildingNode.Attributes ["type"].Value == "neutralsmith")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralsmith);
				if (buildingNode.Attributes ["type"].Value == "neutraldutch")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldutch);
				if (buildingNode.Attributes ["type"].Value == "neutraldamb1")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldamb1);
				if (buildingNode.Attributes ["type"].Value == "neutraldamb2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutraldamb2);
				if (buildingNode.Attributes ["type"].Value == "neutralgryphonking")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralgryphonking);
				if (buildingNode.Attributes ["type"].Value == "neutralomarplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralomarplace);
				if (buildingNode.Attributes ["type"].Value == "neutralblackhead")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralblackhead);
				if (buildingNode.Attributes ["type"].Value == "neutralseaking")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralseaking);
				if (buildingNode.Attributes ["type"].Value == "blockerbigbridge")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockerbigbridge);
				if (buildingNode.Attributes ["type"].Value == "blockersulfur")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.blockersulfur);
				if (buildingNode.Attributes ["type"].Value == "neutralmostovaya")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmostovaya);
				if (buildingNode.Attributes ["type"].Value == "neutralL01ceraft")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL01ceraft);
				if (buildingNode.Attributes ["type"].Value == "itemL01cesail")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemL01cesail);
				if (buildingNode.Attributes ["type"].Value == "itemL01cerope")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemL01cerope);
				if (buildingNode.Attributes ["type"].Value == "itemL01cemarsh")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemL01cemarsh);
				if (buildingNode.Attributes ["type"].Value == "neutralL03cedoor")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL03cedoor);
				if (buildingNode.Attributes ["type"].Value == "neutralL03celever")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL03celever);
				if (buildingNode.Attributes ["type"].Value == "neutralL04cepit")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL04cepit);
				if (buildingNode.Attributes ["type"].Value == "neutralL04cegate")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL04cegate);
				if (buildingNode.Attributes ["type"].Value == "neutralL05cepirathouse")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL05cepirathouse);
				if (buildingNode.Attributes ["type"].Value == "neutralL06cetavern")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL06cetavern);
				if (buildingNode.Attributes ["type"].Value == "neutralL06cecube")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL06cecube);
				if (buildingNode.Attributes ["type"].Value == "itemL06cebush")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.itemL06cebush);
				if (buildingNode.Attributes ["type"].Value == "neutralL07ceship")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL07ceship);
				if (buildingNode.Attributes ["type"].Value == "neutralL07cefire")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL07cefire);
				if (buildingNode.Attributes ["type"].Value == "neutralL07cesnop")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralL07cesnop);
				if (buildingNode.Attributes ["type"].Value == "neutralcrakenaltar")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcrakenaltar);
				if (buildingNode.Attributes ["type"].Value == "neutralcrakenaltarplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcrakenaltarplace);
				if (buildingNode.Attributes ["type"].Value == "neutralcrakenaltarempty")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcrakenaltarempty);
				if (buildingNode.Attributes ["type"].Value == "neutralcrystalplace")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcrystalplace);
				if (buildingNode.Attributes ["type"].Value == "neutralcannon1")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcannon1);
				if (buildingNode.Attributes ["type"].Value == "neutralcannon2")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcannon2);
				if (buildingNode.Attributes ["type"].Value == "neutralcannonbullets")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcannonbullets);
				if (buildingNode.Attributes ["type"].Value == "neutralcraken")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralcraken);
				// cemorph elements are honoured only when GameModes.instance.CE is set. Their
				// morphindex counts from 1, so morphindex="3" checks MorphObjects[2]. In edit mode
				// the entry is not consulted and the morph is always created.
				if (buildingNode.Attributes ["type"].Value == "cemorph" && GameModes.instance.CE) {
					int morphindex = int.Parse (buildingNode.Attributes ["morphindex"].Value);
					if (EditorController.EditMode || (!CEController.instance.MorphObjects [morphindex - 1])) {
						building = BuildingsController.instance.Add (BuildingsController.buildingType.cemorph);
						CEMorph morph = building as CEMorph;
						morph.index = morphindex;
					}
				} else if (buildingNode.Attributes ["type"].Value == "cebook" && GameModes.instance.CE && lev > 0) {
					// The slot is offset by 40 when celev is true. For example, lev 5 with celev
					// true checks CollectObjects[44], and lev 5 with celev false checks
					// CollectObjects[4]. The book is skipped in play mode once its entry is true.
					if (EditorController.EditMode || (!CEController.instance.CollectObjects [(celev ? 40 : 0) + lev - 1]))
						building = BuildingsController.instance.Add (BuildingsController.buildingType.cebook);
				}
				// This test sits outside the cemorph/cebook chain, so it runs whatever that chain
				// decided.
				if (buildingNode.Attributes ["type"].Value == "neutralmine")
					building = BuildingsController.instance.Add (BuildingsController.buildingType.neutralmine);

				// The Unity bool conversion is false both for null and for a destroyed object, so
				// every attribute below is applied only to a building that was actually created.
				if (building) {
					// Positions use the same halving and rounding as waypoints, so the two share
					// one coordinate scale. For example, x="400" and y="250" place the building at
					// (200, 125).
					float x = Mathf.Round (float.Parse (buildingNode.Attributes ["x"].Value) / 2);
					Vector3 posX = building.transform.localPosition;
					posX.x = x;
					building.transform.localPosition = posX;
					float y = Mathf.Round (float.Parse (buildingNode.Attributes ["y"].Value) / 2);
					Vector3 posY = building.transform.localPosition;
					posY.y = y;
					building.transform.localPosition = posY;
					// XML attribute names are case-sensitive. Buildings use "Order" with a capital
					// O, while decorations below use "order".
					if (buildingNode.Attributes ["Order"] != null)
						building.Order = int.Parse (buildingNode.Attributes ["Order"].Value);
					// The waypoint is looked up in the set built by the waypoints section above.
					// That section runs first, so connections only resolve against waypoints from
					// this same file.
					if (buildingNode.Attributes ["connectedTo"] != null)
						building.ConnectedPoint = WayPointsController.instance.GetByIndex (int.Parse (buildingNode.Attributes ["connectedTo"].Value));
					if (buildingNode.Attributes ["level"] != null) {
						// UpdateLevelState is called right after Level is set, and only when the
						// file gives a level.
						building.Level = int.Parse (buildingNode.Attributes ["level"].Value);
						building.UpdateLevelState ();
					}
					if (buildingNode.Attributes ["levelmax"] != null)
						building.LevelMax = int.Parse (buildingNode.Attributes ["levelmax"].Value);
					if (buildingNode.Attributes ["resourceamount"] != null) {
						// IResourceStorage is checked first; a RandomResource receives the raw
						// field only if it does not implement that interface. The as-cast test
						// uses the Unity bool conversion.
						if (building is IResourceStorage)
							(building as IResourceStorage).SetAmount (int.Parse (buildingNode.Attributes ["resourceamount"].Value));
						else if (building as RandomResource)
							(building as RandomResource).resourceAmount = int.Parse (buildingNode.Attributes ["resourceamount"].Value);
					}
					if (buildingNode.Attributes ["resourcetype"] != null) {
						// The same precedence applies to resource types: an IResourcePostament
						// gets SetResourceType, and RandomResource is the fallback.
						if (building is IResourcePostament)
							(building as IResourcePostament).SetResourceType (int.Parse (buildingNode.Attributes ["resourcetype"].Value));
						else if (building as RandomResource)
							(building as RandomResource).resourceType = int.Parse (buildingNode.Attributes ["resourcetype"].Value);
					}
					// "resourcetime" must only appear on buildings implementing
					// IResourcePostament, because the as-cast is dereferenced without a null test.
					if (buildingNode.Attributes ["resourcetime"] != null) {
						(building as IResourcePostament).genTime = int.Parse (buildingNode.Attributes ["resourcetime"].Value);
					}
					// "markettype" is read as Market with no type test, so it belongs only on
					// market elements.
					if (buildingNode.Attributes ["markettype"] != null)
						(building as Market).SetResourceType (int.Parse (buildingNode.Attributes ["markettype"].Value));
					if (buildingNode.Attributes ["inverted"] != null)
						building.Inverted = true;
					// The angle is parsed with InvariantCulture, so "12.5" always means twelve and
					// a half, whatever the system locale.
					if (buildingNode.Attributes ["angle3d"] != null)
						building.Angle3d = float.Parse (buildingNode.Attributes ["angle3d"].Value, System.Globalization.CultureInfo.InvariantCulture);
					// The distance is parsed with the current culture and truncated toward zero by
					// the int cast. For example, "12.7" gives 12 and "-3.9" gives -3 under a
					// culture that uses a dot as the decimal separator.
					if (buildingNode.Attributes ["distance3d"] != null)
						building.Distance3d = (int)float.Parse (buildingNode.Attributes ["distance3d"].Value);
					// "lampnum", "stoneblocker" and "lavina" are cast without checks and must sit
					// on a lamp or snow element. The two snow flags depend only on the attribute's
					// presence.
					if (buildingNode.Attributes ["lampnum"] != null)
						(building as NeutralLamp).LampNum = int.Parse (buildingNode.Attributes ["lampnum"].Value);
					if (buildingNode.Attributes ["stoneblocker"] != null)
						(building as NeutralSnow).stoneblocker = true;
					if (buildingNode.Attributes ["lavina"] != null)
						(building as NeutralSnow).lavina = true;
					// Only the presence of "message" matters; the flag is never set false here.
					if (buildingNode.Attributes ["message"] != null)
						building.Message = true;
					if (buildingNode.Attributes ["monstertype"] != null) {
						// The attribute must be on a BlockerMonster. A string not listed, or
						// differing in case such as "ghost", leaves CurrentMonsterType at whatever
						// the building already had.
						BlockerMonster m = building as BlockerMonster;
						string s = buildingNode.Attributes ["monstertype"].Value;
						if (s == "Ghost")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Ghost;
						else if (s == "Troll")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Troll;
						else if (s == "Yeti")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Yeti;
						else if (s == "Ogr")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Ogr;
						else if (s == "CaveTroll")
							m.CurrentMonsterType = BlockerMonster.MonsterType.CaveTroll;
						else if (s == "Venus")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Venus;
						else if (s == "Bandit")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Bandit;
						else if (s == "Knight")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Knight;
						else if (s == "Pirate")
							m.CurrentMonsterType = BlockerMonster.MonsterType.Pirate;
					}
					if (buildingNode.Attributes ["bigmonstertype"] != null) {
						// This works like monstertype but for the big monster's own enum. Unknown
						// strings leave the type unchanged.
						BlockerBigMonster bm = building as BlockerBigMonster;
						string s = buildingNode.Attributes ["bigmonstertype"].Value;
						if (s == "Yeti")
							bm.CurrentMonsterType = BlockerBigMonster.MonsterType.Yeti;
						else if (s == "WinterBeast")
							bm.CurrentMonsterType = BlockerBigMonster.MonsterType.WinterBeast;
						else if (s == "GateGuard")
							bm.CurrentMonsterType = BlockerBigMonster.MonsterType.GateGuard;
					}
					// The sub-type attributes from "treetype" through "nfacttype" form one else-if
					// chain, so only the first one present on a node is applied. A node carrying
					// both treetype and bridgetype gets only its TreeType.
					if (buildingNode.Attributes ["treetype"] != null) {
						BlockerBulkSticks tt = building as BlockerBulkSticks;
						string s = buildingNode.Attributes ["treetype"].Value;
						// Only the exact strings "0" to "4" are accepted. Values such as "5" or "
						// 1" are ignored and leave TreeType unchanged.
						if (s == "0")
							tt.TreeType = 0;
						else if (s == "1")
							tt.TreeType = 1;
						else if (s == "2")
							tt.TreeType = 2;
						else if (s == "3")
							tt.TreeType = 3;
						else if (s == "4")
							tt.TreeType = 4;
					} else if (buildingNode.Attributes ["bridgetype"] != null) {
						BlockerBridge bt = building as BlockerBridge;
						string s = buildingNode.Attributes ["bridgetype"].Value;
						// Bridge types accept "0" to "5"; any other string leaves BridgeType
						// unchanged.
						if (s == "0")
							bt.BridgeType = 0;
						else if (s == "1")
							bt.BridgeType = 1;
						else if (s == "2")
							bt.BridgeType = 2;
						else if (s == "3")
							bt.BridgeType = 3;
						else if (s == "4")
							bt.BridgeType = 4;
						else if (s == "5")
							bt.BridgeType = 5;
					} else if (buildingNode.Attributes ["towertype"] != null) {
						// Tower, meadow, pipe, big bridge, altar crystal, mine and factory types
						// follow the same pattern: exact digit strings within each listed range,
						// with no parsing and no change for other values.
						NeutralTower tower = building as NeutralTower;
						string s = buildingNode.Attributes ["towertype"].Value;
						if (s == "0")
							tower.NeutralTowerType = 0;
						else if (s == "1")
							tower.NeutralTowerType = 1;
					} else if (buildingNode.Attributes ["meadowtype"] != null) {
						NeutralDirtyMeadow meadow = building as NeutralDirtyMeadow;
						string s = buildingNode.Attributes ["meadowtype"].Value;
						if (s == "0")
							meadow.MeadowType = 0;
						else if (s == "1")
							meadow.MeadowType = 1;
						else if (s == "2")
							meadow.MeadowType = 2;
					} else if (buildingNode.Attributes ["pipetype"] != null) {
						NeutralSewer pipe = building as NeutralSewer;
						string s = buildingNode.Attributes ["pipetype"].Value;
						if (s == "0")
							pipe.PipeType = 0;
						else if (s == "1")
							pipe.PipeType = 1;
						else if (s == "2")
							pipe.PipeType = 2;
					} else if (buildingNode.Attributes ["bbridgetype"] != null) {
						BlockerBigBridge bbridge = building as BlockerBigBridge;
						string s = buildingNode.Attributes ["bbridgetype"].Value;
						if (s == "0")
							bbridge.BigdridgeType = 0;
						else if (s == "1")
							bbridge.BigdridgeType = 1;
						else if (s == "2")
							bbridge.BigdridgeType = 2;
						else if (s == "3")
							bbridge.BigdridgeType = 3;
					} else if (buildingNode.Attributes ["itmcrystalltype"] != null) {
						ItemAltarCrystall itmcrystall = building as ItemAltarCrystall;
						string s = buildingNode.Attributes ["itmcrystalltype"].Value;
						if (s == "0")
							itmcrystall.ItemCrystallType = 0;
						else if (s == "1")
							itmcrystall.ItemCrystallType = 1;
						else if (s == "2")
							itmcrystall.ItemCrystallType = 2;
						else if (s == "3")
							itmcrystall.ItemCrystallType = 3;
					} else if (buildingNode.Attributes ["nminetype"] != null) {
						NeutralMine nmine = building as NeutralMine;
						string s = buildingNode.Attributes ["nminetype"].Value;
						if (s == "0")
							nmine.NeutralMineType = 0;
						else if (s == "1")
							nmine.NeutralMineType = 1;
						else if (s == "2")
							nmine.NeutralMineType = 2;
					} else if (buildingNode.Attributes ["nfacttype"] != null) {
						NeutralFactory nfact = building as NeutralFactory;
						string s = buildingNode.Attributes ["nfacttype"].Value;
						if (s == "0")
							nfact.NeutralFactoryType = 0;
						else if (s == "1")
							nfact.NeutralFactoryType = 1;
						else if (s == "2")
							nfact.NeutralFactoryType = 2;
					}
					// roottype is outside the else-if chain above, so it is applied even when one
					// of those attributes was also present.
					if (buildingNode.Attributes ["roottype"] != null) {
						NeutralTwistedRoots ntr = building as NeutralTwistedRoots;
						string s = buildingNode.Attributes ["roottype"].Value;
						if (s == "0")
							ntr.rootType = 0;
						else if (s == "1")
							ntr.rootType = 1;
						else if (s == "2")
							ntr.rootType = 2;
						else if (s == "3")
							ntr.rootType = 3;
						else if (s == "4")
							ntr.rootType = 4;
						else if (s == "5")
							ntr.rootType = 5;
					}
					if (buildingNode.Attributes ["animaltype"] != null) {
						// Animal type strings are matched exactly. An unknown string leaves
						// CurrentAnimalType unchanged.
						NeutralAnimal an = building as NeutralAnimal;
						string s = buildingNode.Attributes ["animaltype"].Value;
						if (s == "RabbitWhite")
							an.CurrentAnimalType = NeutralAnimal.AnimalType.RabbitWhite;
						else if (s == "RabbitGray")
							an.CurrentAnimalType = NeutralAnimal.AnimalType.RabbitGray;
						else if (s == "Duck")
							an.CurrentAnimalType = NeutralAnimal.AnimalType.Duck;
						else if (s == "Butterfly")
							an.CurrentAnimalType = NeutralAnimal.AnimalType.Butterfly;

						// The check reads the type after assignment, so the colour is applied
						// whenever the animal ends up as a butterfly, including when the type was
						// already Butterfly and the string was unrecognised.
						if (an.CurrentAnimalType == NeutralAnimal.AnimalType.Butterfly) {
							// The colour starts as opaque white, and each channel is overridden
							// independently as a float, using Color's 0 to 1 scale. For example,
							// color_r="0.5" alone gives (0.5, 1, 1, 1).
							Color butt_color = new Color (1, 1, 1, 1);
							if (buildingNode.Attributes ["color_r"] != null)
								butt_color.r = float.Parse (buildingNode.Attributes ["color_r"].Value, System.Globalization.CultureInfo.InvariantCulture);
							if (buildingNode.Attributes ["color_g"] != null)
								butt_color.g = float.Parse (buildingNode.Attributes ["color_g"].Value, System.Globalization.CultureInfo.InvariantCulture);
							if (buildingNode.Attributes ["color_b"] != null)
								butt_color.b = float.Parse (buildingNode.Attributes ["color_b"].Value, System.Globalization.CultureInfo.InvariantCulture);
							if (buildingNode.Attributes ["color_a"] != null)
								butt_color.a = float.Parse (buildingNode.Attributes ["color_a"].Value, System.Globalization.CultureInfo.InvariantCulture);
							an.color = butt_color;
						}
					}
					if (buildingNode.Attributes ["humantype"] != null) {
						// Human type strings are matched exactly; an unknown string leaves
						// CurrentHumanType unchanged.
						NeutralHuman hu = building as NeutralHuman;
						string s = buildingNode.Attributes ["humantype"].Value;
						if (s == "Man")
							hu.CurrentHumanType = NeutralHuman.HumanType.Man;
						else if (s == "Woman")
							hu.CurrentHumanType = NeutralHuman.HumanType.Woman;
						else if (s == "Gnom")
							hu.CurrentHumanType = NeutralHuman.HumanType.Gnom;
						else if (s == "Winter")
							hu.CurrentHumanType = NeutralHuman.HumanType.Winter;
						else if (s == "Jungle")
							hu.CurrentHumanType = NeutralHuman.HumanType.Jungle;
						else if (s == "Shaman")
							hu.CurrentHumanType = NeutralHuman.HumanType.Shaman;
						else if (s == "Pirate")
							hu.CurrentHumanType = NeutralHuman.HumanType.Pirate;
						else if (s == "PirateCaptain")
							hu.CurrentHumanType = NeutralHuman.HumanType.PirateCaptain;
					}
					if (buildingNode.Attributes ["altartype"] != null) {
						// The same "altartype" attribute serves two building types. Both casts are
						// tried, and only the one that produced an object uses the value: jungle
						// altars accept t1 to t4, troll altars accept t1 and t2.
						NeutralJungleAltar at = building as NeutralJungleAltar;
						NeutralTrollAltar ta = building as NeutralTrollAltar;
						if (at) {
							string s = buildingNode.Attributes ["altartype"].Value;
							if (s == "t1")
								at.altarType = NeutralJungleAltar.AltarType.t1;
							else if (s == "t2")
								at.altarType = NeutralJungleAltar.AltarType.t2;
							else if (s == "t3")
								at.altarType = NeutralJungleAltar.AltarType.t3;
							else if (s == "t4")
								at.altarType = NeutralJungleAltar.AltarType.t4;
						}
						if (ta) {
							string s = buildingNode.Attributes ["altartype"].Value;
							if (s == "t1")
								ta.altarType = NeutralTrollAltar.AltarType.t1;
							else if (s == "t2")
								ta.altarType = NeutralTrollAltar.AltarType.t2;
						}
					}
					if (buildingNode.Attributes ["vinttype"] != null) {
						// "vinttype", "lozatype", "stonetype" and "handtype" are each read through
						// an unchecked cast, so each must sit on its matching building type.
						// Unknown values leave the field unchanged.
						ItemZeppelinVint iv = building as ItemZeppelinVint;
						string s = buildingNode.Attributes ["vinttype"].Value;
						if (s == "t1")
							iv.vintType = ItemZeppelinVint.VintType.t1;
						else if (s == "t2")
							iv.vintType = ItemZeppelinVint.VintType.t2;
						else if (s == "t3")
							iv.vintType = ItemZeppelinVint.VintType.t3;
					}
					if (buildingNode.Attributes ["lozatype"] != null) {
						NeutralLoza lo = building as NeutralLoza;
						string s = buildingNode.Attributes ["lozatype"].Value;
						if (s == "t1")
							lo.lozaType = NeutralLoza.LozaType.t1;
						else if (s == "t2")
							lo.lozaType = NeutralLoza.LozaType.t2;
					}
					if (buildingNode.Attributes ["stonetype"] != null) {
						NeutralStone st = building as NeutralStone;
						string s = buildingNode.Attributes ["stonetype"].Value;
						if (s == "L17")
							st.stoneType = NeutralStone.StoneType.L17;
						else if (s == "L28")
							st.stoneType = NeutralStone.StoneType.L28;
						else if (s == "L32")
							st.stoneType = NeutralStone.StoneType.L32;
					}
					if (buildingNode.Attributes ["handtype"] != null) {
						NeutralTreeAntHand ht = building as NeutralTreeAntHand;
						string s = buildingNode.Attributes ["handtype"].Value;
						if (s == "0")
							ht.hand = 0;
						else if (s == "1")
							ht.hand = 1;
						else if (s == "2")
							ht.hand = 2;
					}
					// The icon update and LateInitialize run only after every attribute has been
					// applied, so both see the building's final level, type and resource settings.
					building.UpdateIcon ();
					building.LateInitialize ();
				}
				// building is reset for every node. Without this, a following node with an unknown
				// type would pass the null test above and have its attributes applied to the
				// previous building.
				building = null;
				// One frame per building element, including skipped ones, keeps the load spread
				// across frames.
				yield return null;
			}
		}

		// Decorations are cleared even when the file has none, so decor from a previous level
		// never remains.
		DecorsController.instance.Clear ();
		if (root ["decorations"] != null) {
			Decor decor = null;
			foreach (System.Xml.XmlNode decorNode in root["decorations"].SelectNodes("decoration")) {
				// Each decoration needs "name" and "collection". When Add returns nothing, the
				// node is skipped but still costs a frame.
				decor = DecorsController.instance.Add (decorNode.Attributes ["name"].Value, decorNode.Attributes ["collection"].Value);
				if (decor) {
					decor.Name = decorNode.Attributes ["name"].Value;
					decor.CollectionName = decorNode.Attributes ["collection"].Value;
					// Coordinates use the same halving and round-half-to-even rule as waypoints
					// and buildings.
					float x = Mathf.Round (float.Parse (decorNode.Attributes ["x"].Value) / 2);
					Vector3 posX = decor.transform.localPosition;
					posX.x = x;
					decor.transform.localPosition = posX;
					float y = Mathf.Round (float.Parse (decorNode.Attributes ["y"].Value) / 2);
					Vector3 posY = decor.transform.localPosition;
					posY.y = y;
					decor.transform.localPosition = posY;
					if (decorNode.Attributes ["order"] != null)
						decor.Order = int.Parse (decorNode.Attributes ["order"].Value);
					// The scale attributes are parsed with InvariantCulture, so "1.5" reads the
					// same on every locale.
					if (decorNode.Attributes ["scale"] != null)
						decor.Scale = float.Parse (decorNode.Attributes ["scale"].Value, System.Globalization.CultureInfo.InvariantCulture);
					if (decorNode.Attributes ["scalex"] != null)
						decor.ScaleX = float.Parse (decorNode.Attributes ["scalex"].Value, System.Globalization.CultureInfo.InvariantCulture);
					if (decorNode.Attributes ["scaley"] != null)
						decor.ScaleY = float.Parse (decorNode.Attributes ["scaley"].Value, System.Globalization.CultureInfo.InvariantCulture);
					if (decorNode.Attributes ["light"] != null)
						decor.DecorLight = int.Parse (decorNode.Attributes ["light"].Value);
					// Colour channels start at 255. Each given channel is parsed as an int and
					// cast to byte, so values above 255 wrap in the default unchecked context:
					// "256" gives 0 and "300" gives 44.
					Color32 color = new Color32 (255, 255, 255, 255);
					if (decorNode.Attributes ["color_r"] != null)
						color.r = (byte)int.Parse (decorNode.Attributes ["color_r"].Value);
					if (decorNode.Attributes ["color_g"] != null)
						color.g = (byte)int.Parse (decorNode.Attributes ["color_g"].Value);
					if (decorNode.Attributes ["color_b"] != null)
						color.b = (byte)int.Parse (decorNode.Attributes ["color_b"].Value);
					if (decorNode.Attributes ["color_a"] != null)
						color.a = (byte)int.Parse (decorNode.Attributes ["color_a"].Value);
					decor.DecorColor = color;
					// "complex" holds a comma-separated list of names, each passed to setName with
					// false. On a decoration that is not a DecorComplex, the attribute is ignored.
					if (decorNode.Attributes ["complex"] != null) {
						DecorComplex complex = decor as DecorComplex;
						if (complex) {
							// Split does not trim, so "a, b" passes " b" with its leading space.
							string[] c_names = decorNode.Attributes ["complex"].Value.Split (',');
							foreach (string c_name in c_names)
								complex.setName (c_name, false);
						}
					}
				}
				decor = null;
				yield return null;
			}
		}

		// Bonuses are cleared before the settings element is checked, so a file without settings
		// ends with no bonuses.
		BonusController.instance.Clear ();
		if (root ["settings"] != null) {
			var timers = root ["settings"] ["timers"];
			if (timers != null) {
				LevelController.instance.LevelTime = -1;
				// When a timers element exists, its "limit" and "bonuslimit" attributes are
				// required; a missing one throws here.
				LevelController.instance.LevelTimeLimit = int.Parse (timers.Attributes ["limit"].Value);
				// The pro limit falls back to the normal limit. For example, limit="300" with no
				// limitpro sets both to 300.
				if (timers.Attributes ["limitpro"] != null)
					LevelController.instance.LevelTimeLimitPro = int.Parse (timers.Attributes ["limitpro"].Value);
				else
					LevelController.instance.LevelTimeLimitPro = int.Parse (timers.Attributes ["limit"].Value);
				LevelController.instance.LevelTime = 0;
				BonusController.instance.BonusTime = -1;
				BonusController.instance.BonusTimeLimit = int.Parse (timers.Attributes ["bonuslimit"].Value);
				BonusController.instance.BonusTime = 0;
				// Star thresholds default to 50 for three stars and 25 for two when the attributes
				// are missing.
				if (timers.Attributes ["stars3"] != null)
					LevelController.instance.Stars3 = int.Parse (timers.Attributes ["stars3"].Value);
				else
					LevelController.instance.Stars3 = 50;
				if (timers.Attributes ["stars2"] != null)
					LevelController.instance.Stars2 = int.Parse (timers.Attributes ["stars2"].Value);
				else
					LevelController.instance.Stars2 = 25;
			}
			// A settings element must contain a bonuses element. root["settings"]["bonuses"] is
			// null otherwise, and calling SelectNodes on it throws.
			foreach (System.Xml.XmlNode bonusNode in root["settings"]["bonuses"].SelectNodes("bonus")) {
				// The bonus type starts at the enum's default value, which any unrecognised type
				// string keeps.
				BonusController.BonusType bonusType = new BonusController.BonusType ();
				var s = bonusNode.Attributes ["type"].Value;
				if (s == "speed")
					bonusType = BonusController.BonusType.speed;
				else if (s == "freeze")
					bonusType = BonusController.BonusType.freeze;
				else if (s == "worker")
					bonusType = BonusController.BonusType.worker;
				else if (s == "incpickup")
					bonusType = BonusController.BonusType.incpickup;
				else if (s == "renew")
					bonusType = BonusController.BonusType.renew;
				else if (s == "incgenerate")
					bonusType = BonusController.BonusType.incgenerate;
				// Each bonus requires an integer "pos", which is passed to the controller along
				// with the type.
				BonusController.instance.Add (bonusType, int.Parse (bonusNode.Attributes ["pos"].Value));
			}
		}

		// Tasks are cleared and re-added in file order. Each task element needs "building",
		// "condition" and "text"; a missing one throws.
		Tasks.instance.Clear ();
		int taskcount = 0;
		if (root ["tasks"] != null) {
			foreach (System.Xml.XmlNode t in root["tasks"].SelectNodes("task")) {
				Tasks.instance.Add (t.Attributes ["building"].Value, t.Attributes ["condition"].Value, t.Attributes ["text"].Value);
				taskcount++;
			}
		}

		// Cinematics are cleared and rebuilt. Each cinemation needs a name and an integer length,
		// and its events are appended in file order.
		CinemaController.instance.Clear ();
		if (root ["cinemations"] != null) {
			foreach (System.Xml.XmlNode t in root["cinemations"].SelectNodes("cinemation")) {
				Cinemation cinemation = CinemaController.instance.AddCinema (t.Attributes ["name"].Value, int.Parse (t.Attributes ["length"].Value));
				foreach (System.Xml.XmlNode e in t.SelectNodes("event")) {
					// The event's type is derived by the constructor from the "type" string; the
					// switch below reads only the attributes that type needs.
					CinemaEvent cinemaEvent = new CinemaEvent (e.Attributes ["type"].Value);
					switch (cinemaEvent.type) {
					case cinemaTypes.cameraMove:
						{
							cinemaEvent.start = int.Parse (e.Attributes ["start"].Value);
							cinemaEvent.length = int.Parse (e.Attributes ["length"].Value);
							string sss = null;
							string[] arr = null;
							// startP and endP are "x,y" pairs parsed with InvariantCulture. For
							// example, "10.5,-3" gives (10.5, -3). A pair without a comma throws
							// an IndexOutOfRangeException when arr[1] is read.
							sss = e.Attributes ["startP"].Value;
							arr = sss.Split (',');
							cinemaEvent.camStartPos = new Vector2 (float.Parse (arr [0], System.Globalization.CultureInfo.InvariantCulture), float.Parse (arr [1], System.Globalization.CultureInfo.InvariantCulture));
							sss = e.Attributes ["endP"].Value;
							arr = sss.Split (',');
							cinemaEvent.camEndPos = new Vector2 (float.Parse (arr [0], System.Globalization.CultureInfo.InvariantCulture), float.Parse (arr [1], System.Globalization.CultureInfo.InvariantCulture));

							// "scale" packs the start and end zoom into one pair. For example,
							// "1,0.5" sets camStartScale to 1 and camEndScale to 0.5.
							sss = e.Attributes ["scale"].Value;
							arr = sss.Split (',');
							cinemaEvent.camStartScale = float.Parse (arr [0], System.Globalization.CultureInfo.InvariantCulture);
							cinemaEvent.camEndScale = float.Parse (arr [1], System.Globalization.CultureInfo.InvariantCulture);
							break;
						}
					case cinemaTypes.dialogue:
						{
							cinemaEvent.start = int.Parse (e.Attributes ["start"].Value);
							cinemaEvent.dialogueText = e.Attributes ["text"].Value;
							// Only the exact value "1" turns auto switching on; "true" or "yes"
							// leave it off.
							cinemaEvent.dialogueAutoSwitch = e.Attributes ["autoSwitch"].Value == "1";
							break;
						}
					case cinemaTypes.unitMove:
						{
							cinemaEvent.start = int.Parse (e.Attributes ["start"].Value);
							// An unrecognised unit name is only logged; the event keeps its
							// default unitType and is still added.
							string unitType = e.Attributes ["unitType"].Value;
							if (unitType == "aerin")
								cinemaEvent.unitType = unitTypes.aerin;
							else if (unitType == "worker")
								cinemaEvent.unitType = unitTypes.worker;
							else if (unitType == "mirtessa")
								cinemaEvent.unitType = unitTypes.mirtessa;
							else if (unitType == "gryphon")
								cinemaEvent.unitType = unitTypes.gryphon;
							else if (unitType == "mortess")
								cinemaEvent.unitType = unitTypes.mortess;
							else if (unitType == "ship")
								cinemaEvent.unitType = unitTypes.ship;
							else if (unitType == "troll")
								cinemaEvent.unitType = unitTypes.troll;
							else if (unitType == "ork")
								cinemaEvent.unitType = unitTypes.ork;
							else if (unitType == "ant")
								cinemaEvent.unitType = unitTypes.ant;
							else if (unitType == "citizen")
								cinemaEvent.unitType = unitTypes.citizen;
							else if (unitType == "yeti")
								cinemaEvent.unitType = unitTypes.yeti;
							else if (unitType == "duke")
								cinemaEvent.unitType = unitTypes.duke;
							else
								Debug.Log ("unknown unit");
							// Each animation kind reads only its own attributes: stay needs
							// startWP, go needs startWP and endWP, anim needs animation, and
							// rotate needs rotateFrom and rotateTo. An unknown animType sets none
							// of them.
							string animType = e.Attributes ["animType"].Value;
							if (animType == "stay") {
								cinemaEvent.unitAnimType = unitAnimTypes.stay;
								cinemaEvent.unitStartWP = int.Parse (e.Attributes ["startWP"].Value);
							} else if (animType == "go") {
								cinemaEvent.unitAnimType = unitAnimTypes.go;
								cinemaEvent.unitStartWP = int.Parse (e.Attributes ["startWP"].Value);
								cinemaEvent.unitEndWP = int.Parse (e.Attributes ["endWP"].Value);
							} else if (animType == "anim") {
								cinemaEvent.unitAnimType = unitAnimTypes.anim;
								cinemaEvent.unitAnimation = int.Parse (e.Attributes ["animation"].Value);
							} else if (animType == "rotate") {
								cinemaEvent.unitAnimType = unitAnimTypes.rotate;
								cinemaEvent.unitRotateFrom = int.Parse (e.Attributes ["rotateFrom"].Value);
								cinemaEvent.unitRotateTo = int.Parse (e.Attributes ["rotateTo"].Value);
							}
							break;
						}
					// Fade events read no attributes here, not even "start", so they keep whatever
					// the constructor set.
					case cinemaTypes.fade:
						{
							break;
						}
					}
					// Every event is appended, including those whose type matched no case above.
					cinemation.cinema.Add (cinemaEvent);
				}
			}
		}

		// The Unity bool test makes the editor refresh conditional on an EditorController being
		// present.
		if (EditorController.instance)
			EditorController.instance.UpdateData ();

		// Decoration colliders and the waypoint editing aids both follow EditMode, so they are on
		// only while editing.
		DecorsController.instance.EnableColliders (EditorController.EditMode);
		WayPointsController.instance.EnableEditor (EditorController.EditMode);

		// These grants depend on lev and celev from the level name that was current before this
		// load. "map" requires lev 8 with celev, and "amulet" requires lev 9 with celev. Other
		// combinations add nothing.
		if (lev > 0) {
			if (lev == 8 && celev)
				Inventory.instance.Add ("map");
			else if (lev == 9) {
				if (celev)
					Inventory.instance.Add ("amulet");
			}
		}

		// The child is found by a fixed path under the UI root, and GetComponent's result is cast
		// to tk2dTextMesh.
		var t2 = (tk2dTextMesh)(iUI.instance.transform.FindChild ("root/resources_panel/level").GetComponent (typeof(tk2dTextMesh)));
		// The label shows the localized "UI.level" text followed by lev. Because lev comes from
		// the previous LevelName, a failed parse shows 0.
		t2.text = LanguageManager_js.GetText ("UI.level") + lev;
		// Commit applies the new text to the tk2d text mesh; setting text alone does not rebuild
		// the displayed mesh.
		t2.Commit ();


		// The loop waits one frame at a time until the level controller clears
		// loadingBackgroundImages, so LevelLoaded is never set while background images are still
		// loading.
		while (LevelController.instance.loadingBackgroundImages)
			yield return null;

		// LevelLoaded becomes true only on this path. A load that stopped early on bad XML or
		// threw partway through leaves it as Reset left it.
		iUI.instance.LevelLoaded = true;
		Rainfall.instance.Begin ();
	}
}
