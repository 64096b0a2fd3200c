using System.Linq;
using UnityEngine;
using Xunit;

// The story inside a level: the briefing, the start cinemation and its talk, the dialogues, the tutorial hints.
public class StoryTests : InLevelTest
{
	const string Talk = "/Dialogues/up/Dialogue/window/frame";

	[Fact]
	public void TheBriefingShowsTheLevelsTextAndGoalsAndItsStartLetsTheClockRun()
	{
		OpenLevel("L07");
		RunUntil(() => windowBriffing.instance.windowState == WindowState.opened, 10);
		string brief = Show("/UI_windows/windowBriffing/window");
		Assert.Contains("\"Level 7\"", brief);
		Assert.Contains("\"Aerin's finds\"", brief);
		Assert.Contains("\"Aerin picks up what she finds and puts it to use.\"", brief);
		Assert.Contains("\"1. Find the egg\"", brief);
		Assert.Contains("\"2. Put the egg into the nest\"", brief);
		Assert.Contains("\"3. Put the magic staff together\"", brief);
		Assert.Contains("\"4. Take the aquarium to its place\"", brief);
		Player.Run(3);
		// The clock stays at zero while the briefing is open.
		Assert.Equal(0, LevelController.instance.LevelTime);
		Click("/UI_windows/windowBriffing/window/footer/button");
		Player.Run(3);
		Assert.Equal(WindowState.closed, windowBriffing.instance.windowState);
		// Three seconds after the start button the clock has run more than one second.
		Assert.True(LevelController.instance.LevelTime > 1);
	}

	[Fact]
	public void TheStartCinemationPlaysBeforeTheBriefingAndHoldsForItsTalk()
	{
		OpenLevel("L05");
		RunUntil(() => CinemaController.instance.IsPlaying, 10);
		Assert.True(CinemaController.instance.IsPlaying);
		Building griffin = Get("Griffin");
		int food = LevelController.instance.foodResource;
		ClickOn(griffin);
		RunUntil(() => Dialogue.instance.IsShown(), 10);
		// A click during the cinemation sends nobody and costs no food.
		Assert.Null(griffin.WaitingFor);
		Assert.Equal(food, LevelController.instance.foodResource);
		// The cinemation holds the camera here while the talk is shown.
		Assert.Equal(new Vector2(300, -100), (Vector2)Camera.main.transform.localPosition);
		Aerin actor = UnitsController.instance.GetComponentsInChildren(typeof(Aerin)).Cast<Aerin>().Single(a => a.name == "aerin_actor");
		Assert.Equal(WayPointsController.instance.GetByIndex(3), actor.currentPosition);
		Assert.Equal(Aerin.UnitState.Wait, UnitsController.instance.MyAerin.CurrentState);
		Player.Run(10);
		// Ten seconds later the cinemation is still waiting for its talk, and the briefing has not
		// opened.
		Assert.True(CinemaController.instance.IsPlaying);
		Assert.Equal(WindowState.closed, windowBriffing.instance.windowState);
		// One skip for each speech; the second speech slides in during the second between them.
		Click(DialogueSkip);
		Player.Run(1);
		Click(DialogueSkip);
		RunUntil(() => windowBriffing.instance.windowState == WindowState.opened, 10);
		Assert.False(CinemaController.instance.IsPlaying);
		Assert.Equal(new Vector3(0, 0, -900), Camera.main.transform.localPosition);	// where iUI.Reset puts it for a level
		// A destroyed Unity object compares as false, so this checks that the actor is gone.
		Assert.False(actor);
		Assert.Equal(WindowState.opened, windowBriffing.instance.windowState);
	}

	[Fact]
	public void TheTalkShowsItsPhrasesInTurnThenTheNextSpeechAndSkipEndsASpeech()
	{
		OpenLevel("L05");
		RunUntil(() => Dialogue.instance.IsShown(), 15);
		// Lets the talk slide in before its text is read and clicked.
		Player.Run(1);
		Assert.Contains("text \"A troll sits on our road!\"", Show(Talk));
		Assert.NotNull(Player.Find(Talk + "/avatar1"));
		Assert.Null(Player.Find(Talk + "/avatar2"));
		// A click on the background moves on to the next phrase of the same speech.
		Click(Talk + "/bg");
		Assert.Contains("text \"Nobody can pass while it is there.\"", Show(Talk));
		Click(Talk + "/bg");
		Player.Run(1);
		Assert.Contains("text \"The gryphon will chase it away, once it has a home.\"", Show(Talk));
		Assert.NotNull(Player.Find(Talk + "/avatar2"));
		Click(DialogueSkip);
		Player.Run(1);
		Assert.False(Dialogue.instance.IsShown());
	}

