/*
 * Drives a level-select map that enables a button for each level whose XML exists in streaming
 * assets and keeps each level's locked state, best stars and best score in Locations. Hovering a
 * button shows an info panel through LocIn and LocOut. A first click selects a level, and a second
 * click on the same level starts loading through a fade. UpdateInfo records a finished level and
 * unlocks the next one, and Open later redraws locks and stars, plays the island ambience and
 * saves settings and scores. Awake must run first, because it caches the transforms and wires the
 * handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class CEMapController : MonoBehaviour
{
    [NonSerialized]
    public static CEMapController instance;
    /// <summary>
    /// _Start fills these slots in button order, and only the first LocationCount entries hold
    /// data. Slot order is also the order in which levels unlock.
    /// </summary>
    public Location[] Locations = new Location[10];
    [DoNotSerialize]
    public int LocationCount;
    public float scale;
    Transform back;

    Transform infoPanel;
    Transform selected;
    tk2dSprite selectedSpr;

    public string selectedLevel;
    public int CurrentLevel;
    public int smokespeed = 2;
    public int currentIsland = 1;
    public string ambientMap = string.Empty;

    bool SurveyOpen = false;
    bool OutroOpen = false;

    /// <summary>
    /// Indexed by level number minus one, so level 3 gets 8450.
    /// </summary>
    int[] developerscores = { 5850, 6490, 8450, 6310, 5620, 6150, 6510, 7740, 7100, 4560 };


    /// <summary>
    /// Set when a level load starts and cleared only in Open's regular branch, so extra clicks are
    /// ignored while a load is under way.
    /// </summary>
    bool loading = false;

    public virtual void Awake()
    {
        // selected has to be found before _Start runs, because _Start and UpdateSelect both use
        // it.
        selected = transform.FindChild("Screen/back/selected");
        selected.active = false;
        selectedSpr = (tk2dSprite)selected.GetComponent(typeof(tk2dSprite));
        instance = this;
        back = transform.FindChild("Screen/back");
        _Start();
    }
    public virtual void _Start()
    {
        LocationCount = 0;
        // Level numbers 1 to 10 become names padded to two digits: n = 3 gives "el3ceL03" and n =
        // 10 gives "el3ceL10".
        for (int n = 1; n < 11; n++)
        {
            string name = "el3ceL" + (n >= 10 ? "" : "0") + n;
            Transform btn = transform.FindChild("Screen/back/Buttons/" + name);
            // A missing button is skipped without using a slot, so a slot index can differ from
            // the level number.
            if (!btn) continue;
            string path = Path.Combine(Application.streamingAssetsPath, "Levels/" + name + ".xml");
            // A level without an XML file keeps its button hidden and gets no Locations entry.
            bool exists = File.Exists(path);
            btn.active = exists;
            if (exists)
            {
                clickable clickable = (clickable)btn.GetComponent(typeof(clickable));
                clickable.OnClick = LoadLevel;
                clickable.OnIn = LocIn;
                clickable.OnOut = LocOut;


                Locations[LocationCount].name = name;
                // Only level 1 starts unlocked; the others open through UpdateInfo.
                Locations[LocationCount].locked = (n == 1 ? false : true);
                Locations[LocationCount].stars = 0; Locations[LocationCount].score = 0;
                Locations[LocationCount].developerscore = developerscores[n - 1];
                LocationCount++;
            }
        }
        ((clickable)transform.FindChild("Screen/buttons/btnMenu").GetComponent(typeof(clickable))).OnClick = delegate { MenuOpen(); };
        ((clickable)transform.FindChild("Screen/buttons/btnPlay").GetComponent(typeof(clickable))).OnClick = delegate { Play(); };


        infoPanel = transform.FindChild("Screen/back/locationInfo_panel");
        infoPanel.active = false;
        selectedLevel = string.Empty;
        selected.active = false;
        StartCoroutine(UpdateSelect());
    }


    public virtual void OnDeserialized()
    {
        // An empty first name means the deserialized data carried no names, so the slots are
        // rebuilt from the buttons. Unlike _Start, this path does not check for the level file or
        // wire click handlers.
        if (Locations[0].name == string.Empty)
        {
            print("reinit ce location names");
            LocationCount = 0;
            for (int n = 1; n < 11; n++)
            {
                string name = "el3ceL" + (n >= 10 ? "" : "0") + n;
                Transform btn = transform.FindChild("Screen/back/Buttons/" + name);
                if (!btn) continue;
                Locations[LocationCount].name = name;
                Locations[LocationCount].locked = (n == 1 ? false : true);
                Locations[LocationCount].stars = 0;
                Locations[LocationCount].developerscore = developerscores[n - 1];
                Locations[LocationCount].developerscore = developerscores[n - 1];
                LocationCount++;
            }
        }

        StartCoroutine(UpdateSelect());
    }

    public virtual void Update()
    {
        // Scales the map to the screen height against a 768-pixel reference; at 1080 pixels high
        // the factor is 1080/768 = 1.40625.
        float scale = 1 / (768f / Screen.height);
        back.localScale = new Vector3(scale, scale, 1);

        // Shifts back vertically by half the height difference from 768, for example (768 - 1080)
        // / 2 = -156 at 1080 pixels.
        float yyy = (768f - Screen.height) / 2;
        Vector3 v = back.localPosition;
        v.y = yyy;
        back.localPosition = v;

        if (selected && selected.active)
        {
            // The alpha swings between 0 and 1 about 1.6 times per second, because the sine
            // advances 10 radians per second.
            float a = 0.5f + Mathf.Sin(Time.realtimeSinceStartup * 10) * 0.5f;
            Color c = selectedSpr.color;
            c.a = a;
            selectedSpr.color = c;
        }
    }

    public virtual void Play()
    {
        // Passes the already selected button to LoadLevel, which is the case where LoadLevel loads
        // instead of reselecting.
        if (selectedLevel != string.Empty)
            LoadLevel(transform.FindChild("Screen/back/Buttons/" + selectedLevel).gameObject);
    }

    public virtual IEnumerator UpdateSelect()
    {
        // Falls back to level 1 when nothing is selected.
        if (selectedLevel == string.Empty)
            selectedLevel = "el3ceL01";
        Transform btn = transform.FindChild("Screen/back/Buttons/" + selectedLevel);
        selected.transform.position = btn.position + new Vector3(0, 0, -0.1f);
        selected.active = true;
        float tmr = 0;
        // tmr rises by 5 per second, so the bump lasts about 0.2 s. sin(tmr·π) peaks at tmr 0.5,
        // enlarging x and y by 10% and leaving z unchanged.
        while (tmr < 1)
        {
            tmr += Time.deltaTime * 5;
            btn.localScale = Vector3.one + (Vector3)Vector2.one * Mathf.Sin(tmr * Mathf.PI) * 0.1f;
            selected.localScale = Vector3.one + (Vector3)Vector2.one * Mathf.Sin(tmr * Mathf.PI) * 0.1f;
            yield return null;
        }
        // The scale is reset exactly because the last step can overshoot tmr 1.
        btn.localScale = Vector3.one;
        selected.localScale = Vector3.one;
    }

    public virtual void LoadLevel(GameObject ob)
    {
        if (EditorController.EditMode) return;
        if (loading)
        {
            Debug.LogWarning("double click");
            return;
        }

        // If no slot matches, loc stays default and unlocked, so the click is allowed through.
        Location loc = default(Location);
        loc.name = string.Empty;
        loc.stars = 0;
        for (int n = 0; n < LocationCount; n++)
            if (Locations[n].name == ob.name)
                loc = Locations[n];
        // Locked levels ignore clicks unless cheat mode is on.
        if (loc.locked && !GameController.instance.CheatModeOn) return;
        // A first click on a different level only moves the selection; a second click on the same
        // level falls through to loading.
        if (selectedLevel != ob.name)
        {
            selectedLevel = ob.name;
            StartCoroutine(UpdateSelect());
            return;
        }


        loading = true;
        iUI.instance.RegularMap = false;
        // A level with a playable cinematic opens it after the fade-in; any other level goes
        // straight to the loading screen.
        if (Cinematic.instance.isPlayable(selectedLevel))
            StartCoroutine(fade.instance.In(Cinematic.instance.Open));
        else StartCoroutine(fade.instance.In(Loading.instance.Open));
    }

    public virtual void LocIn(GameObject go)
    {
        tk2dSlicedSprite back = (tk2dSlicedSprite)infoPanel.FindChild("back").GetComponent(typeof(tk2dSlicedSprite));
        // The panel is 60 high for the one-line locked text and grows to 80 when the unlocked text
        // adds three lines.
        back.dimensions = new Vector2(back.dimensions.x, 60);
        tk2dTextMesh text = (tk2dTextMesh)infoPanel.FindChild("back/text").GetComponent(typeof(tk2dTextMesh));
        text.text = string.Empty;
        for (int n = 0; n < LocationCount; n++)
            if (Locations[n].name == go.name)
                if (Locations[n].locked)
                {
                    text.text = LanguageManager_js.GetText("UI.levelnotopened");
                }
                else
                {
                    back.dimensions = new Vector2(back.dimensions.x, 80);
                    // Substring(7) takes the digits after the seven-character prefix, so
                    // "el3ceL04" is shown as 4.
                    text.text = LanguageManager_js.GetText("UI.playlevel") + int.Parse(go.name.Substring(7)) + "\n" + LanguageManager_js.GetText("UI.topscore") + Locations[n].score.ToString() + "\n" + LanguageManager_js.GetText("UI.developerscore") + Locations[n].developerscore.ToString();
                }
        text.Commit();

        // Placed 100 units above the button and pulled forward in z so it draws in front of the
        // map.
        infoPanel.position = go.transform.position + new Vector3(0, 100, -50);
        // sc converts screen pixels into map units and is the inverse of the scale set in Update.
        float sc = 768f / Screen.height;

        // Clamps the panel horizontally so that half its width stays inside the screen. For
        // example, with sc 1, a screen 1366 wide and a panel 300 wide, x is kept between -533 and
        // 533.
        if (infoPanel.localPosition.x < -Screen.width / 2 * sc + back.dimensions.x / 2)
        {
            Vector3 v = infoPanel.localPosition;
            v.x = -Screen.width / 2 * sc + back.dimensions.x / 2;
            infoPanel.localPosition = v;
        }
        else
        {
            if (infoPanel.localPosition.x > Screen.width / 2 * sc - back.dimensions.x / 2)
            {
                Vector3 v = infoPanel.localPosition;
                v.x = Screen.width / 2 * sc - back.dimensions.x / 2;
                infoPanel.localPosition = v;
            }
        }


        infoPanel.active = true;
    }


    public virtual void LocOut(GameObject go)
    {
        infoPanel.active = false;
    }


    public virtual void Open()
    {
        infoPanel.active = false;
        // There are three paths. A pending survey fades into the survey and still redraws the map.
        // A pending outro fades into Outro and returns before the map is shown. Otherwise the
        // level is torn down and loading is cleared.
        if (GameModes.instance.Survey && SurveyOpen)
        {
            StartCoroutine(fade.instance.In(Survey.instance.Open));
            SurveyOpen = false;
        }
        else if (OutroOpen)
        {
            StartCoroutine(fade.instance.In(Outro));
            OutroOpen = false;
            return;
        }
        else
        {
            loading = false;
            Loader.instance.Unload();
            LevelController.instance.Close();
            iUI.instance.Disable();
            iUI.instance.UnPause2();
            if (Achievements.instance.FullUnllock())
                Debug.LogWarning("раньше тут перекидывало на Достижения.");
        }
        GameObject.Find("/Intro").transform.FindChild("btn").active = false;
        transform.GetChild(0).active = true;
        bgMusic.inst.play("map_ambient", true);

        // Islands 1 to 5 each pick an ambient track that plays over map_ambient; any other value
        // keeps the previous ambientMap.
        if (currentIsland == 1)
            ambientMap = "forest";
        else if (currentIsland == 2)
            ambientMap = "swamp";
        else if (currentIsland == 3)
            ambientMap = "rocks";
        else if (currentIsland == 4)
            ambientMap = "desert";
        else if (currentIsland == 5)
            ambientMap = "deadland";

        if (ambientMap != string.Empty)
            bgMusic.inst.play(ambientMap, true);

        for (int n = 0; n < LocationCount; n++)
        {
            Transform lvl = transform.FindChild("Screen/back/Buttons/" + Locations[n].name);
            lvl.FindChild("lock").active = Locations[n].locked;
            Transform stars = lvl.FindChild("stars");
            // Stars show only on unlocked levels, and only when LevelController's Mode is above 1.
            stars.active = Locations[n].locked ? false : LevelController.instance.Mode > 1;
            if (stars.active)
            {
                // Lights the first Locations[n].stars star children in order, so with 2 stars the
                // first two are lit and the rest are dark.
                int x = 1;
                foreach (Transform star in stars)
                    star.GetChild(0).active = x++ <= Locations[n].stars;
            }
        }
        // Settings and records are saved after the map state has been refreshed.
        UserSettings.instance.Save();
        windowTableOfRecords.instance.SaveScore();
    }

    public virtual void UpdateInfo(string level, int stars, int score)
    {
        for (int n = 0; n < LocationCount; n++)
            if (Locations[n].name == level)
            {
                Locations[n].locked = false;
                // Stars and score keep the best value seen, so a lower result never overwrites
                // them.
                if (Locations[n].stars < stars) Locations[n].stars = stars;
                if (Locations[n].score < score) Locations[n].score = score;
                // Progress needs at least one star, or any finish when Mode is 1.
                if (Locations[n].stars > 0 || LevelController.instance.Mode==1)
                {
                    SurveyOpen = false;
                    OutroOpen = false;
                    // Slot 9 is the tenth filled slot; finishing it queues the outro for the next
                    // Open.
                    if (n == 9)
                    {
                        print("Win!!!");
                        OutroOpen = true;
                    }
                    else
                    {
                        // Only a newly unlocked next level becomes the selection, so replaying an
                        // earlier level leaves the selection unchanged.
                        if (Locations[n + 1].locked)
                        {
                            Locations[n + 1].locked = false;
                            selectedLevel = Locations[n + 1].name;
                        }
                    }
                    StartCoroutine(UpdateSelect());
                    break;
                }
            }
        // These achievement checks run even when no slot matched the level.
        Achievements.instance.CheckCEExcellence();
        Achievements.instance.CheckCELevels();
    }

    public virtual void Close()
    {
        // Stops both ambience tracks that Open started and hides the map's first child.
        bgMusic.inst.stop("map_ambient");
        if (ambientMap != string.Empty)
            bgMusic.inst.stop(ambientMap);
        transform.GetChild(0).active = false;
    }
    public virtual void MenuOpen()
    {
        // The menu replaces the map only after the fade-in completes.
        StartCoroutine(fade.instance.In(_MenuOpen));
    }
    public virtual void _MenuOpen()
    {
        Close();
        MenuController.instance.Open();
    }

    public virtual void Outro()
    {
        // When the outro cinematic is not playable, nothing is torn down or opened.
        if (Cinematic.instance.isPlayable("OutroCE"))
        {
            Loader.instance.Unload();
            LevelController.instance.Close();
            iUI.instance.Disable();
            Cinematic.instance.Open();
        }
    }
    public virtual IEnumerator _Outro()
    {
        print("outro");
        yield break;
    }
    public virtual void SkipOutro()
    {
        MenuController.instance.outro.Stop();
    }

    public virtual void TestUnlock()
    {
        print("test map unlock");
        print(LocationCount);
        // Unlocks every filled slot and gives each one three stars.
        for (int n = 0; n < LocationCount; n++)
        {
            Locations[n].locked = false;
            Locations[n].stars = 3;
        }
        Locations[39].stars = 0;
        Locations[12].stars = 1;
    }
}
