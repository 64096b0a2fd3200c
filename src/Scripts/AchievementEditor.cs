/*
 * An in-game window for directly editing the active player's achievement record while edit mode is
 * on. OnGUI draws the window only when EditorController reports edit mode and its achievements
 * window flag. windowEditor looks up the active user's AchievementScores in
 * Achievements.instance.Scores and writes each control's value straight back into that object on
 * every GUI pass. Yes/no achievements are toggles stored as 0 or 1. Counted achievements take a
 * number and derive a tier from 0 to 3 using three thresholds, shown as a star string.
 */
using UnityEngine;

[System.Serializable]
public class AchievementEditor : MonoBehaviour {

	[System.NonSerialized]
	public static AchievementEditor instance;
	private Rect windowRect = new Rect(684,0,340,400);
	// Use this for initialization
	public void Awake() {
		instance = this;
	}

	public void Start () {
	
	}
	
	public void OnGUI() {
		// GUI.Window returns the rectangle after any dragging, so storing it back keeps the window
		// where the user left it; id 10 identifies this window among others drawn in the same
		// frame.
		if(EditorController.EditMode && EditorController.instance.windowAchievements) windowRect = GUI.Window(10,windowRect,windowEditor,"Редактор ачивок");
	}
	
	public void windowEditor(int id) {
		int b = 0;
		// Indexed by tier, one filled star per tier reached, so tier 2 shows two filled stars.
		string[] cups = new string[]{"☆☆☆","★☆☆","★★☆","★★★"};
		// There is no separate save step: edits land directly in this object as soon as a control
		// changes.
		AchievementScores scores = Achievements.instance.Scores[Players.instance.ActiveUser.name] as AchievementScores;
		GUILayout.BeginHorizontal();
		// The toggle is checked only when the value is exactly 1, and the ternary maps unchecked
		// to 0 and checked to 1, so a stored value such as 2 shows unchecked and becomes 0 on the
		// first pass.
		scores.Level1 = (int)(!GUILayout.Toggle(scores.Level1==1,"Level1")?0:1);
		scores.Level2 = (int)(!GUILayout.Toggle(scores.Level2==1,"Level2")?0:1);
		scores.Level3 = (int)(!GUILayout.Toggle(scores.Level3==1,"Level3")?0:1);
		scores.Level4 = (int)(!GUILayout.Toggle(scores.Level4==1,"Level4")?0:1);
		scores.Level5 = (int)(!GUILayout.Toggle(scores.Level5==1,"Level5")?0:1);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		// Rows of four at a fixed width of 80 keep the columns aligned.
		scores.Originator = (int)(!GUILayout.Toggle(scores.Originator==1,"Originator",GUILayout.Width(80))?0:1);
		scores.Winner = (int)(!GUILayout.Toggle(scores.Winner==1,"Winner",GUILayout.Width(80))?0:1);
		scores.Excellence = (int)(!GUILayout.Toggle(scores.Excellence==1,"Excellence",GUILayout.Width(80))?0:1);
		scores.Traveler = (int)(!GUILayout.Toggle(scores.Traveler==1,"Traveler",GUILayout.Width(80))?0:1);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		scores.Pirate = (int)(!GUILayout.Toggle(scores.Pirate==1,"Pirate",GUILayout.Width(80))?0:1);
		scores.Manager = (int)(!GUILayout.Toggle(scores.Manager==1,"Manager",GUILayout.Width(80))?0:1);
		scores.TreeFriends = (int)(!GUILayout.Toggle(scores.TreeFriends==1,"TreeFriends",GUILayout.Width(80))?0:1);
		scores.AllParts = (int)(!GUILayout.Toggle(scores.AllParts==1,"AllParts",GUILayout.Width(80))?0:1);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		scores.Negotiator = (int)(!GUILayout.Toggle(scores.Negotiator==1,"Negotiator",GUILayout.Width(80))?0:1);
		scores.City = (int)(!GUILayout.Toggle(scores.City==1,"City",GUILayout.Width(80))?0:1);
		scores.Savior = (int)(!GUILayout.Toggle(scores.Savior==1,"Savior",GUILayout.Width(80))?0:1);
		scores.Family = (int)(!GUILayout.Toggle(scores.Family==1,"Family",GUILayout.Width(80))?0:1);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		scores.Monster = (int)(!GUILayout.Toggle(scores.Monster==1,"Monster",GUILayout.Width(80))?0:1);
		scores.Unity = (int)(!GUILayout.Toggle(scores.Unity==1,"Unity",GUILayout.Width(80))?0:1);
		scores.Balance = (int)(!GUILayout.Toggle(scores.Balance==1,"Balance",GUILayout.Width(80))?0:1);
		scores.Calm = (int)(!GUILayout.Toggle(scores.Calm==1,"Calm",GUILayout.Width(80))?0:1);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		scores.Gold = (int)(!GUILayout.Toggle(scores.Gold==1,"Gold",GUILayout.Width(80))?0:1);
		scores.Roger = (int)(!GUILayout.Toggle(scores.Roger==1,"Roger",GUILayout.Width(80))?0:1);
		scores.Escape = (int)(!GUILayout.Toggle(scores.Escape==1,"Escape",GUILayout.Width(80))?0:1);
		scores.Treasure = (int)(!GUILayout.Toggle(scores.Treasure==1,"Treasure",GUILayout.Width(80))?0:1);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		scores.Village = (int)(!GUILayout.Toggle(scores.Village==1,"Village",GUILayout.Width(80))?0:1);
		scores.Lord = (int)(!GUILayout.Toggle(scores.Lord==1,"Lord",GUILayout.Width(80))?0:1);
		scores.Secret = (int)(!GUILayout.Toggle(scores.Secret==1,"Secret",GUILayout.Width(80))?0:1);
		scores.Eye = (int)(!GUILayout.Toggle(scores.Eye==1,"Eye",GUILayout.Width(80))?0:1);
		GUILayout.EndHorizontal();
		
		
		//resources
		GUILayout.BeginHorizontal();
		GUILayout.Label("Woodcutter tree:(200 1000 2000)", GUILayout.Width(200));
		// The field shows the current count. Text that fails to parse, such as an empty field
		// while the user retypes it, sets the count to 0 immediately. Negative numbers parse and
		// fall into tier 0.
		try {b = int.Parse(GUILayout.TextField(scores.resources[0].ToString(),GUILayout.Width(40)));scores.resources[0]=(int)b;}
		catch {scores.resources[0] = 0;}
			
		// Each upper bound is exclusive: 1500 is not below 200 or 1000 but is below 2000, so it
		// gives tier 2 (★★☆), and 2000 or more gives tier 3.
		scores.Woodcutter = (scores.resources[0]<200)?0:(scores.resources[0]<1000?1:(scores.resources[0]<2000?2:3));
		GUILayout.Label(cups[scores.Woodcutter]);
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Collector food:(300 700 1500)", GUILayout.Width(200));
		try {b = int.Parse(GUILayout.TextField(scores.resources[1].ToString(),GUILayout.Width(40)));scores.resources[1]=(int)b;}
		catch {scores.resources[1] = 0;}
			
		// Same pattern with other limits: exactly 700 is not below 700 but is below 1500, so it
		// gives tier 2.
		scores.Collector = (scores.resources[1]<300)?0:(scores.resources[1]<700?1:(scores.resources[1]<1500?2:3));
		GUILayout.Label(cups[scores.Collector]);
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Richman crystall:(500 1000 2000)", GUILayout.Width(200));
		try {b = int.Parse(GUILayout.TextField(scores.resources[2].ToString(),GUILayout.Width(40)));scores.resources[2]=(int)b;}
		catch {scores.resources[2] = 0;}
			
		scores.Richman = (scores.resources[2]<500)?0:(scores.resources[2]<1000?1:(scores.resources[2]<2000?2:3));
		GUILayout.Label(cups[scores.Richman]);
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Waterboy water:(400 800 1800)", GUILayout.Width(200));
		try {b = int.Parse(GUILayout.TextField(scores.resources[3].ToString(),GUILayout.Width(40)));scores.resources[3]=(int)b;}
		catch {scores.resources[3] = 0;}
			
		scores.Waterboy = (scores.resources[3]<400)?0:(scores.resources[3]<800?1:(scores.resources[3]<1800?2:3));
		GUILayout.Label(cups[scores.Waterboy]);
		
		GUILayout.EndHorizontal();
		
		//types
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Wizard (50 150 200)", GUILayout.Width(150));
		// The lowercase fields hold the raw counts, and the capitalized fields hold the tiers
		// derived from them.
		try {b = int.Parse(GUILayout.TextField(scores.wizard.ToString(),GUILayout.Width(40)));scores.wizard=(int)b;}
		catch {scores.wizard = 0;}
			
		// 200 is not below 200, so it already reaches tier 3.
		scores.Wizard = (scores.wizard<50)?0:(scores.wizard<150?1:(scores.wizard<200?2:3));
		GUILayout.Label(cups[scores.Wizard]);
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Repairman (300 500 750)", GUILayout.Width(150));
		try {b = int.Parse(GUILayout.TextField(scores.repairman.ToString(),GUILayout.Width(40)));scores.repairman=(int)b;}
		catch {scores.repairman = 0;}
			
		scores.Repairman = (scores.repairman<300)?0:(scores.repairman<500?1:(scores.repairman<750?2:3));
		GUILayout.Label(cups[scores.Repairman]);
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Modernizer (250 500 700)", GUILayout.Width(150));
		try {b = int.Parse(GUILayout.TextField(scores.modernizer.ToString(),GUILayout.Width(40)));scores.modernizer=(int)b;}
		catch {scores.modernizer = 0;}
			
		scores.Modernizer = (scores.modernizer<250)?0:(scores.modernizer<500?1:(scores.modernizer<700?2:3));
		GUILayout.Label(cups[scores.Modernizer]);
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Hero (25 50 75)", GUILayout.Width(150));
		try {b = int.Parse(GUILayout.TextField(scores.hero.ToString(),GUILayout.Width(40)));scores.hero=(int)b;}
		catch {scores.hero = 0;}
			
		scores.Hero = (scores.hero<25)?0:(scores.hero<50?1:(scores.hero<75?2:3));
		GUILayout.Label(cups[scores.Hero]);
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("Fanat (5 15 20)", GUILayout.Width(150));
		// The count is the array's length. The old array is kept in c and the field is emptied
		// first, so a parse failure leaves an empty array and a count of 0.
		int[] c = scores.fanat;
		scores.fanat = new int[0];
		try {
			b = int.Parse(GUILayout.TextField(c.Length.ToString(),GUILayout.Width(40)));
			// The array is rebuilt only when the typed number differs from the old length. Typing
			// 3 gives {1,2,3}, and a zero or negative number skips the loop and leaves it empty.
			// An unchanged number restores the original contents.
			if(b!=c.Length) {
				scores.fanat = new int[0];
				for(int i = 1;i<=b;i++) {
					// Grows the array by one element per step, copying the previous entries and
					// appending i.
					int[] grown = new int[scores.fanat.Length+1];
					scores.fanat.CopyTo(grown,0);
					grown[grown.Length-1] = i;
					scores.fanat = grown;
				}
			}
			else scores.fanat = c;
		}
		catch {}
		// The tier depends on length only: 15 entries is not below 15 but is below 20, giving tier
		// 2.
		scores.Fanat = scores.fanat.Length<5?0:(scores.fanat.Length<15?1:(scores.fanat.Length<20?2:3));
		GUILayout.Label(cups[scores.Fanat]);
		string d = string.Empty;
		// Lists the entries with a dot after each one, for example "1.2.3." for three entries.
		for(int i=0;i<scores.fanat.Length;i++) d+=scores.fanat[i].ToString()+".";
		GUILayout.Label(d);
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		
		GUILayout.EndHorizontal();
		// Called last so the controls above receive clicks first; with no rectangle, the whole
		// window acts as the drag area.
		GUI.DragWindow();
	}
}
