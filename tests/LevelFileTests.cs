using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The level file round trip: what the editor's "Save" (Loader.Save) writes, its "Load" (Loader.Load) builds back.
public class LevelFileTests : EditorTest
{
	/// <summary>
	/// The Levels folder the current test reads and writes; each test sets it before its first
	/// Save, Load or Saved.
	/// </summary>
	string levels;

	void Save(string name)
	{
		// GUI text field 0 is the file name, without ".xml", for both Save and Load.
		Player.SetGuiText(0, name);
		Player.PressGui("Save");
	}

	void Load(string name)
	{
		Player.SetGuiText(0, name);
		Player.PressGui("Load");
		// Three seconds for the level to be built before the next step looks at it.
		Player.Run(3);
	}

	XElement Saved(string name) => XElement.Load(Path.Combine(levels, name + ".xml"));

	/// <summary>
	/// One case per level file in StreamingAssets/Levels, next to this source's folder.
	/// </summary>
	public static IEnumerable<object[]> Levels() =>
		Directory.GetFiles(Path.Combine(Here(), "..", "StreamingAssets", "Levels"), "*.xml").Select(f => new object[] { Path.GetFileNameWithoutExtension(f) });
	/// <summary>
	/// CallerFilePath fills in this source file's path as compiled, so the levels are found only
	/// where the source tree is.
	/// </summary>
	static string Here([CallerFilePath] string file = "") => Path.GetDirectoryName(file);

	// Every element and attribute of the level's file comes back in the saved file (which may add the defaults),
	// and the saved file loads back into the same level: saved again, it is the same file. (A level with CE objects
	// in the Collector's Edition: only it places them, Loader.cs:645-655.)
	[Theory]
	[MemberData(nameof(Levels))]
	public void EveryLevelIsSavedAsItsFileAndLoadsBackTheSame(string level)
	{
		levels = Path.Combine(UseStreamingCopy(), "Levels");
		OpenEditor(level, File.ReadAllText(Path.Combine(levels, level + ".xml")).Contains("type=\"ce"));
		Save("T" + level);	// a name that ends in the level's number, as Load reads it (Loader.cs:30-37)
		// Only what the original holds is checked; the saved file may carry more.
		AssertHolds(XElement.Load(Path.Combine(levels, level + ".xml")), Saved("T" + level), "config");
		Load("T" + level);
		Save("U" + level);
		// The second save of what was loaded must match the first to the character.
		Assert.Equal(Saved("T" + level).ToString(), Saved("U" + level).ToString());
	}

	// Elements with a name (resources, cinemations) are matched by it (the saved file adds the resources the level left
	// out); the others in their order.
	static void AssertHolds(XElement original, XElement saved, string path)
	{
		foreach (XAttribute a in original.Attributes())
			if (!(a.Name == "start" && (string)original.Attribute("type") == "fade")	// Load reads no start for a fade (Loader.cs:1146)
				&& !((a.Name == "x" || a.Name == "y") && (string)original.Attribute("type") == "mechamonstro"))	// the iron giant walks from the start (MechaMonstro.InitPosition)
				Assert.True(a.Value == (string)saved.Attribute(a.Name), path + " @" + a.Name + ": " + a.Value + " saved as " + (string)saved.Attribute(a.Name));
		foreach (var group in original.Elements().GroupBy(e => e.Name))
		{
			var written = saved.Elements(group.Key).ToList();
			int i = 0;
			foreach (XElement e in group)
			{
				string at = path + "/" + group.Key + "[" + i + "]";
				// A named element is found by its name wherever it stands, and the first with that
				// name wins. Others are matched by their place among same-named siblings: the
				// third <event> with the third.
				XElement match = e.Attribute("name") != null ? written.FirstOrDefault(w => (string)w.Attribute("name") == (string)e.Attribute("name")) : written.ElementAtOrDefault(i);
				Assert.True(match != null, at + " is not saved");
				AssertHolds(e, match, at);
				i++;
			}
			// Counts are checked only for unnamed groups, since the saved file may add named ones.
			// A group counts as named by its first element alone.
			if (group.First().Attribute("name") == null) Assert.True(group.Count() == written.Count, path + "/" + group.Key + ": " + group.Count() + " saved as " + written.Count);
		}
	}

