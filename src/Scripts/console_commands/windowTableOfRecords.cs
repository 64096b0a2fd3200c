/*
 * Keeps a high-score table as an array of "name:score" strings, loads and saves it together with
 * each player's achievement levels in a records.xml file under the user's application-data folder,
 * and shows it as a sorted list window. _LoadXml, started through LoadXml, merges players from the
 * file into records and fills Achievements.instance.Scores; it falls back to a built-in list when
 * the file is absent, has no players or is not well-formed XML. During play, AddScore updates the
 * active user's entry, which SetCurrentRecord finds or creates and remembers in current. SaveScore
 * writes records and the matching achievement scores back out. Show sorts a copy of records by
 * score and instantiates RecPrefab for each entry whose score text is not "0", and it locks clicks
 * to this window until Hide.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
using System.Xml;

/// <summary>
/// Window for the records table, built on ui_window. It reaches Achievements.instance and
/// Players.instance, so both must exist before loading, saving or scoring.
/// </summary>
[System.Serializable()]
public class windowTableOfRecords : ui_window
{
    /// <summary>
    /// Static handle to the last instance that ran Awake, so other scripts can reach the table
    /// without a scene lookup.
    /// </summary>
    [System.NonSerialized()]
    public static  windowTableOfRecords instance;

    /// <summary>
    /// Row template for CreateList. It must have children named "text" and "count" with
    /// tk2dTextMesh components and "punktir" with a tk2dTiledSprite, or the lookups in CreateList
    /// throw.
    /// </summary>
    public GameObject RecPrefab;
           
    /// <summary>
    /// Each entry is "name:score", and every method splits it at the first ':'. A name that
    /// contains ':' would therefore split wrongly on reading.
    /// </summary>
    public String[] records;
    /// <summary>
    /// Copy of records ordered by score from highest to lowest. Sort rebuilds it on every call, and
    /// nothing else writes it.
    /// </summary>
    public String[] records_sorted; 
    /// <summary>
    /// Index into records of the active user's entry, or -1 when none has been chosen yet. AddScore
    /// resolves it lazily through SetCurrentRecord.
    /// </summary>
    public int current;

    /// <summary>
    /// Sets up the singleton and an empty table, so _LoadXml's merge and SetCurrentRecord can run
    /// before any file is read.
    /// </summary>
    public override void  Awake()
    {
        // Assigned in Awake rather than Start, so other objects' Start methods can already use
        // instance.
        instance = this;

        records = new String[0];
        // -1 forces the first AddScore to look up or create the active user's record.
        current = -1;
    }

	// Use this for initialization
	public override void  Start()
    {
        // Outside play mode the footer lookup and click wiring are skipped, so the window can
        // exist in the editor without a live clickable setup.
        if (!Application.isPlaying)
            return;

		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => this.Close();
	}

    /// <summary>
    /// Returns at once. The table is only filled after the coroutine finishes, which can take more
    /// than one frame on the "://" path, so callers must not assume records is ready on return.
    /// </summary>
    public virtual void  LoadXml()
    {
        StartCoroutine_Auto(_LoadXml());
    }

    /// <summary>
    /// Reads the records file and merges it into records and Achievements.instance.Scores. Every
    /// exit leads either to merged data or to the default list from CreateFirstList.
    /// </summary>
    public virtual IEnumerator _LoadXml()
    {
       // Path is ApplicationData + slash + companyName + slash + productName + slash. The same
       // construction is repeated in SaveXml, so both methods must change together to keep reading
       // and writing the same file.
       String appdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + LevelSerializer.slash + LevelSerializer.companyName + LevelSerializer.slash +  LevelSerializer.productName + LevelSerializer.slash;
       appdata.Replace("/", "\\");

       XmlDocument xml = new XmlDocument();
       // With no resolver, the parser does not fetch external DTDs or entities referenced by the
       // document.
       xml.XmlResolver = null;

       String filePath = appdata + "records" + ".xml";
       // A path containing a URL scheme is fetched through WWW instead of the file system. On that
       // branch the text is only loaded into xml, and the player-parsing loop below does not run
       // for it.
       if (filePath.Contains("://"))
       {
           WWW www = new WWW(filePath);
           yield return www;
           xml.LoadXml(www.text);
       }
       else if (File.Exists(filePath))
       {
            // Only XmlException is caught. A missing player attribute or achievement element, or a
            // non-numeric value, throws NullReferenceException or FormatException, which escapes
            // the coroutine and leaves records partly merged.
            try
            {
                // Counts player elements so that a file with a Players root but no players still
                // ends up with the default list.
                int count = 0;
                xml.Load(filePath);

                // If the root element is not named "Players", root is null, and the foreach below
                // throws NullReferenceException rather than XmlException.
                XmlNode root = xml.SelectSingleNode("Players");
                foreach (XmlNode player in root.SelectNodes("player"))
                {
                    count++;
                    // Rebuilds the in-memory "name:score" form from the two attributes. For
                    // example, name="PLAYER" score="120" becomes "PLAYER:120".
                    String res = player.Attributes.GetNamedItem("name").Value + ":" +
                                player.Attributes.GetNamedItem("score").Value;

                    // если есть, то заменяем
                    bool find = false;
                    // Linear search by exact, case-sensitive name. When a match is found its entry
                    // is overwritten in place, so a name keeps its position and the table never
                    // holds the same name twice from this loop.
                    for (int i = 0; i < records.Length; i++)
                       if (records[i].Substring(0, records[i].IndexOf(":")) == player.Attributes.GetNamedItem("name").Value)
                       {
                           find = true;
                           records[i] = res;
                           break;
                       }
                    // иначе добавляем
                    if (!find)
                        records = (String[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(String), records, new String[] { res });


                // Every loaded player gets an AchievementScores entry, created empty if this
                // session has not seen the name yet, before its fields are filled from the file.
                if (!Achievements.instance.Scores.ContainsKey(player.Attributes.GetNamedItem("name").Value))
                    Achievements.instance.Scores.Add(player.Attributes.GetNamedItem("name").Value, new AchievementScores());
                   // The object is fetched from the dictionary so that the writes below and the
                   // write-back at the end apply to this player's stored entry.
                   AchievementScores score = Achievements.instance.Scores[player.Attributes.GetNamedItem("name").Value];

                   //достижения
                   XmlNode achievements = player.SelectSingleNode("achievements");
                   // Each achievement is read by element name, not position, so the element order
                   // in the file does not matter, but every element listed here must be present.
                   XmlNode ach = null;
                   ach = achievements.SelectSingleNode("Winner");
                   score.Winner = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Excellence");
                   score.Excellence = int.Parse(ach.Attributes.GetNamedItem("level").Value);

                   // resources slots map to achievements as 0 Woodcutter, 1 Collector, 2 Richman,
                   // 3 Waterboy. SaveXml uses the same mapping, so the two must stay aligned.
                   ach = achievements.SelectSingleNode("Collector");
                   score.Collector = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   score.resources[1] = int.Parse(ach.Attributes.GetNamedItem("score").Value);
                   ach = achievements.SelectSingleNode("Richman");
                   score.Richman = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   score.resources[2] = int.Parse(ach.Attributes.GetNamedItem("score").Value);

                   ach = achievements.SelectSingleNode("Waterboy");
                   score.Waterboy = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   score.resources[3] = int.Parse(ach.Attributes.GetNamedItem("score").Value);
                   ach = achievements.SelectSingleNode("Woodcutter");
                   score.Woodcutter = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   score.resources[0] = int.Parse(ach.Attributes.GetNamedItem("score").Value);

                   // Wizard, Repairman, Modernizer and Hero carry a separate lowercase counter
                   // besides their level. Those counters round-trip through the "score" attribute.
                   ach = achievements.SelectSingleNode("Wizard");
                   score.Wizard = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   score.wizard = int.Parse(ach.Attributes.GetNamedItem("score").Value);
                   ach = achievements.SelectSingleNode("Repairman");
                   score.Repairman = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   score.repairman = int.Parse(ach.Attributes.GetNamedItem("score").Value);

                   // Originator and Traveler store only a level. Any "score" attribute on them in
                   // the file is ignored.
                   ach = achievements.SelectSingleNode("Originator");
                   score.Originator = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Modernizer");
                   score.Modernizer = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   score.modernizer = int.Parse(ach.Attributes.GetNamedItem("score").Value);

                   ach = achievements.SelectSingleNode("Traveler");
                   score.Traveler = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Hero");
                   score.Hero = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   score.hero = int.Parse(ach.Attributes.GetNamedItem("score").Value);

                   // From here on every achievement is level-only and follows the same read
                   // pattern.
                   ach = achievements.SelectSingleNode("Level1");
                   score.Level1 = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Level2");
                   score.Level2 = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Level3");
                   score.Level3 = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Level4");
                   score.Level4 = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Level5");
                   score.Level5 = int.Parse(ach.Attributes.GetNamedItem("level").Value);

                   ach = achievements.SelectSingleNode("Pirate");
                   score.Pirate = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Fanat");
                   score.Fanat = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Manager");
                   score.Manager = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("TreeFriends");
                   score.TreeFriends = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("AllParts");
                   score.AllParts = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Negotiator");
                   score.Negotiator = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("City");
                   score.City = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Savior");
                   score.Savior = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Family");
                   score.Family = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Monster");
                   score.Monster = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Unity");
                   score.Unity = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Balance");
                   score.Balance = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Calm");
                   score.Calm = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Gold");
                   score.Gold = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Roger");
                   score.Roger = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Escape");
                   score.Escape = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Treasure");
                   score.Treasure = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Village");
                   score.Village = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Lord");
                   score.Lord = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Secret");
                   score.Secret = int.Parse(ach.Attributes.GetNamedItem("level").Value);
                   ach = achievements.SelectSingleNode("Eye");
                   score.Eye = int.Parse(ach.Attributes.GetNamedItem("level").Value);

                   // Stores the filled score under the player's name again, so the dictionary
                   // entry holds these values whether AchievementScores is a class or a struct.
                   Achievements.instance.Scores[player.Attributes.GetNamedItem("name").Value] = score;
                }

                // With no player elements, the defaults replace the table. A file with at least
                // one player is merged as is, and the defaults are not added.
                if (count == 0)
                    CreateFirstList();
            }
            catch (System.Xml.XmlException)
            {
                // A malformed file discards everything merged so far in this call and installs the
                // defaults. This also replaces any records that existed before the load.
                CreateFirstList();
            }
        }
        else
            CreateFirstList();
    }

    /// <summary>
    /// Replaces the whole table with seven built-in entries and clears current. The active user's
    /// own entry is added later by SetCurrentRecord with score 0.
    /// </summary>
    public virtual void  CreateFirstList()
    {
        records = new String[] { "KIRKLAND:9483004", "ANDREW:84534444", "MARK:7983735", "BELLA:989431", "FREDDY:97735", "JESSICA:66346", "MARY:71369" };
        // Reset because the old index may no longer point at the active user in the new array.
        current = -1;
    }

    /// <summary>
    /// Writes the full table plus every listed player's achievement state to records.xml. The file
    /// is overwritten each time, and File I/O exceptions such as a missing folder propagate to the
    /// caller.
    /// </summary>
    public virtual void  SaveXml()
    {
        String appdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + LevelSerializer.slash + LevelSerializer.companyName + LevelSerializer.slash + LevelSerializer.productName + LevelSerializer.slash;
        // The target path matches _LoadXml's, so a save followed by a load returns the same data.
        appdata.Replace("/", "\\");
        String filePath = appdata + "records" + ".xml";

        XmlDocument xml = new XmlDocument();

        // An empty standalone argument leaves the standalone attribute out of the declaration.
        xml.AppendChild(xml.CreateXmlDeclaration("1.0", "utf-8", String.Empty));
        XmlNode root = xml.CreateElement("Players");
        xml.AppendChild(root);
        // One player element per record, in table order. Loading merges by name, so this order
        // only affects where new names land on a later load into an empty table.
        for (int i = 0; i < records.Length; i++)
        { 
            String rec = records[i];
            XmlNode player = xml.CreateElement("player");
            XmlAttribute atr_name = xml.CreateAttribute("name");
            // Splits "PLAYER:150" into name "PLAYER" and score text "150". A record without ':'
            // makes IndexOf return -1 and Substring throw.
            atr_name.Value = rec.Substring(0, rec.IndexOf(":"));
            XmlAttribute atr_score = xml.CreateAttribute("score");
            atr_score.Value = rec.Substring(rec.IndexOf(":") + 1);

            // Saving also creates empty AchievementScores entries for record names the session has
            // no scores for. Default names therefore gain entries and are written with zero-valued
            // achievements.
            if (!Achievements.instance.Scores.ContainsKey(atr_name.Value))
                         Achievements.instance.Scores.Add(atr_name.Value, new AchievementScores());
            // Fetched after the possible insert, so this lookup cannot miss.
            AchievementScores score = Achievements.instance.Scores[atr_name.Value];

            XmlNode achievements = xml.CreateElement("achievements");
            // ach ends up holding the Winner element and is appended first below. Every other
            // achievement uses its own named variable.
            XmlNode ach = null;
           
             ach = xml.CreateElement("Winner");
             XmlAttribute atr_Winner_lvl = xml.CreateAttribute("level"); atr_Winner_lvl.Value = score.Winner.ToString();
             ach.Attributes.Append(atr_Winner_lvl);
            XmlNode Excellence = xml.CreateElement("Excellence");
            XmlAttribute atr_Excellence_lvl = xml.CreateAttribute("level"); atr_Excellence_lvl.Value = score.Excellence.ToString();
             Excellence.Attributes.Append(atr_Excellence_lvl);
            XmlNode Collector = xml.CreateElement("Collector");
            XmlAttribute atr_Collector_lvl = xml.CreateAttribute("level"); atr_Collector_lvl.Value = score.Collector.ToString();
            // Collector's score comes from resources[1], matching the slot _LoadXml reads back
            // into.
            XmlAttribute atr_Collector_score = xml.CreateAttribute("score"); atr_Collector_score.Value = score.resources[1].ToString();
             Collector.Attributes.Append(atr_Collector_lvl);
             Collector.Attributes.Append(atr_Collector_score);
            XmlNode Richman = xml.CreateElement("Richman");
            XmlAttribute atr_Richman_lvl = xml.CreateAttribute("level"); atr_Richman_lvl.Value = score.Richman.ToString();
            XmlAttribute atr_Richman_score = xml.CreateAttribute("score"); atr_Richman_score.Value = score.resources[2].ToString();
            Richman.Attributes.Append(atr_Richman_lvl);
            Richman.Attributes.Append(atr_Richman_score);
            XmlNode Waterboy = xml.CreateElement("Waterboy");
            XmlAttribute atr_Waterboy_lvl = xml.CreateAttribute("level"); atr_Waterboy_lvl.Value = score.Waterboy.ToString();
            XmlAttribute atr_Waterboy_score = xml.CreateAttribute("score"); atr_Waterboy_score.Value = score.resources[3].ToString();
            Waterboy.Attributes.Append(atr_Waterboy_lvl);
            Waterboy.Attributes.Append(atr_Waterboy_score);
            XmlNode Woodcutter = xml.CreateElement("Woodcutter");
            XmlAttribute atr_Woodcutter_lvl = xml.CreateAttribute("level"); atr_Woodcutter_lvl.Value = score.Woodcutter.ToString();
            XmlAttribute atr_Woodcutter_score = xml.CreateAttribute("score"); atr_Woodcutter_score.Value = score.resources[0].ToString();
            Woodcutter.Attributes.Append(atr_Woodcutter_lvl);
            Woodcutter.Attributes.Append(atr_Woodcutter_score);
            XmlNode Wizard = xml.CreateElement("Wizard");
            XmlAttribute atr_Wizard_lvl = xml.CreateAttribute("level"); atr_Wizard_lvl.Value = score.Wizard.ToString();
            XmlAttribute atr_Wizard_score = xml.CreateAttribute("score"); atr_Wizard_score.Value = score.wizard.ToString();
            Wizard.Attributes.Append(atr_Wizard_lvl);
            Wizard.Attributes.Append(atr_Wizard_score);
            XmlNode Repairman = xml.CreateElement("Repairman");
            XmlAttribute atr_Repairman_lvl = xml.CreateAttribute("level"); atr_Repairman_lvl.Value = score.Repairman.ToString();
            XmlAttribute atr_Repairman_score = xml.CreateAttribute("score"); atr_Repairman_score.Value = score.repairman.ToString();
            Repairman.Attributes.Append(atr_Repairman_lvl);
            Repairman.Attributes.Append(atr_Repairman_score);
            XmlNode Originator = xml.CreateElement("Originator");
            XmlAttribute atr_Originator_lvl = xml.CreateAttribute("level"); atr_Originator_lvl.Value = score.Originator.ToString();
            Originator.Attributes.Append(atr_Originator_lvl);
            XmlNode Modernizer = xml.CreateElement("Modernizer");
            XmlAttribute atr_Modernizer_lvl = xml.CreateAttribute("level"); atr_Modernizer_lvl.Value = score.Modernizer.ToString();
            XmlAttribute atr_Modernizer_score = xml.CreateAttribute("score"); atr_Modernizer_score.Value = score.modernizer.ToString();
            Modernizer.Attributes.Append(atr_Modernizer_lvl);
            Modernizer.Attributes.Append(atr_Modernizer_score);
            XmlNode Traveler = xml.CreateElement("Traveler");
            XmlAttribute atr_Traveler_lvl = xml.CreateAttribute("level"); atr_Traveler_lvl.Value = score.Traveler.ToString();
            Traveler.Attributes.Append(atr_Traveler_lvl);
            XmlNode Hero = xml.CreateElement("Hero");
            XmlAttribute atr_Hero_lvl = xml.CreateAttribute("level"); atr_Hero_lvl.Value = score.Hero.ToString();
            XmlAttribute atr_Hero_score = xml.CreateAttribute("score"); atr_Hero_score.Value = score.hero.ToString();
            Hero.Attributes.Append(atr_Hero_lvl);
            Hero.Attributes.Append(atr_Hero_score);
            // The first twelve achievements are appended here, and the level and special ones
            // follow after they are built. The resulting child order has no effect on loading,
            // which looks elements up by name.
            achievements.AppendChild(ach);
            achievements.AppendChild(Excellence);
            achievements.AppendChild(Collector);
            achievements.AppendChild(Richman);
            achievements.AppendChild(Waterboy);
            achievements.AppendChild(Woodcutter);
            achievements.AppendChild(Wizard);
            achievements.AppendChild(Repairman);
            achievements.AppendChild(Originator);
            achievements.AppendChild(Modernizer);
            achievements.AppendChild(Traveler);
            achievements.AppendChild(Hero);

            // Level-only achievements: each gets a single "level" attribute, matching the fields
            // _LoadXml parses with level alone.
            XmlNode Level1 = xml.CreateElement("Level1");
            XmlAttribute atr_Level1_lvl = xml.CreateAttribute("level"); atr_Level1_lvl.Value = score.Level1.ToString();
            Level1.Attributes.Append(atr_Level1_lvl);
            XmlNode Level2 = xml.CreateElement("Level2");
            XmlAttribute atr_Level2_lvl = xml.CreateAttribute("level"); atr_Level2_lvl.Value = score.Level2.ToString();
            Level2.Attributes.Append(atr_Level2_lvl);
            XmlNode Level3 = xml.CreateElement("Level3");
            XmlAttribute atr_Level3_lvl = xml.CreateAttribute("level"); atr_Level3_lvl.Value = score.Level3.ToString();
            Level3.Attributes.Append(atr_Level3_lvl);
            XmlNode Level4 = xml.CreateElement("Level4");
            XmlAttribute atr_Level4_lvl = xml.CreateAttribute("level"); atr_Level4_lvl.Value = score.Level4.ToString();
            Level4.Attributes.Append(atr_Level4_lvl);
            XmlNode Level5 = xml.CreateElement("Level5");
            XmlAttribute atr_Level5_lvl = xml.CreateAttribute("level"); atr_Level5_lvl.Value = score.Level5.ToString();
            Level5.Attributes.Append(atr_Level5_lvl);

            XmlNode Pirate = xml.CreateElement("Pirate");
            XmlAttribute atr_Pirate_lvl = xml.CreateAttribute("level"); atr_Pirate_lvl.Value = score.Pirate.ToString();
            Pirate.Attributes.Append(atr_Pirate_lvl);
            XmlNode Fanat = xml.CreateElement("Fanat");
            XmlAttribute atr_Fanat_lvl = xml.CreateAttribute("level"); atr_Fanat_lvl.Value = score.Fanat.ToString();
            Fanat.Attributes.Append(atr_Fanat_lvl);
            XmlNode Manager = xml.CreateElement("Manager");
            XmlAttribute atr_Manager_lvl = xml.CreateAttribute("level"); atr_Manager_lvl.Value = score.Manager.ToString();
            Manager.Attributes.Append(atr_Manager_lvl);
            XmlNode TreeFriends = xml.CreateElement("TreeFriends");
            XmlAttribute atr_TreeFriends_lvl = xml.CreateAttribute("level"); atr_TreeFriends_lvl.Value = score.TreeFriends.ToString();
            TreeFriends.Attributes.Append(atr_TreeFriends_lvl);
            XmlNode AllParts = xml.CreateElement("AllParts");
            XmlAttribute atr_AllParts_lvl = xml.CreateAttribute("level"); atr_AllParts_lvl.Value = score.AllParts.ToString();
            AllParts.Attributes.Append(atr_AllParts_lvl);
            XmlNode Negotiator = xml.CreateElement("Negotiator");
            XmlAttribute atr_Negotiator_lvl = xml.CreateAttribute("level"); atr_Negotiator_lvl.Value = score.Negotiator.ToString();
            Negotiator.Attributes.Append(atr_Negotiator_lvl);
            XmlNode City = xml.CreateElement("City");
            XmlAttribute atr_City_lvl = xml.CreateAttribute("level"); atr_City_lvl.Value = score.City.ToString();
            City.Attributes.Append(atr_City_lvl);
            XmlNode Savior = xml.CreateElement("Savior");
            XmlAttribute atr_Savior_lvl = xml.CreateAttribute("level"); atr_Savior_lvl.Value = score.Savior.ToString();
            Savior.Attributes.Append(atr_Savior_lvl);
            XmlNode Family = xml.CreateElement("Family");
            XmlAttribute atr_Family_lvl = xml.CreateAttribute("level"); atr_Family_lvl.Value = score.Family.ToString();
            Family.Attributes.Append(atr_Family_lvl);
            XmlNode Monster = xml.CreateElement("Monster");
            XmlAttribute atr_Monster_lvl = xml.CreateAttribute("level"); atr_Monster_lvl.Value = score.Monster.ToString();
            Monster.Attributes.Append(atr_Monster_lvl);
            XmlNode Unity = xml.CreateElement("Unity");
            XmlAttribute atr_Unity_lvl = xml.CreateAttribute("level"); atr_Unity_lvl.Value = score.Unity.ToString();
            Unity.Attributes.Append(atr_Unity_lvl);
            XmlNode Balance = xml.CreateElement("Balance");
            XmlAttribute atr_Balance_lvl = xml.CreateAttribute("level"); atr_Balance_lvl.Value = score.Balance.ToString();
            Balance.Attributes.Append(atr_Balance_lvl);
             XmlNode Calm = xml.CreateElement("Calm");
            XmlAttribute atr_Calm_lvl = xml.CreateAttribute("level"); atr_Calm_lvl.Value = score.Calm.ToString();
            Calm.Attributes.Append(atr_Calm_lvl);
            XmlNode Gold = xml.CreateElement("Gold");
            XmlAttribute atr_Gold_lvl = xml.CreateAttribute("level"); atr_Gold_lvl.Value = score.Gold.ToString();
            Gold.Attributes.Append(atr_Gold_lvl);
            XmlNode Roger = xml.CreateElement("Roger");
            XmlAttribute atr_Roger_lvl = xml.CreateAttribute("level"); atr_Roger_lvl.Value = score.Roger.ToString();
            Roger.Attributes.Append(atr_Roger_lvl);
            XmlNode Escape = xml.CreateElement("Escape");
            XmlAttribute atr_Escape_lvl = xml.CreateAttribute("level"); atr_Escape_lvl.Value = score.Escape.ToString();
            Escape.Attributes.Append(atr_Escape_lvl);
            XmlNode Treasure = xml.CreateElement("Treasure");
            XmlAttribute atr_Treasure_lvl = xml.CreateAttribute("level"); atr_Treasure_lvl.Value = score.Treasure.ToString();
            Treasure.Attributes.Append(atr_Treasure_lvl);
            XmlNode Village = xml.CreateElement("Village");
            XmlAttribute atr_Village_lvl = xml.CreateAttribute("level"); atr_Village_lvl.Value = score.Village.ToString();
            Village.Attributes.Append(atr_Village_lvl);
            XmlNode Lord = xml.CreateElement("Lord");
            XmlAttribute atr_Lord_lvl = xml.CreateAttribute("level"); atr_Lord_lvl.Value = score.Lord.ToString();
            Lord.Attributes.Append(atr_Lord_lvl);
            XmlNode Secret = xml.CreateElement("Secret");
            XmlAttribute atr_Secret_lvl = xml.CreateAttribute("level"); atr_Secret_lvl.Value = score.Secret.ToString();
            Secret.Attributes.Append(atr_Secret_lvl);
            XmlNode Eye = xml.CreateElement("Eye");
            XmlAttribute atr_Eye_lvl = xml.CreateAttribute("level"); atr_Eye_lvl.Value = score.Eye.ToString();
            Eye.Attributes.Append(atr_Eye_lvl);            

            // Completes the achievements element in the same order the elements were built, after
            // the Hero element appended above.
            achievements.AppendChild(Level1);
            achievements.AppendChild(Level2);
            achievements.AppendChild(Level3);
            achievements.AppendChild(Level4);
            achievements.AppendChild(Level5);
            achievements.AppendChild(Pirate);
            achievements.AppendChild(Fanat);
            achievements.AppendChild(Manager);
            achievements.AppendChild(TreeFriends);
            achievements.AppendChild(AllParts);
            achievements.AppendChild(Negotiator);
            achievements.AppendChild(City);
            achievements.AppendChild(Savior);
            achievements.AppendChild(Family);
            achievements.AppendChild(Monster);
            achievements.AppendChild(Unity);
            achievements.AppendChild(Balance);
            achievements.AppendChild(Calm);
            achievements.AppendChild(Gold);
            achievements.AppendChild(Roger);
            achievements.AppendChild(Escape);
            achievements.AppendChild(Treasure);
            achievements.AppendChild(Village);
            achievements.AppendChild(Lord);
            achievements.AppendChild(Secret);
            achievements.AppendChild(Eye);
            // Attributes are added after the achievements child. XML attribute order is not
            // significant, so loading by GetNamedItem is unaffected.
            player.AppendChild(achievements);
            player.Attributes.Append(atr_name);
            player.Attributes.Append(atr_score);
            root.AppendChild(player);
        }

        // XmlDocument.Save creates or truncates the file at filePath. The folder path must already
        // exist.
        xml.Save(filePath);
    }

    /// <summary>
    /// Points current at the active user's record, matched by exact name, and adds "name:0" at the
    /// end when there is none. For example, with seven default records and no match, records grows
    /// to eight and current becomes 7.
    /// </summary>
    public virtual void  SetCurrentRecord()
    {
        for (int i = 0; i < records.Length; i++)
        {
            // The first match wins. Because the load merge keeps names unique, only one entry can
            // match in a table built by this class.
            if (records[i].Substring(0, records[i].IndexOf(":")) == Players.instance.ActiveUser.name)
            {
                current = i;
                // Returns early, so no duplicate entry is appended for a user who already has one.
                return;
            }
        }
        
        // A new user starts at 0. CreateList skips entries whose score text is "0", so this entry
        // stays hidden until it gains points.
        records = (String[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(String), records, new String[] { Players.instance.ActiveUser.name + ":" + 0 });
        current = records.Length - 1;    
    }

    /// <summary>
    /// Adds inc to the active user's score in memory only. SaveScore must be called for the change
    /// to reach the file.
    /// </summary>
    public virtual void  AddScore(int inc)
    {
        // current is resolved only while it is -1. If ActiveUser changes afterwards, current keeps
        // pointing at the old slot, and that slot is rewritten under the new name until something
        // resets current.
        if (current == -1)
            SetCurrentRecord();

        String rec = records[current];
        
        // Parses the number after ':' and stores the sum under the active user's name. For
        // example, "PLAYER:120" with inc 30 becomes "PLAYER:150". A score that is not numeric
        // throws FormatException.
        records[current] = Players.instance.ActiveUser.name + ":" + (System.Int32.Parse(rec.Substring(rec.IndexOf(":") + 1)) + inc);
    }

    /// <summary>
    /// Persists the current table and achievement scores, the same as calling SaveXml directly.
    /// </summary>
    public virtual void SaveScore()
    {
        SaveXml();
    }

    //сортировка методом пузырька
    public virtual void  Sort()
    {
        // Builds records_sorted from scratch each call, while records keeps its load and insertion
        // order.
        records_sorted = new string[0];
        int i;
        
        // Parsed scores kept beside records_sorted. Both arrays are always swapped together, so
        // massiv[i] stays the score of records_sorted[i].
        int[] massiv = new int[0];
        //наполняем массив
        for (i = 0; i < records.Length; i++)
        {
            String res = records[i].Substring(records[i].IndexOf(":") + 1);
            // Both arrays grow by one element per record, so their lengths stay equal to
            // records.Length. A score that does not parse as int throws FormatException here.
            massiv = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), massiv, new int[] { int.Parse(res) });
            records_sorted = (String[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(String), records_sorted, new String[] { records[i] });
        }
        //пузырьковая сортировка
        for (; ; )
        {
            // нет перестановок
            bool nop = false;
            // One pass moves the smallest remaining score toward the end. Swapping only when the
            // left score is strictly lower keeps equal scores in their original relative order.
            for (i = 0; i < records_sorted.Length - 1; i++)
            {
                // Descending order. For example, scores [5, 9, 7] become [9, 5, 7] and then [9, 7,
                // 5] in the first pass, and the second pass makes no swap and ends the sort.
                if (massiv[i] < massiv[i + 1])
                {
                    //меняем записи местами
                    int itemp = massiv[i + 1];
                    massiv[i + 1] = massiv[i];
                    massiv[i] = itemp;
                    String temp = records_sorted[i + 1];
                    records_sorted[i + 1] = records_sorted[i];
                    records_sorted[i] = temp;
                    nop = true;
                }
            }
            // A pass with no swaps means the array is ordered. An empty or single-entry table
            // exits on the first pass because the inner loop never runs.
            if (!nop)
                return;
        }
    }
    
    /// <summary>
    /// Rebuilds the visible rows from scratch: clears the old ones, sorts, and lays out one row per
    /// shown entry with a dotted filler between name and score.
    /// </summary>
    public virtual void  CreateList()
    {
		 transform.localScale = Vector3.one;
      
        // The content object must have this child path, or lst is null and the foreach throws.
        Transform lst = transform.FindChild("window/content/UserList");
        // Destroy takes effect at the end of the frame, so the old rows still exist while the new
        // ones are created in this call.
        foreach (Transform child in lst)
         UnityEngine.Object.Destroy(child.gameObject);

        Sort();
        for (int i = 0; i < records_sorted.Length; i++)
        {
           tk2dTextMesh textItem = null;
            String rec = records_sorted[i];
            String name = rec.Substring(0, rec.IndexOf(":"));
            String vol = rec.Substring(rec.IndexOf(":") + 1);
            // Entries whose score text is exactly "0" are skipped, but i still advances, so they
            // leave empty slots. When all scores are non-negative, zeros sort to the end, and the
            // gaps fall after the last visible row.
            if (vol != "0")
            {
               
                Transform row =  ((GameObject)GameObject.Instantiate(RecPrefab)).transform;
                row.parent = lst;
              
                // Rows stack downward 50 units apart from x = -275. For example, index 3 is placed
                // at y = -150.
                row.localPosition = new Vector3(275*-1,( i * -50  ), 0);
                row.localScale = new Vector3(1, 1, 1);
                
                textItem = (tk2dTextMesh)row.FindChild("text").GetComponent(typeof(tk2dTextMesh));
                textItem.text = name;
                textItem.Commit();
                // pos1 is the name's rendered width plus 10 units of margin, and it is where the
                // filler starts. For example, a name with extents.x 40 gives pos1 = 90.
                float pos1 = textItem.renderer.bounds.extents.x *2 + 10;
               

                textItem = (tk2dTextMesh)row.FindChild("count").GetComponent(typeof(tk2dTextMesh));
                textItem.text = vol;

                // Commit is called before reading bounds so the size reflects the new text.
                textItem.Commit();
                // The gap runs from the end of the name to the left edge of the score, assuming
                // the count text ends at its local x. For example, with count x 500, extents.x 30
                // and pos1 90, width = 500 - 60 - 90 = 350.
                float width = textItem.transform.localPosition.x - textItem.renderer.bounds.extents.x * 2 - pos1;
			
                   
                    //centr
                    tk2dTiledSprite tiledSprite2 = (tk2dTiledSprite)row.FindChild("punktir").GetComponent(typeof(tk2dTiledSprite));
			
                    // Only x changes; y and z keep the prefab's values.
                    tiledSprite2.transform.localPosition = tiledSprite2.transform.localPosition = tiledSprite2.transform.localPosition = tiledSprite2.transform.localPosition = new Vector3(pos1, tiledSprite2.transform.localPosition.y, tiledSprite2.transform.localPosition.z);
                     // The tiled length is twice the computed gap. With width 350 the dimensions x
                     // becomes 700, and the height is kept.
                     tiledSprite2.dimensions = tiledSprite2.dimensions = tiledSprite2.dimensions = tiledSprite2.dimensions = new Vector2(width * 2, tiledSprite2.dimensions.y);
                    
                                          
                
            }
        }
	}

    /// <summary>
    /// Locks input to this window before building the list, so other clickables stay blocked while
    /// the table is visible.
    /// </summary>
    public override void  Show()
    {
        clickManager.instance.Lock(transform);
        // The list is rebuilt on every Show, so score changes since the last opening appear
        // without extra calls.
        CreateList();
        base.Show();
    }

    /// <summary>
    /// Releases the click lock taken in Show. Calling Hide without a matching Show still calls
    /// Unlock.
    /// </summary>
    public override void  Hide()
    {
        clickManager.instance.Unlock();
        base.Hide();
    }

    /// <summary>
    /// Closing only hides the window. The object and its rows stay in the scene until the next Show
    /// rebuilds them.
    /// </summary>
    public override void  Close()
    {

        Hide();
    }
}
