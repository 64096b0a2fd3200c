/*
 * Keeps achievement progress for each player and runs the achievements screen. Scores maps each
 * player name to an AchievementScores record. Gameplay code calls the Check* and IncResources
 * methods, which bump counters or test game state against fixed thresholds; on a new flag or tier
 * they store it and start UIAnim.instance.AchievementUnlock. Names passed to AddUnlock wait in
 * stack until OpenFromMap or BoxOut calls ResetFigures, which animates the waiting figures, runs
 * the door sequence for Originator and then empties the queue. BoxIn and BoxOut show the info
 * panel and drive the StartHL/StopHL pulse, and the two share the HL field as their stop signal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Achievements : MonoBehaviour {
  	/// <summary>
  	/// Set in Awake, so the component that wakes last is the one reachable through this static
  	/// field.
  	/// </summary>
  	[NonSerialized]
    public static Achievements instance;
    /// <summary>
    /// When true, OpenFromMap returns at once and the screen stays closed.
    /// </summary>
    public bool AchievementsBlock;
    /// <summary>
    /// One record per player name. Every Check* method indexes it with the active player's name, so
    /// that entry must exist first or the indexer throws KeyNotFoundException. IsAchievementOpen,
    /// GetAchievementLevel and Reset create the entry.
    /// </summary>
    [DoNotSerialize]
    public Dictionary<string, AchievementScores> Scores;
    /// <summary>
    /// Queue of achievement names waiting for their first on-screen animation. ResetFigures reads
    /// it, then clears it. FullUnllock reports whether it holds anything.
    /// </summary>
    private UnityScript.Lang.Array stack;
    private Transform back;
    private Transform info;
    /// <summary>
    /// Highlight sprite of the box under the pointer. StartHL loops only while this still refers to
    /// its own sprite, so reassigning it in BoxIn or nulling it in StopHL ends that loop.
    /// </summary>
    private tk2dSprite HL;
    private Transform btnMenu;
    /// <summary>
    /// Prefab with a ParticleEmitter. ResetFigures makes one copy for each queued figure and
    /// destroys it after one second.
    /// </summary>
    public GameObject fw;
    /// <summary>
    /// Seconds counted by UpdateTimer toward the Manager flag. The value -1 means counting has
    /// stopped. It starts at 0, so counting runs from the first UpdateTimer call.
    /// </summary>
    public float achieveTmr;
    public Achievements() {
		Scores = new Dictionary<string, AchievementScores>();
		stack = new UnityScript.Lang.Array();
		achieveTmr = 0f;
	}
    /// <summary>
    /// Sets the resting alpha of every figure under back/a and plays the unlock effects for queued
    /// names. It then syncs the Originator door objects and empties the queue, so each queued name
    /// animates once.
    /// </summary>
    public virtual void ResetFigures() {
        Transform figures = back.FindChild("a");
        bool flag  = false;
        Transform t;
        ParticleEmitter component;
        IEnumerator enumerator = figures.GetEnumerator();
        while (enumerator.MoveNext()) {
            object current = enumerator.Current;
            if (!(current is Transform)) {
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(Transform));
            }
            t = (Transform)current;
            // Children with no children of their own are skipped. The code treats the rest as
            // figures that carry HL and box children.
            if (t.childCount == 0) {
                continue;
            }
            flag = axiTools.Contains(stack, (t).name);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, t);
            // A queued figure gets 0.5. FirstAnim then drives it from near 0 up to 1. A name that
            // GetAchievementLevel knows as tiered gets 1, even at level 0. Every other name gets
            // 0.3.
            float single = (!flag ? (GetAchievementLevel((t).name) != -1 ? 1f : 0.3f) : 0.5f);
            Color color = ((tk2dSprite)t.GetComponent(typeof(tk2dSprite))).color;
            float single1 = single;
            color.a = single1;
            Color color1 = color;
            ((tk2dSprite)t.GetComponent(typeof(tk2dSprite))).color = color1;
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, t);
            if (!flag) {
                continue;
            }
            // FirstAnim gets the name as a string, so clearing the queue at the end of this method
            // does not affect the running animation.
            StartCoroutine_Auto(FirstAnim((t).name));
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, t);
            // Particle burst: copy fw, place it at the centre of the figure's box collider bounds,
            // start emitting, and destroy the copy one second later.
            component = (ParticleEmitter)((GameObject)UnityEngine.Object.Instantiate(fw)).GetComponent(typeof(ParticleEmitter));
            component.transform.position = back.FindChild(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("a/", (t).name), "/box")).collider.bounds.center;
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, t);
            component.emit = true;
            UnityEngine.Object.Destroy(component.gameObject, 1f);
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        // When Originator is queued, UnlockDoor animates the change and sets the final active
        // states itself. Otherwise the open and locked objects are switched directly to match the
        // stored flag.
        if (axiTools.Contains(stack, "Originator")) {
            StartCoroutine_Auto(UnlockDoor());
        } else {
            figures.FindChild("Originator").active = item.Originator != 0;
            figures.FindChild("Originator_Locked").active = item.Originator == 0;
        }
        ClearUnlock();
    }

    /// <summary>
    /// Three phases, each about one second long because tmr grows by Time.deltaTime toward 1: the
    /// hole fades in, the door cross-fades, then the hole fades out. The sequence ends by starting
    /// HighLightAll.
    /// </summary>
    public virtual IEnumerator UnlockDoor() {
        tk2dSlicedSprite hole = (tk2dSlicedSprite)back.FindChild("hole").GetComponent(typeof(tk2dSlicedSprite));
        tk2dSprite open = (tk2dSprite)back.FindChild("a/Originator").GetComponent(typeof(tk2dSprite));
        tk2dSprite close = (tk2dSprite)back.FindChild("a/Originator_Locked").GetComponent(typeof(tk2dSprite));
        // Both door sprites and the hole must be active during the fades. Otherwise the alpha
        // changes would not be visible.
        open.active = true;
        close.active = true;
        hole.active = true;
        float tmr = 0f;
        while (tmr < 1f) {
            tmr += Time.deltaTime * 1f;
            Color holeColor = hole.color;
            // The hole only reaches an alpha of 0.9. For example, at tmr 0.5 its alpha is 0.45.
            holeColor.a = Mathf.Lerp(0f, 0.9f, tmr);
            hole.color = holeColor;
            yield return null;
        }
        tmr = 0f;
        // The door cross-fade runs the two sprites in opposite directions, so at tmr 0.5 each is
        // at alpha 0.5.
        bgMusic.inst.play("opendoor");
        while (tmr < 1f) {
            tmr += Time.deltaTime;
            Color openColor = open.color;
            openColor.a = Mathf.Lerp(0f, 1f, tmr);
            open.color = openColor;
            Color closeColor = close.color;
            closeColor.a = Mathf.Lerp(1f, 0f, tmr);
            close.color = closeColor;
            yield return null;
        }
        tmr = 0f;
        while (tmr < 1f) {
            tmr += Time.deltaTime * 1f;
            Color holeColor = hole.color;
            holeColor.a = Mathf.Lerp(0.9f, 0f, tmr);
            hole.color = holeColor;
            yield return null;
        }
        // Final state: the open door stays visible and the locked door and hole are hidden.
        open.active = true;
        close.active = false;
        hole.active = false;
        StartCoroutine_Auto(HighLightAll());
	}

    /// <summary>
    /// Pulses every figure and its HL child together after the door opens, then leaves them dimmed.
    /// </summary>
    public virtual IEnumerator HighLightAll() {
        bgMusic.inst.play("achivment");
        List<tk2dSprite> achives = new List<tk2dSprite>();
        List<tk2dSprite> achivesHL = new List<tk2dSprite>();
        // Uses the same childless-child filter as ResetFigures, so it gathers the same set of
        // figures.
        foreach (Transform t in back.FindChild("a")) {
            if (t.childCount == 0) {
                continue;
            }
            achives.Add((tk2dSprite)t.GetComponent(typeof(tk2dSprite)));
            achivesHL.Add((tk2dSprite)t.FindChild("HL").GetComponent(typeof(tk2dSprite)));
        }
        float tmr = 0f;
        while (tmr < 1f) {
            // tmr grows at 0.25 per second, so the loop lasts about 4 seconds. |sin(2π·tmr)|
            // repeats every 0.5 of tmr, which gives two pulses of 2 seconds each. At tmr 0.25 the
            // figure alpha peaks at 1.0 and the HL alpha at 0.5.
            tmr += Time.deltaTime * 0.25f;
            foreach (tk2dSprite spr in achives) {
                Color color = spr.color;
                color.a = 0.2f + Mathf.Abs(Mathf.Sin(tmr * 2f * Mathf.PI)) * 0.8f;
                spr.color = color;
            }
            foreach (tk2dSprite spr in achivesHL) {
                Color color = spr.color;
                color.a = Mathf.Abs(Mathf.Sin(tmr * 2f * Mathf.PI)) * 0.5f;
                spr.color = color;
            }
            yield return null;
        }
        // After the pulse, every figure is left at 0.2 and every highlight at 0.
        foreach (tk2dSprite spr in achives) {
            Color color = spr.color;
            color.a = 0.2f;
            spr.color = color;
        }
        foreach (tk2dSprite spr in achivesHL) {
            Color color = spr.color;
            color.a = 0f;
            spr.color = color;
        }
    }

    /// <summary>
    /// Creates an empty record for the active player if none exists. Then it reports whether the
    /// stored value for the named achievement is above zero. Names it does not list return false.
    /// </summary>
    public virtual bool IsAchievementOpen(string s) {
        if (!Scores.ContainsKey(Players.instance.ActiveUser.name)) {
            Scores.Add(Players.instance.ActiveUser.name, new AchievementScores());
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        bool winner;
        if (s == "Winner") {
            winner = item.Winner > 0;
        } else if (s == "Excellence") {
            winner = item.Excellence > 0;
        } else if (s == "Level1") {
            winner = item.Level1 > 0;
        } else if (s == "Level2") {
            winner = item.Level2 > 0;
        } else if (s == "Level3") {
            winner = item.Level3 > 0;
        } else if (s == "Level4") {
            winner = item.Level4 > 0;
        } else if (s == "Level5") {
            winner = item.Level5 > 0;
        } else if (s == "Collector") {
            winner = item.Collector > 0;
        } else if (s == "Richman") {
            winner = item.Richman > 0;
        } else if (s == "Waterboy") {
            winner = item.Waterboy > 0;
        } else if (s == "Woodcutter") {
            winner = item.Woodcutter > 0;
        } else if (s == "Wizard") {
            winner = item.Wizard > 0;
        } else if (s == "Repairman") {
            winner = item.Repairman > 0;
        } else if (s == "Originator") {
            winner = item.Originator > 0;
        } else if (s == "Modernizer") {
            winner = item.Modernizer > 0;
        } else if (s == "Traveler") {
            winner = item.Traveler > 0;
        } else if (s == "Hero") {
            winner = item.Hero > 0;
        } else if (s == "Pirate") {
            winner = item.Pirate > 0;
        } else if (s == "Fanat") {
            winner = item.Fanat > 0;
        } else if (s == "Manager") {
            winner = item.Manager > 0;
        } else if (s == "TreeFriends") {
            winner = item.TreeFriends > 0;
        } else if (s == "AllParts") {
            winner = item.AllParts > 0;
        } else if (s == "Negotiator") {
            winner = item.Negotiator > 0;
        } else if (s == "City") {
            winner = item.City > 0;
        } else if (s == "Savior") {
            winner = item.Savior > 0;
        } else if (s == "Family") {
            winner = item.Family > 0;
        } else if (s == "Monster") {
            winner = item.Monster > 0;
        } else if (s == "Unity") {
            winner = item.Unity > 0;
        } else if (s == "Balance") {
            winner = item.Balance > 0;
        } else if (s == "Calm") {
            winner = item.Calm > 0;
        } else if (s == "Gold") {
            winner = item.Gold > 0;
        } else if (s == "Roger") {
            winner = item.Roger > 0;
        } else if (s == "Escape") {
            winner = item.Escape > 0;
        } else if (s == "Treasure") {
            winner = item.Treasure > 0;
        } else if (s == "Village") {
            winner = item.Village > 0;
        } else if (s == "Lord") {
            winner = item.Lord > 0;
        } else if (s == "Secret") {
            winner = item.Secret > 0;
        } else {
            winner = (s == "Eye" ? item.Eye > 0 : false);
        }
        return winner;
    }

    /// <summary>
    /// Returns the stored tier, 0 to 3, for the nine tiered achievements and -1 for every other
    /// name. ResetFigures, BoxIn and StopHL use -1 to tell one-shot figures from tiered ones. A
    /// missing record is created and zeroed through Reset.
    /// </summary>
    public virtual int GetAchievementLevel(string s) {
        if (!Scores.ContainsKey(Players.instance.ActiveUser.name)) {
            Reset();
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int fanat;
        if (s == "Collector") {
            fanat = item.Collector;
        } else if (s == "Richman") {
            fanat = item.Richman;
        } else if (s == "Waterboy") {
            fanat = item.Waterboy;
        } else if (s == "Woodcutter") {
            fanat = item.Woodcutter;
        } else if (s == "Wizard") {
            fanat = item.Wizard;
        } else if (s == "Repairman") {
            fanat = item.Repairman;
        } else if (s == "Fanat") {
            fanat = item.Fanat;
        } else if (s == "Modernizer") {
            fanat = item.Modernizer;
        } else if (s == "Hero") {
            fanat = item.Hero;
        } else {
            fanat = -1;
        }
        return fanat;
    }

    /// <summary>
    /// Awards Winner once, when no location on MapController is locked. CheckTraveler runs on every
    /// call, whatever the result here.
    /// </summary>
    public virtual void CheckWinner() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        MapController mapController = MapController.instance;
        int _num = 1;
        for (int i = 0; i < mapController.LocationCount; i++) {
            if (mapController.Locations[i].locked) {
                _num = 0;
                break;
            }
        }
        // The empty branch leaves things unchanged when some location is locked or Winner is
        // already 1. Only the else branch awards.
        if ((_num != 1 ? true : item.Winner == 1)) {
        } else {
            item.Winner = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Winner", 1));
        }
        CheckTraveler();
    }

    /// <summary>
    /// Awards Excellence once, when every MapController location has exactly 3 stars.
    /// </summary>
    public virtual void CheckExcellence() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        MapController mapController = MapController.instance;
        int _num = 1;
        for (int i = 0; i < mapController.LocationCount; i++) {
            if (mapController.Locations[i].stars != 3) {
                _num = 0;
                break;
            }
        }
        if ((_num != 1 ? true : item.Excellence == 1)) {
        } else {
            item.Excellence = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Excellence", 1));
        }
    }

    /// <summary>
    /// Awards Pirate once, when every CEMapController location has exactly 3 stars. CheckCELevels
    /// sets the same flag.
    /// </summary>
    public virtual void CheckCEExcellence() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        CEMapController cEMapController = CEMapController.instance;
        int _num = 1;
        for (int i = 0; i < cEMapController.LocationCount; i++) {
            if (cEMapController.Locations[i].stars != 3) {
                _num = 0;
                break;
            }
        }
        if ((_num != 1 ? true : item.Pirate == 1)) {
        } else {
            item.Pirate = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Pirate", 1));
        }
    }

    /// <summary>
    /// Tiers by the total in resources[1]: 300–699 gives tier 1, 700–1499 gives tier 2, 1500 and up
    /// gives tier 3. Below 300 nothing happens. For example, a total of 1000 gives tier 2, and
    /// jumping from 0 to 1600 in one call awards tier 3 directly.
    /// </summary>
    public virtual void CheckCollector() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int[] numArray = new int[] { 300, 700, 1500 };
        if (item.resources[1] >= numArray[0] && item.resources[1] < numArray[1]) {
            if (item.Collector != 1) {
                item.Collector = 1;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Collector", 1));
            }
        } else if (item.resources[1] < numArray[1] || item.resources[1] >= numArray[2]) {
            if ((item.resources[1] < numArray[2] ? true : item.Collector == 3)) {
            } else {
                item.Collector = 3;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Collector", 3));
            }
        } else if (item.Collector != 2) {
            item.Collector = 2;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Collector", 2));
        }
    }

    /// <summary>
    /// Same banding as CheckCollector, applied to resources[2] with bounds 500, 1000 and 2000.
    /// </summary>
    public virtual void CheckRichman() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int[] numArray = new int[] { 500, 1000, 2000 };
        if (item.resources[2] >= numArray[0] && item.resources[2] < numArray[1]) {
            if (item.Richman != 1) {
                item.Richman = 1;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Richman", 1));
            }
        } else if (item.resources[2] < numArray[1] || item.resources[2] >= numArray[2]) {
            if ((item.resources[2] < numArray[2] ? true : item.Richman == 3)) {
            } else {
                item.Richman = 3;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Richman", 3));
            }
        } else if (item.Richman != 2) {
            item.Richman = 2;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Richman", 2));
        }
    }

    /// <summary>
    /// Same banding, applied to resources[3] with bounds 400, 800 and 1600.
    /// </summary>
    public virtual void CheckWaterboy() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int[] numArray = new int[] { 400, 800, 1600 };
        if (item.resources[3] >= numArray[0] && item.resources[3] < numArray[1]) {
            if (item.Waterboy != 1) {
                item.Waterboy = 1;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Waterboy", 1));
            }
        } else if (item.resources[3] < numArray[1] || item.resources[3] >= numArray[2]) {
            if ((item.resources[3] < numArray[2] ? true : item.Waterboy == 3)) {
            } else {
                item.Waterboy = 3;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Waterboy", 3));
            }
        } else if (item.Waterboy != 2) {
            item.Waterboy = 2;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Waterboy", 2));
        }
    }

    /// <summary>
    /// Same banding, applied to resources[0] with bounds 200, 1000 and 2000.
    /// </summary>
    public virtual void CheckWoodcutter() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int[] numArray = new int[] { 200, 1000, 2000 };
        if (item.resources[0] >= numArray[0] && item.resources[0] < numArray[1]) {
            if (item.Woodcutter != 1) {
                item.Woodcutter = 1;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Woodcutter", 1));
            }
        } else if (item.resources[0] < numArray[1] || item.resources[0] >= numArray[2]) {
            if ((item.resources[0] < numArray[2] ? true : item.Woodcutter == 3)) {
            } else {
                item.Woodcutter = 3;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Woodcutter", 3));
            }
        } else if (item.Woodcutter != 2) {
            item.Woodcutter = 2;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Woodcutter", 2));
        }
    }

    /// <summary>
    /// Each call counts one event, then bands the count. The 50th call gives tier 1, the 150th tier
    /// 2 and the 200th tier 3. Later calls change nothing.
    /// </summary>
    public virtual void CheckWizard() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int[] numArray = new int[] { 50, 150, 200 };
        // The count rises by one before the test, so it passes through every band without skipping
        // one.
        item.wizard = item.wizard + 1;
        if (item.wizard >= numArray[0] && item.wizard < numArray[1]) {
            if (item.Wizard != 1) {
                item.Wizard = 1;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Wizard", 1));
            }
        } else if (item.wizard < numArray[1] || item.wizard >= numArray[2]) {
            if ((item.wizard < numArray[2] ? true : item.Wizard == 3)) {
            } else {
                item.Wizard = 3;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Wizard", 3));
            }
        } else if (item.Wizard != 2) {
            item.Wizard = 2;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Wizard", 2));
        }
    }

    /// <summary>
    /// Counts one event per call and bands at 100, 200 and 300, like CheckWizard.
    /// </summary>
    public virtual void CheckRepairman() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int[] numArray = new int[] { 100, 200, 300 };
        item.repairman = item.repairman + 1;
        if (item.repairman >= numArray[0] && item.repairman < numArray[1]) {
            if (item.Repairman != 1) {
                item.Repairman = 1;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Repairman", 1));
            }
        } else if (item.repairman < numArray[1] || item.repairman >= numArray[2]) {
            if ((item.repairman < numArray[2] ? true : item.Repairman == 3)) {
            } else {
                item.Repairman = 3;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Repairman", 3));
            }
        } else if (item.Repairman != 2) {
            item.Repairman = 2;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Repairman", 2));
        }
    }

    /// <summary>
    /// One-shot flag. ResetFigures reads it to decide between the open and locked door objects.
    /// </summary>
    public virtual void CheckOriginator() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Originator == 1) {
        } else {
            item.Originator = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Originator", 1));
        }
    }

    /// <summary>
    /// Counts one event per call and bands at 150, 200 and 250.
    /// </summary>
    public virtual void CheckModernizer() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int[] numArray = new int[] { 150, 200, 250 };
        item.modernizer = item.modernizer + 1;
        if (item.modernizer >= numArray[0] && item.modernizer < numArray[1]) {
            if (item.Modernizer != 1) {
                item.Modernizer = 1;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Modernizer", 1));
            }
        } else if (item.modernizer < numArray[1] || item.modernizer >= numArray[2]) {
            if ((item.modernizer < numArray[2] ? true : item.Modernizer == 3)) {
            } else {
                item.Modernizer = 3;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Modernizer", 3));
            }
        } else if (item.Modernizer != 2) {
            item.Modernizer = 2;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Modernizer", 2));
        }
    }

    /// <summary>
    /// Splits MapController locations into groups of eight and awards Level1 to Level5 for each
    /// group whose locations all have 3 stars.
    /// </summary>
    public virtual void CheckLevels() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        MapController mapController = MapController.instance;
        int[] _numArray = new int[] { 1, 1, 1, 1, 1 };
        for (int i = 0; i < mapController.LocationCount; i++) {
            if (mapController.Locations[i].stars != 3) {
                // Index i/8 selects the group. For example, location 13 with 2 stars clears slot 1
                // (13/8 = 1), which blocks only Level2. The array has five slots, covering indexes
                // 0–39.
                _numArray[i / 8] = 0;
            }
        }
        // Each group is judged separately, so one call can award several levels.
        if ((_numArray[0] != 1 ? false : item.Level1 != 1)) {
            item.Level1 = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Level1", 1));
            print("#Level1");
        }
        if ((_numArray[1] != 1 ? false : item.Level2 != 1)) {
            item.Level2 = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Level2", 1));
            print("#Level2");
        }
        if ((_numArray[2] != 1 ? false : item.Level3 != 1)) {
            item.Level3 = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Level3", 1));
            print("#Level3");
        }
        if ((_numArray[3] != 1 ? false : item.Level4 != 1)) {
            item.Level4 = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Level4", 1));
            print("#Level4");
        }
        if ((_numArray[4] != 1 ? false : item.Level5 != 1)) {
            item.Level5 = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Level5", 1));
            print("#Level5");
        }
    }

    /// <summary>
    /// Awards Pirate on the CE map when every location has 3 stars. The loop has no break, so it
    /// scans every location, but the outcome matches CheckCEExcellence.
    /// </summary>
    public virtual void CheckCELevels() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        CEMapController cEMapController = CEMapController.instance;
        int _num = 1;
        for (int i = 0; i < cEMapController.LocationCount; i++) {
            if (cEMapController.Locations[i].stars != 3) {
                _num = 0;
            }
        }
        if (_num == 1 && item.Pirate != 1) {
            item.Pirate = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Pirate", 1));
            print("#Pirate");
        }
    }

    /// <summary>
    /// Awards Traveler once, when the first LocationCount/2 + 1 locations are all unlocked. For
    /// example, 40 locations means indexes 0–20 (21 locations), and 41 gives the same range because
    /// integer division truncates.
    /// </summary>
    public virtual void CheckTraveler() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        MapController mapController = MapController.instance;
        int _num = 1;
        for (int i = 0; i < mapController.LocationCount / 2 + 1; i++) {
            if (mapController.Locations[i].locked) {
                _num = 0;
                break;
            }
        }
        if (_num == 1 && item.Traveler != 1) {
            item.Traveler = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Traveler", 1));
            print("#Traveler");
        }
    }

    /// <summary>
    /// Counts one event per call and bands at 20, 40 and 60, printing a marker for each tier.
    /// </summary>
    public virtual void CheckHero() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int[] numArray = new int[] { 20, 40, 60 };
        item.hero = item.hero + 1;
        if (item.hero >= numArray[0] && item.hero < numArray[1]) {
            if (item.Hero != 1) {
                item.Hero = 1;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Hero", 1));
                print("Hero #1");
            }
        } else if (item.hero < numArray[1] || item.hero >= numArray[2]) {
            if ((item.hero < numArray[2] ? true : item.Hero == 3)) {
            } else {
                item.Hero = 3;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Hero", 3));
                print("Hero #3");
            }
        } else if (item.Hero != 2) {
            item.Hero = 2;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Hero", 2));
            print("Hero #2");
        }
    }

    /// <summary>
    /// Tracks a run of consecutively numbered levels in item.fanat and tiers the run's length.
    /// </summary>
    public virtual void CheckFanat() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        int intValue1;
        try {
            // The level number is the last two characters of LevelName. A name exactly 8
            // characters long adds 100. If Substring or the parse throws, the number is 0.
            intValue1 = UnityScript.Lang.UnityBuiltins.parseInt(LevelController.instance.LevelName.Substring(LevelController.instance.LevelName.Length - 2, 2));
            if (LevelController.instance.LevelName.Length == 8) {
                intValue1 += 100;
            }
        } catch (Exception) {
            intValue1 = 0;
        }
        // A number of 0 wipes the run and skips tier checks.
        if (intValue1 == 0) {
            item.fanat = new int[] {  };
            return;
        }
        // The first entry starts a run, and tiers are not checked on that call.
        if (((Array)item.fanat).Length == 0) {
            item.fanat = new int[] { intValue1 };
        } else {
            // A number exactly one above the last entry extends the run. Anything else restarts
            // it. For example, [3,4] plus 5 gives [3,4,5], then 7 gives [7], and repeating 5 after
            // 5 gives [5].
            if (intValue1 - item.fanat[((Array)item.fanat).Length - 1] == 1) {
                item.fanat = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), item.fanat, new int[] { intValue1 });
            } else {
                item.fanat = new int[] { intValue1 };
            }
            // Tiers build on each other. Tier 1 needs Fanat 0 and a run of 5–14. Tier 2 needs
            // Fanat 1 and a run of 15–19. Tier 3 needs Fanat 2 and a run of 20 or more.
            int[] numArray = new int[] { 5, 15, 20 };
            if (((Array)item.fanat).Length >= numArray[0] && ((Array)item.fanat).Length < numArray[1]) {
                if (item.Fanat == 0) {
                    item.Fanat = 1;
                    StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Fanat", 1));
                    print("Fanat #1");
                }
            } else if (((Array)item.fanat).Length < numArray[1] || ((Array)item.fanat).Length >= numArray[2]) {
                // The empty branch skips runs under 20 and any stored tier other than 2.
                if ((((Array)item.fanat).Length < numArray[2] ? true : item.Fanat != 2)) {
                } else {
                    item.Fanat = 3;
                    StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Fanat", 3));
                    print("Fanat #3");
                }
            } else if (item.Fanat == 1) {
                item.Fanat = 2;
                StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Fanat", 2));
                print("Fanat #2");
            }
        }
    }

    /// <summary>
    /// Counts one event per call. The 5th and later calls award TreeFriends, once.
    /// </summary>
    public virtual void CheckTreeFriends() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        item.treefriends = item.treefriends + 1;
        if (item.treefriends < 5 || item.TreeFriends != 0) {
        } else {
            item.TreeFriends = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("TreeFriends", 1));
            print("#TreeFriends");
        }
    }

    /// <summary>
    /// Sets no condition of its own: the caller decides when it applies. This only moves the flag
    /// from 0 to 1 and shows the unlock. CheckNegotiator through CheckLord, CheckSavior and
    /// CheckUnity follow the same pattern.
    /// </summary>
    public virtual void CheckAllParts() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.AllParts == 0) {
            item.AllParts = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("AllParts", 1));
            print("#AllParts");
        }
    }

    public virtual void CheckNegotiator() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Negotiator == 0) {
            item.Negotiator = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Negotiator", 1));
            print("#Negotiator");
        }
    }

    public virtual void CheckBalance() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Balance == 0) {
            item.Balance = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Balance", 1));
            print("#Balance");
        }
    }

    public virtual void CheckCalm() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Calm == 0) {
            item.Calm = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Calm", 1));
            print("#Calm");
        }
    }

    public virtual void CheckFamily() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Family == 0) {
            item.Family = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Family", 1));
            print("#Family");
        }
    }

    public virtual void CheckMonster() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Monster == 0) {
            item.Monster = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Monster", 1));
            print("#Monster");
        }
    }

    public virtual void CheckRoger() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Roger == 0) {
            item.Roger = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Roger", 1));
            print("#Roger");
        }
    }

    public virtual void CheckEscape() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Escape == 0) {
            item.Escape = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Escape", 1));
            print("#Escape");
        }
    }

    public virtual void CheckTreasure() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Treasure == 0) {
            item.Treasure = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Treasure", 1));
            print("#Treasure");
        }
    }

    public virtual void CheckLord() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Lord == 0) {
            item.Lord = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Lord", 1));
            print("#Lord");
        }
    }

    /// <summary>
    /// Awards Secret only when every entry of CEController.instance.CollectObjects is true. An
    /// empty array passes, and the first false entry returns before Scores is touched.
    /// </summary>
    public virtual void CheckSecret() {
        int i;
        for (i = 0; i < ((Array)CEController.instance.CollectObjects).Length; i++) {
            if (!CEController.instance.CollectObjects[i]) {
                return;
            }
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Secret == 0) {
            item.Secret = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Secret", 1));
            print("#Secret");
        }
    }

    /// <summary>
    /// Same all-true test as CheckSecret, applied to CEController.instance.MorphObjects, for Eye.
    /// </summary>
    public virtual void CheckEye() {
        int i;
        for (i = 0; i < ((Array)CEController.instance.MorphObjects).Length; i++) {
            if (!CEController.instance.MorphObjects[i]) {
                return;
            }
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Eye == 0) {
            item.Eye = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Eye", 1));
            print("#Eye");
        }
    }

    /// <summary>
    /// Any building of type NeutralL05cePiratHouse at Level 0 blocks Village. Other types cast to
    /// null and are ignored, so a level with no such building awards it.
    /// </summary>
    public virtual void CheckVillage() {
        int i;
        Building[] buildings = BuildingsController.instance.Buildings;
        for (i = 0; i < ((Array)buildings).Length; i++) {
            if ((buildings[i] as NeutralL05cePiratHouse) && buildings[i].Level == 0) {
                return;
            }
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Village == 0) {
            item.Village = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Village", 1));
            print("#Village");
        }
    }

    /// <summary>
    /// Awards City when every entry of Capital.instance.builded is true. An empty array passes.
    /// </summary>
    public virtual void CheckCity() {
        int i;
        for (i = 0; i < ((Array)Capital.instance.builded).Length; i++) {
            if (!Capital.instance.builded[i]) {
                return;
            }
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.City == 0) {
            item.City = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("City", 1));
            print("#City");
        }
    }

    public virtual void CheckSavior() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Savior == 0) {
            item.Savior = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Savior", 1));
            print("#Savior");
        }
    }

    public virtual void CheckUnity() {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Unity == 0) {
            item.Unity = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Unity", 1));
            print("#Unity");
        }
    }

    /// <summary>
    /// Same all-true test, applied to CEController.instance.Leafs, for Gold.
    /// </summary>
    public virtual void CheckGold() {
        int i;
        for (i = 0; i < ((Array)CEController.instance.Leafs).Length; i++) {
            if (!CEController.instance.Leafs[i]) {
                return;
            }
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Gold == 0) {
            item.Gold = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Gold", 1));
            print("#Gold");
        }
    }

    /// <summary>
    /// inc needs at least four entries, added slot by slot. Slot 0 feeds Woodcutter, 1 Collector, 2
    /// Richman and 3 Waterboy. All four resource checks run on every call, whichever slot changed.
    /// </summary>
    public virtual void IncResources(int[] inc) {
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        // A missing record array, or one that compares equal to an empty array, is replaced by
        // four zeros so the indexing below has room.
        if (item.resources == null) {
            item.resources = new int[] { 0, 0, 0, 0 };
        }
        if (Boo.Lang.Runtime.RuntimeServices.op_Equality(item.resources, new int[0])) {
            item.resources = new int[] { 0, 0, 0, 0 };
        }
        item.resources[0] = item.resources[0] + inc[0];
        item.resources[1] = item.resources[1] + inc[1];
        item.resources[2] = item.resources[2] + inc[2];
        item.resources[3] = item.resources[3] + inc[3];
        CheckCollector();
        CheckRichman();
        CheckWaterboy();
        CheckWoodcutter();
    }

    /// <summary>
    /// While Manager has not been earned, a click restarts the Manager countdown at 0. With no
    /// active user or no record, it returns without touching the timer.
    /// </summary>
    public virtual void AchievementClick() {
        if (Players.instance.ActiveUser == null) {
            return;
        }
        if (!Scores.ContainsKey(Players.instance.ActiveUser.name)) {
            return;
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        if (item.Manager == 0) {
            achieveTmr = 0f;
        }
    }

    /// <summary>
    /// Each call adds the frame's delta time. Once more than 15 seconds pass without
    /// AchievementClick restarting it, Manager is awarded. The next call past 15 seconds sees the
    /// flag and sets -1, which stops all later calls early.
    /// </summary>
    public virtual void UpdateTimer() {
        if (achieveTmr == -1f) {
            return;
        }
        achieveTmr = achieveTmr + Time.deltaTime;
        if (achieveTmr > 15f) {
            AchievementScores item = Scores[Players.instance.ActiveUser.name];
            if (item.Manager != 0) {
                achieveTmr = -1f;
                return;
            }
            item.Manager = 1;
            StartCoroutine_Auto(UIAnim.instance.AchievementUnlock("Manager", 1));
            print("#Manager");
        }
    }

    /// <summary>
    /// Stores the static instance and caches the back, info and menu button transforms, which must
    /// exist under this object with these paths.
    /// </summary>
    public virtual void Awake() {
        instance = this;
        back = transform.FindChild("back");
        info = transform.FindChild("back/info");
        btnMenu = transform.FindChild("back/btnMenu");
    }

    /// <summary>
    /// Starts loading player data as a coroutine, loads the records table, then opens the main
    /// menu.
    /// </summary>
    public virtual void Start() {
        StartCoroutine_Auto(Players.instance.LoadXml());
        windowTableOfRecords.instance.LoadXml();
        MenuController.instance.Open();
    }

    /// <summary>
    /// Ensures a record exists for the active player, then zeroes every counter and flag. resources
    /// gets four slots, as IncResources expects, and the Fanat run becomes empty.
    /// </summary>
    public virtual void Reset() {
        if (!Scores.ContainsKey(Players.instance.ActiveUser.name)) {
            Scores.Add(Players.instance.ActiveUser.name, new AchievementScores());
        }
        AchievementScores item = Scores[Players.instance.ActiveUser.name];
        item.resources = new int[] { 0, 0, 0, 0 };
        item.wizard = 0;
        item.repairman = 0;
        item.modernizer = 0;
        item.hero = 0;
        item.fanat = new int[] {  };
        item.treefriends = 0;
        item.Winner = 0;
        item.Excellence = 0;
        item.Level1 = 0;
        item.Level2 = 0;
        item.Level3 = 0;
        item.Level4 = 0;
        item.Level5 = 0;
        item.Collector = 0;
        item.Richman = 0;
        item.Waterboy = 0;
        item.Woodcutter = 0;
        item.Wizard = 0;
        item.Repairman = 0;
        item.Originator = 0;
        item.Modernizer = 0;
        item.Traveler = 0;
        item.Hero = 0;
        item.Pirate = 0;
        item.Fanat = 0;
        item.Manager = 0;
        item.TreeFriends = 0;
        item.AllParts = 0;
        item.Negotiator = 0;
        item.City = 0;
        item.Savior = 0;
        item.Family = 0;
        item.Monster = 0;
        item.Unity = 0;
        item.Balance = 0;
        item.Calm = 0;
        item.Gold = 0;
        item.Roger = 0;
        item.Escape = 0;
        item.Treasure = 0;
        item.Village = 0;
        item.Lord = 0;
        item.Secret = 0;
        item.Eye = 0;
    }

    /// <summary>
    /// ob is a figure's box. Its parent's name is the achievement key, used to look up the header
    /// text "Achievements.&lt;name&gt;", the description "&lt;key&gt;_desc" and the tier.
    /// </summary>
    public virtual void BoxIn(GameObject ob) {
        string name = (ob.transform.parent).name;
        tk2dTextMesh tk2dTextMesh = null;
        tk2dTextMesh = (tk2dTextMesh)info.FindChild("header").GetComponent(typeof(tk2dTextMesh));
        tk2dTextMesh.text = LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition("Achievements.", name));
        tk2dTextMesh.Commit();
        tk2dTextMesh = (tk2dTextMesh)info.FindChild("description").GetComponent(typeof(tk2dTextMesh));
        tk2dTextMesh.text = LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Achievements.", (ob.transform.parent).name), "_desc"));
        tk2dTextMesh.Commit();
        int achievementLevel = GetAchievementLevel(name);
        Transform transform = info.FindChild("back/Copper");
        Transform transform1 = info.FindChild("back/Silver");
        Transform transform2 = info.FindChild("back/Gold");
        // Tier 1 shows copper alone at x 0. Tier 2 shows copper at -35 and silver at 35. Tier 3
        // shows copper at -45, silver at 45 and gold at 0. Tier 0 or -1 shows no badge.
        transform.active = achievementLevel > 0;
        transform1.active = achievementLevel > 1;
        transform2.active = achievementLevel > 2;
        int num = (achievementLevel != 1 ? (achievementLevel != 2 ? -45 : -35) : 0);
        Vector3 vector3 = transform.localPosition;
        float single = (float)num;
        float single1 = single;
        vector3.x = single1;
        transform.localPosition = vector3;
        int num1 = (achievementLevel != 2 ? 45 : 35);
        Vector3 vector31 = transform1.localPosition;
        float single2 = (float)num1;
        float single3 = single2;
        vector31.x = single3;
        transform1.localPosition = vector31;
        int num2 = 0;
        Vector3 vector32 = transform2.localPosition;
        float single4 = (float)num2;
        float single5 = single4;
        vector32.x = single5;
        transform2.localPosition = vector32;
        // The panel is moved to the figure's infopos child, and its local z is then forced to -20.
        info.position = ob.transform.parent.FindChild("infopos").position;
        int num3 = -20;
        Vector3 vector33 = info.localPosition;
        float single6 = (float)num3;
        float single7 = single6;
        vector33.z = single7;
        info.localPosition = vector33;
        info.active = true;
        // Reassigning HL ends any StartHL loop still running for a previously hovered box.
        HL = (tk2dSprite)ob.transform.parent.FindChild("HL").GetComponent(typeof(tk2dSprite));
        StartCoroutine_Auto(StartHL(HL));
    }

    /// <summary>
    /// ResetFigures runs before StopHL, so StopHL starts from the figure's resting alpha.
    /// ResetFigures also plays any queued unlocks and empties the queue.
    /// </summary>
    public virtual void BoxOut(GameObject ob) {
        info.active = false;
        ResetFigures();
        StartCoroutine_Auto(StopHL(HL));
    }

    /// <summary>
    /// Pulses the highlight and raises its figure to full alpha while HL still points at spr.
    /// Starting tmr at 1.5 gives sin(1.5π) = -1, so the highlight starts at alpha 0 and cycles
    /// 0–0.4 every 2 seconds. The figure rises at 2 per second, for example from 0.3 to 1 in 0.35
    /// seconds.
    /// </summary>
    public virtual IEnumerator StartHL(tk2dSprite spr) {
        tk2dSprite spr2 = (tk2dSprite)spr.transform.parent.GetComponent(typeof(tk2dSprite));
        float a2 = spr2.color.a;
        float tmr = 1.5f;
        while (HL == spr) {
            tmr += Time.deltaTime;
            Color color = spr.color;
            color.a = 0.2f + Mathf.Sin(tmr * Mathf.PI) * 0.2f;
            spr.color = color;
            a2 = Mathf.Clamp(a2 + Time.deltaTime * 2f, 0f, 1f);
            Color color2 = spr2.color;
            color2.a = a2;
            spr2.color = color2;
            yield return null;
        }
    }

    /// <summary>
    /// Setting HL to null first ends the matching StartHL loop. Both sprites then fade at 1 per
    /// second until the highlight reaches 0 and the figure reaches its resting alpha: 1 for tiered
    /// names, 0.3 for others.
    /// </summary>
    public virtual IEnumerator StopHL(tk2dSprite spr) {
        tk2dSprite spr2 = (tk2dSprite)spr.transform.parent.GetComponent(typeof(tk2dSprite));
        float min = (GetAchievementLevel(spr2.name) != -1 ? 1f : 0.3f);
        HL = null;
        float a = spr.color.a;
        float a2 = spr2.color.a;
        while (a > 0f || a2 > min) {
            a = Mathf.Clamp(a - Time.deltaTime * 1f, 0f, 1f);
            Color color = spr.color;
            color.a = a;
            spr.color = color;
            // Clamping at min means a figure that starts below its resting alpha jumps straight up
            // to it.
            a2 = Mathf.Clamp(a2 - Time.deltaTime * 1f, min, 1f);
            Color color2 = spr2.color;
            color2.a = a2;
            spr2.color = color2;
            yield return null;
        }
    }

    public virtual void OpenFromMenu() {
    }

    /// <summary>
    /// Binds the menu button so that leaving the screen goes back to the map. It then shows the
    /// screen, sets figure alphas and plays queued unlocks.
    /// </summary>
    public virtual void OpenFromMap() {
        if (AchievementsBlock) {
            return;
        }
        ((clickable)btnMenu.FindChild("box").GetComponent(typeof(clickable))).OnClick = _ => MapOpen();
        transform.GetChild(0).active = true;
        ResetFigures();
        bgMusic.inst.play("music_mainmenu", true);
    }

    public virtual void MenuOpen() {
        // Passes _MenuOpen to fade.instance.In, which runs as a coroutine, so closing and opening
        // the menu happen inside that fade.
        StartCoroutine_Auto(fade.instance.In(new CompilerGenerated.apq(_MenuOpen)));
    }

    public virtual void MapOpen() {
        // Same as MenuOpen, but the callback closes the screen and opens the map.
        StartCoroutine_Auto(fade.instance.In(new CompilerGenerated.apq(_MapOpen)));
    }

    public virtual void _MenuOpen() {
        Close();
        MenuController.instance.Open();
    }

    public virtual void _MapOpen() {
        Close();
        MapController.instance.Open();
    }

    /// <summary>
    /// Hides the first child, the same object OpenFromMap shows.
    /// </summary>
    public virtual void Close() {
        transform.GetChild(0).active = false;
    }

    public virtual void AddUnlock(string s) {
        // Duplicates are allowed. ResetFigures checks membership by name, so a repeated name still
        // animates once.
        stack.Add(s);
    }

    public virtual void ClearUnlock() {
        stack.Clear();
    }

    public virtual bool FullUnllock() {
        // True when any name is waiting for its unlock animation.
        return stack.length > 0;
    }

    /// <summary>
    /// Plays one figure's first-unlock animation. It calls axiTools.Lock(true), shows the info
    /// panel for the figure and fades the figure in over 0.5 seconds (rate 2). It then pulses the
    /// highlight until tmr reaches 2π at rate 3, about 2.09 seconds with two peaks, because |sin|
    /// repeats every π. At the end the figure is left at 1, the highlight at 0, and Lock(false) is
    /// called.
    /// </summary>
    public virtual IEnumerator FirstAnim(string s) {
        axiTools.Lock(true);
        bgMusic.inst.play("achivment");
        tk2dSprite spr1 = (tk2dSprite)back.FindChild(Boo.Lang.Runtime.RuntimeServices.op_Addition("a/", s)).GetComponent(typeof(tk2dSprite));
        tk2dSprite spr2 = (tk2dSprite)spr1.transform.FindChild("HL").GetComponent(typeof(tk2dSprite));
        tk2dTextMesh textMesh = null;
        textMesh = (tk2dTextMesh)info.FindChild("header").GetComponent(typeof(tk2dTextMesh));
        textMesh.text = LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition("Achievements.", s));
        textMesh.Commit();
        textMesh = (tk2dTextMesh)info.FindChild("description").GetComponent(typeof(tk2dTextMesh));
        textMesh.text = LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Achievements.", s), "_desc"));
        textMesh.Commit();
        info.position = spr1.transform.FindChild("infopos").position;
        Vector3 infoPosition = info.localPosition;
        infoPosition.z = -20f;
        info.localPosition = infoPosition;
        info.active = true;
        float tmr = 0f;
        while (tmr < 1f) {
            tmr += Time.deltaTime * 2f;
            Color color1 = spr1.color;
            color1.a = Mathf.Clamp(tmr, 0f, 1f);
            spr1.color = color1;
            Color color2 = spr2.color;
            color2.a = 0f;
            spr2.color = color2;
            yield return null;
        }
        tmr = 0f;
        // 6.2831855 is 2π written as a float.
        while (tmr < 6.2831855f) {
            tmr += Time.deltaTime * 3f;
            Color color2 = spr2.color;
            color2.a = Mathf.Abs(Mathf.Sin(tmr));
            spr2.color = color2;
            yield return null;
        }
        Color finalColor1 = spr1.color;
        finalColor1.a = 1f;
        spr1.color = finalColor1;
        Color finalColor2 = spr2.color;
        finalColor2.a = 0f;
        spr2.color = finalColor2;
        axiTools.Lock(false);
    }
}