	// A level made in the editor (a point added and joined, a building attached to it, a decor, resources, timers,
	// a bonus, a task, a cinemation) loads back as it was made.
	[Fact]
	public void AnEditedLevelLoadsBackAsItWasMade()
	{
		levels = Path.Combine(UseStreamingCopy(), "Levels");
		OpenEditor();
		Page(1);
		Player.SetGuiText(7, "12");	// water
		Page(5);
		Player.SetGuiText(1, "222");	// limit
		Player.PressGui("image#10");	// the fifth bonus: renew
		Page(2);
		Player.PressGui("редактировать точки");
		Player.MousePosition = new Vector3(900, 200, 0);
		Player.PressKey(KeyCode.F);
		WayPoint added = WayPointsController.instance.WayPoints.Last();
		Vector2 move = To(Handle(added), Point(7).transform.position);
		Player.Drag(Handle(added), move.x, move.y, 1.1f);
		Player.Drag(Handle(added), -move.x, -move.y);
		Player.Click(Handle(added));
		Player.PressGui("Точка выхода");
		Page(3);
		Player.PressGui("редактировать постройки");
		Player.PressGui("mine");
		Building mine = Get<Mine>();
		move = To(Handle(mine), added.transform.position);
		Player.Drag(Handle(mine), move.x, move.y);
		Player.Click(Handle(mine));
		Player.SetGuiSlider(1, 2);	// its level
		Page(4);
		Player.PressGui("редактировать декор");
		Player.PressGui("farm_2");
		Player.Drag(DecorsController.instance.Decors[0].gameObject, -200, 150);
		Player.Click(DecorsController.instance.Decors[0].gameObject);
		Player.SetGuiSlider(1, 5);	// its layer
		Player.SetGuiSlider(2, 1.5f);	// its scale
		Player.PressGui("Tasks");
		Player.PressGui("+ ITEM");
		Player.PressGui("+");
		string made = Level();
		// The point added to this level got index 11, and the mine, at level 2 of 3, is attached
		// to it.
		Assert.Contains("Mine 2/3 at 11", made);
		Assert.Contains("order 5 scale 1.5", made);

		Save("T1");
		Load("L01");
		// Loading another level in between shows that Level() tells levels apart, so the last
		// equality means the file was really read.
		Assert.NotEqual(made, Level());
		Load("T1");
		Assert.Equal(made, Level());
	}

	// The level in the editor, one thing a line.
	static string Level()
	{
		var lc = LevelController.instance;
		var lines = new List<string>
		{
			"background " + lc.BackgroundImage,
			$"resources {lc.initTreeResource} {lc.initFoodResource} {lc.initCrystallResource} {lc.initWaterResource} max {lc.treeResourceMax} {lc.foodResourceMax} {lc.crystallResourceMax} {lc.waterResourceMax}",
			$"timers {lc.LevelTimeLimitNorm} {lc.LevelTimeLimitPro} {BonusController.instance.BonusTimeLimit} stars {lc.Stars3} {lc.Stars2}",
			"exit " + (lc.WayOut ? lc.WayOut.Index : -1),
		};
		foreach (WayPoint wp in WayPointsController.instance.WayPoints)
			lines.Add($"point {wp.Index} {wp.transform.localPosition} to {string.Join(",", wp.ConnectedWayPoints.Select(w => w.Index).OrderBy(i => i))}");
		foreach (Building b in BuildingsController.instance.Buildings)
			lines.Add($"{b.GetType().Name} {b.Level}/{b.LevelMax} at {(b.ConnectedPoint ? b.ConnectedPoint.Index : -1)} {b.transform.localPosition} inverted {b.Inverted}");
		foreach (Decor d in DecorsController.instance.Decors)
			lines.Add($"decor {d.CollectionName}/{d.Name} {d.transform.localPosition} order {d.Order} scale {d.Scale}");
		foreach (var bonus in BonusController.instance.Bonuses) lines.Add($"bonus {bonus.Type} {bonus.Pos}");
		for (int i = 0; i < Tasks.instance.GetTasksCount(); i++)
		{
			Task t = Tasks.instance.GetTask(i);
			lines.Add($"task {t.building} {t.condition} {t.text}");
		}
		foreach (Cinemation c in CinemaController.instance.cinemations) lines.Add($"cinemation {c.name} {c.timeLength} events {c.cinema.Count}");
		return string.Join("\n", lines);
	}

