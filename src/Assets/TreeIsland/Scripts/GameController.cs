/*
 * Runs the per-frame game loop as a scene singleton. Awake registers the instance and leaves the
 * first MenuController and EditorController inactive and the first LevelController active. Update
 * first handles debug keys when CheatMode is set, then walks a chain of blocking states (tutorial,
 * dialogue, windows, pause, cutscenes, movies, cinema, CE panel) and returns early on any of them.
 * Only when none block does it advance the bonus timer, level timer, buildings and units. Restart,
 * Win, Lose and Pause hand the work to LevelController, BonusController and iUI.
 */
using UnityEngine;
using System;

[Serializable]
public class GameController : MonoBehaviour
{
	//--------------------------------------
	// static data
	//--------------------------------------
	[NonSerialized]
	public static GameController instance;
	//--------------------------------------
	// GAME SETTINGS
	//--------------------------------------
	public bool CheatMode;
	/// <summary>
	/// Toggled by F4, and only while CheatMode is true.
	/// </summary>
	public bool CheatModeOn;
	public bool LogEvents;
	/// <summary>
	/// True only for frames where every blocking check passed and UnitsController.AnimHappy was
	/// false.
	/// </summary>
	bool _isPlaying;

	public virtual void Awake() {
		// Each lookup below takes element [0] of FindObjectsOfTypeAll, which also returns inactive
		// objects, so each type must exist at least once.
		instance = this;

		((MenuController)(GameObject.FindObjectsOfTypeAll(typeof(MenuController))[0])).active = true;
		((MenuController)(GameObject.FindObjectsOfTypeAll(typeof(MenuController))[0])).active = false;

		((LevelController)(GameObject.FindObjectsOfTypeAll(typeof(LevelController))[0])).active = true;

		((EditorController)(GameObject.FindObjectsOfTypeAll(typeof(EditorController))[0])).active = true;
		((EditorController)(GameObject.FindObjectsOfTypeAll(typeof(EditorController))[0])).active = false;
	}

	public virtual void Start() {}

	public virtual bool isPlaying {get{return _isPlaying;}}