	[Fact]
	public void TheWinWaitsUntilTheLastTalkIsOver()
	{
		EnterLevel("L05");
		// Reports the event directly, so the tree is all that is left to do.
		Tasks.instance.CheckEvent("BlockerMonster:DELETE:ALL");
		ClickOn(Get("RTree"));
		RunUntil(() => Dialogue.instance.IsShown(), 20);
		Assert.True(Tasks.instance.GetTask(1).done);
		Assert.Contains("text \"That was the last tree. Well done!\"", Show(Talk));
		Player.Run(10);
		// Ten seconds after the last task is done, the win is still held back by the open talk.
		Assert.Equal(WindowState.closed, windowWinner.instance.windowState);
		Click(Talk + "/bg");
		RunUntil(() => windowWinner.instance.windowState == WindowState.opened, 15);
		Assert.Equal(WindowState.opened, windowWinner.instance.windowState);
	}

	[Fact]
	public void L23sClosingCinemationOpensTheCapitalsGryphonPageBeforeTheWin()
	{
		EnterLevel("L23");
		Building smith = Get("NeutralSmith");
		ClickOn(Get("Griffin"));
		Player.Run(15);
		ClickOn(Get("BlockerMonster"));
		Player.Run(15);
		ClickOn(Get("ItemBlacksmithHummer"));
		// Copied first, so that changes to Buildings during the loop cannot break the enumeration.
		foreach (Building mine in BuildingsController.instance.Buildings.Where(b => b is NeutralMine).ToArray())
		{
			ClickOn(mine);
			RunUntil(() => windowItemMulty.instance.windowState == WindowState.opened, 15);
			Click("/UI_windows/windowItemMulty/window/footer/button_ok");
			Player.Run(1);
		}
		ClickOn(smith);
		RunUntil(() => CinemaController.instance.IsPlaying, 20);
		Assert.Equal(2, smith.Level);
		// the closing cinemation "stop" plays (the talk skipped); its end shows the creature window with the gryphon's page
		// and opens it (Tutorial.CinemaEvent -> windowCreature.Unlock); its Ok, then the win
		Assert.True(Capital.instance.pageLocked[2]);
		RunUntil(() => Dialogue.instance.IsShown(), 10);
		Player.Run(1);	// the talk slides in before a click can end it
		Click(DialogueSkip);
		RunUntil(() => windowCreature.instance.windowState == WindowState.opened, 10);
		Assert.NotNull(Player.Find("/UI_windows/windowCreature/window/content/2"));
		Assert.False(Capital.instance.pageLocked[2]);
		Player.Run(5);
		Assert.Equal(WindowState.closed, windowWinner.instance.windowState);	// the page shows alone until its Ok
		Click("/UI_windows/windowCreature/window/footer/button_ok");
		RunUntil(() => windowWinner.instance.windowState == WindowState.opened, 15);
	}

	// L40, the last level, won by play (the crystals woken, the Dutchman's shield down, the Dutchman beaten): back on the
	// map the outro plays (MapController.UpdateInfo, Open), then the menu, where the bonus campaign is open now
	[Fact]
	public void WinningTheLastLevelPlaysTheOutroAndOpensTheBonusCampaign()
	{
		EnterLevel("L40", ce: true);
		Building big = Get("NeutralBigCrystal"), dutch = Get("NeutralDutch");
		// The big crystal is listed twice because it takes two visits, one level each, before the
		// small crystals.
		foreach (Building b in new[] { big, big }.Concat(BuildingsController.instance.Buildings.Where(b => b is NeutralSmallCrystall)).ToArray())
		{
			int level = b.Level;
			ClickOn(b);
			// Waits for the level to rise and for Aerin to be home, so each click starts a new job
			// rather than landing on a running one.
			RunUntil(() => b.Level > level && UnitsController.instance.MyAerin.CurrentState == Aerin.UnitState.Wait, 30);
		}
		Assert.Equal(1, dutch.Level);	// the shield is down
		ClickOn(dutch);
		RunUntil(() => windowWinner.instance.windowState == WindowState.opened, 40);
		Click("/UI_windows/windowWinner/window/footer/button_ok");
		Player.Run(3);
		Assert.True(Player.Find("/Cinematic/back"));
		// The map screen stays hidden while the outro plays.
		Assert.False(Player.Find("/MapController/Screen"));
		Click("/Cinematic/back/btnSkip");
		Player.Run(3);
		Click("/MenuController/back/buttons/btn_PlayCE");
		Player.Run(3);
		Assert.True(Player.Find("/CEMapController/Screen/back/Buttons/el3ceL01"));
	}