	// What the parameter windows set on a placed building is saved, and loads back as it was saved.
	[Theory]
	[InlineData("tree", "Облачко", "message=\"True\"")]
	[InlineData("случ.рес", "к", "resourcetype=\"2\"")]
	[InlineData("монстр", "Troll", "monstertype=\"Troll\"")]
	[InlineData("renewable", "crystall", "resourcetype=\"2\"")]
	[InlineData("рынок", "water", "markettype=\"3\"")]
	[InlineData("живность", "duck", "animaltype=\"Duck\"")]
	[InlineData("люди", "пират", "humantype=\"Pirate\"")]
	public void ParametersSetOnAPlacedBuildingAreSavedAndLoadedBack(string button, string choice, string attribute)
	{
		levels = Path.Combine(UseStreamingCopy(), "Levels");
		OpenEditor();
		Page(3);
		Player.PressGui("редактировать постройки");
		Player.PressGui(button);
		// The building just placed is the last in the list; the click selects it for its parameter
		// window.
		Player.Click(Handle(BuildingsController.instance.Buildings.Last()));
		Page(0);	// off the palette (its "crystall", "water"... buttons come first)
		Player.PressGui(choice);
		Save("T01");
		// It is also the last of <buildings> in the saved file.
		string placed = Saved("T01").Element("buildings").Elements().Last().ToString();
		Assert.Contains(attribute, placed);
		Load("T01");
		Save("U01");
		Assert.Equal(placed, Saved("U01").Element("buildings").Elements().Last().ToString());
	}

	// The four kinds of cinemation events (camera, unit, dialogue, fade) are written back as they were read.
	[Fact]
	public void CinemationEventsAreSavedAsTheyWereLoaded()
	{
		levels = Path.Combine(UseStreamingCopy(), "Levels");
		var cinemations = XElement.Parse(@"<cinemations><cinemation name=""start"" length=""20"">
			<event type=""cameraMove"" start=""0"" length=""3"" startP=""10.5,-20"" endP=""300,40.25"" scale=""1,1.5"" />
			<event type=""unitMove"" start=""1"" unitType=""aerin"" animType=""go"" startWP=""0"" endWP=""3"" />
			<event type=""unitMove"" start=""2"" unitType=""troll"" animType=""rotate"" rotateFrom=""90"" rotateTo=""180"" />
			<event type=""unitMove"" start=""2"" unitType=""worker"" animType=""stay"" startWP=""4"" />
			<event type=""unitMove"" start=""3"" unitType=""duke"" animType=""anim"" animation=""2"" />
			<event type=""dialogue"" start=""4"" text=""Dialogue.start_1"" autoSwitch=""1"" />
			<event type=""fade"" />
			</cinemation></cinemations>");
		// The events are added to L01 and saved as C01, so the editor opens them as a level's
		// file.
		XElement level = XElement.Load(Path.Combine(levels, "L01.xml"));
		level.Add(cinemations);
		level.Save(Path.Combine(levels, "C01.xml"));
		OpenEditor("C01");
		Save("T1");
		// The cinemation is matched by its name "start", its events by their order.
		AssertHolds(cinemations, Saved("T1").Element("cinemations"), "cinemations");
	}
}