	public virtual void Update() {

		if(CheatMode) {
			if(Input.GetKeyDown(KeyCode.F4)) {
				CheatModeOn = !CheatModeOn;
				// Shows or hides the root/buttons/cheatmode child of the iUI object to match the
				// cheat state.
				iUI.instance.transform.FindChild("root/buttons/cheatmode").active = CheatModeOn;
			}

			if(CheatModeOn) {
								
				if(Input.GetKeyDown(KeyCode.F11)) {
					// Sets the level time 5 below the limit, e.g. limit 300 gives 295, then starts
					// the win coroutine.
					LevelController.instance.LevelTime = LevelController.instance.LevelTimeLimit-5;
					StartCoroutine(iUI.instance.Win());
				}
				else
				if(Input.GetKeyDown(KeyCode.F12)) {
					// Treats Stars2 as a percent of the limit plus 10, e.g. limit 300 and Stars2
					// 50 gives 300-(150+10)=140.
					LevelController.instance.LevelTime = LevelController.instance.LevelTimeLimit-(LevelController.instance.LevelTimeLimit/100f*LevelController.instance.Stars2+10);
					StartCoroutine(iUI.instance.Win());
				}
				else
				if(Input.GetKeyDown(KeyCode.F13)) {
					// Same formula with Stars3, e.g. limit 300 and Stars3 80 gives
					// 300-(240+10)=50.
					LevelController.instance.LevelTime = LevelController.instance.LevelTimeLimit-(LevelController.instance.LevelTimeLimit/100f*LevelController.instance.Stars3+10);
					StartCoroutine(iUI.instance.Win());
				}
				else


				if(Input.GetKeyDown(KeyCode.F1)) {
					// The keys F11 through F9 form one else-if chain, so at most one of them acts
					// per frame.
					LevelController.instance.treeResource++;
				}
				else
				if(Input.GetKeyDown(KeyCode.F2)) {
					LevelController.instance.foodResource++;
				}
				else
				if(Input.GetKeyDown(KeyCode.F3)) {
					LevelController.instance.crystallResource++;
				}
				else
				if(Input.GetKeyDown(KeyCode.F5)) {
					LevelController.instance.waterResource++;
				}
				else

				if(Input.GetKeyDown(KeyCode.F6)) {
					// Each decrement is guarded, so no resource drops below zero.
					if(LevelController.instance.treeResource>0) LevelController.instance.treeResource--;
				}
				else
				if(Input.GetKeyDown(KeyCode.F7)) {
					if(LevelController.instance.foodResource>0) LevelController.instance.foodResource--;
				}
				else
				if(Input.GetKeyDown(KeyCode.F8)) {
					if(LevelController.instance.crystallResource>0) LevelController.instance.crystallResource--;
				}
				else
				if(Input.GetKeyDown(KeyCode.F9)) {
					if(LevelController.instance.waterResource>0) LevelController.instance.waterResource--;
				}

				// A separate if outside the chain, so F10 can act in the same frame as another
				// cheat key.
				if(Input.GetKeyDown(KeyCode.F10)) {
					EditorController.instance.FastGameplay = !EditorController.instance.FastGameplay;
				}
			}
		}

		// This check sits before the reset below, so while a tutorial is shown _isPlaying keeps
		// its value from the last frame.
		if(GameObject.FindObjectsOfTypeAll(typeof(Tutorial))[0] && ((Tutorial)(GameObject.FindObjectsOfTypeAll(typeof(Tutorial))[0])).IsShown())
			return;
		_isPlaying = false;
		if(GameObject.FindObjectsOfTypeAll(typeof(Dialogue))[0] && ((Dialogue)(GameObject.FindObjectsOfTypeAll(typeof(Dialogue))[0])).IsShown())
			return;

		// Any open window ends the frame here, skipping timers, buildings and units alike.
		if(((windowItem)(GameObject.FindObjectsOfTypeAll(typeof(windowItem))[0])).windowState != WindowState.closed)
			return;
		if(((windowItem2)(GameObject.FindObjectsOfTypeAll(typeof(windowItem2))[0])).windowState != WindowState.closed)
			return;

		if(((windowItemMulty)(GameObject.FindObjectsOfTypeAll(typeof(windowItemMulty))[0])).windowState != WindowState.closed)
			return;

		if(((iUI)(GameObject.FindObjectsOfTypeAll(typeof(iUI))[0])).IsPaused())
			return;

		if(!((iUI)(GameObject.FindObjectsOfTypeAll(typeof(iUI))[0])).InGame())
			return;
		
		if(((Cutscenes)(GameObject.FindObjectsOfTypeAll(typeof(Cutscenes))[0])).IsPlaying)
			return;

		// GameObject.Find only returns active objects, so a movie player that is absent or
		// inactive does not block.
		if (GameObject.Find ("MoviePlayerController") && ((MoviePlayerController)(GameObject.Find ("MoviePlayerController").GetComponent<MoviePlayerController>())).IsPlaying)
		      return;

		if(((CinemaController)(GameObject.FindObjectsOfTypeAll(typeof(CinemaController))[0])).IsPlaying)
			return;

		if(((windowCrystall)(GameObject.FindObjectsOfTypeAll(typeof(windowCrystall))[0])).windowState != WindowState.closed)
			return;
 
		if(((CEController)(GameObject.FindObjectsOfTypeAll(typeof(CEController))[0])).IsOpened)
			return;

		// Timers and buildings run only while AnimHappy is false, but UnitsController.UpdateUnits
		// below still runs either way.
		if(!((UnitsController)(GameObject.FindObjectsOfTypeAll(typeof(UnitsController))[0])).AnimHappy)
		{
			_isPlaying = true;
			
			((BonusController)(GameObject.FindObjectsOfTypeAll(typeof(BonusController))[0])).UpdateTimer();
			// Calls AchievementClick when a worker is free and buildingStackGet_worker returns
			// false.
			if(UnitsController.instance.GetFreeWorker() && !UnitsController.instance.buildingStackGet_worker()) Achievements.instance.AchievementClick();
			((LevelController)(GameObject.FindObjectsOfTypeAll(typeof(LevelController))[0])).UpdateTimer();
			
			((BuildingsController)(GameObject.FindObjectsOfTypeAll(typeof(BuildingsController))[0])).UpdateBuildings();
		}
		
		((UnitsController)(GameObject.FindObjectsOfTypeAll(typeof(UnitsController))[0])).UpdateUnits();
	}

	/// <summary>
	/// Resets cutscenes only if one exists, then zeroes level and bonus time and restores the
	/// starting resources.
	/// </summary>
	public virtual void Restart() {
		if(Cutscenes.instance) Cutscenes.instance.Reset();
		LevelController.instance.LevelTime = 0;
		BonusController.instance.BonusTime = 0;
		LevelController.instance.SetInitResourceValues();
	}
	
	public virtual void Win() {
		StartCoroutine(iUI.instance.Win());
	}
	
	public virtual void Lose() {
		// Writes "Time out" to the log before iUI shows the loss.
		print("Time out");
		iUI.instance.Lose();
	}

	public virtual void Pause() {
		iUI.instance.Pause();
	}

}