	const string Hint = "/UI_windows/windowTutorial/window/content";

	[Fact]
	public void TheFirstLevelsHintsComeOneAfterTheOtherAsThePlayerActs()
	{
		EnterLevel("L01", keepHint: true);
		Assert.Equal(WindowState.opened, windowTutorial.instance.windowState);
		Assert.Contains("text1 \"Your people are hungry.\"", Show(Hint));
		Assert.Contains("text2 \"Click the berry bush to send a worker for food.\"", Show(Hint));
		Assert.NotNull(Player.Find("/UI/root/Tutorial/arrow1"));
		Building food = BuildingsController.instance.Buildings.First(b => b is RFood);
		ClickOn(food);
		Player.Run(1);
		Assert.Equal(WindowState.closed, windowTutorial.instance.windowState);
		Assert.NotNull(food.WaitingFor);
		RunUntil(() => windowTutorial.instance.windowState == WindowState.opened, 20);
		Assert.Contains("text1 \"The bush has been picked clean.\"", Show(Hint));
		Vector3 worker = food.WaitingFor.transform.position;
		Player.Run(3);
		// While this hint is open the worker does not move and no food comes in.
		Assert.Equal(worker, food.WaitingFor.transform.position);
		Assert.Equal(0, LevelController.instance.foodResource);
		ClickOn(Get("Renewable"));
		Player.Run(1);
		Assert.Equal(WindowState.closed, windowTutorial.instance.windowState);
		RunUntil(() => Tutorial.instance.current == "ShowL01_3", 20);
		Assert.Contains("text1 \"Big crystals block the way.\"", Show(Hint));
		Assert.NotNull(Player.Find("/UI/root/Tutorial/arrow2"));	// an arrow at each of the two big crystals
		// Food has come in since the hint closed.
		Assert.True(LevelController.instance.foodResource >= 2);
		RunUntil(() => Tutorial.instance.current == "ShowL01_5" && windowTutorial.instance.windowState == WindowState.opened, 20);
		Assert.Contains("text1 \"The magic gates are within reach.\"", Show(Hint));
		// After ShowL01_5 is closed, ShowL01_4 comes later, so the hints run in their own order
		// rather than by number.
		Click("/UI_windows/windowTutorial/window/header/button_x");
		RunUntil(() => Tutorial.instance.current == "ShowL01_4" && windowTutorial.instance.windowState == WindowState.opened, 60);	// the bonus bar has reached the speed bonus
		Assert.Contains("text1 \"The bonus is ready!\"", Show(Hint));
	}

	[Fact]
	public void TheSecondLevelsFirstHintLightsTheResourcesPanelWhileItShows()
	{
		// The log is kept so that an exception during the hint's highlight would fail the test.
		string log = Logged(() => EnterLevel("L02", keepHint: true));
		Assert.DoesNotContain("Exception", log);
		Assert.Equal("ShowL02_1", Tutorial.instance.current);
		Assert.Equal(WindowState.opened, windowTutorial.instance.windowState);
		Assert.NotNull(Player.Find("/UI/root/resources_panel/back/deorHL"));
		Click("/UI_windows/windowTutorial/window/header/button_x");
		Player.Run(1);
		Assert.Null(Player.Find("/UI/root/resources_panel/back/deorHL"));
	}

	[Fact]
	public void DontShowAgainEndsTheHints()
	{
		EnterLevel("L01", keepHint: true);
		Click("/UI_windows/windowTutorial/window/content/dontshow/cb");
		Player.Run(1);
		Assert.Equal(WindowState.closed, windowTutorial.instance.windowState);
		Assert.False(Tutorial.instance.show);
		ClickOn(BuildingsController.instance.Buildings.First(b => b is RFood));
		Player.Run(20);
		Assert.Equal(WindowState.closed, windowTutorial.instance.windowState);
		// Play goes on without the hints.
		Assert.True(LevelController.instance.foodResource >= 2);
	}
}
