/*
 * Slides three in-game UI panels off screen while a cutscene plays and back on when it ends, and
 * reacts to dialogue steps by opening crystal windows or an effect. One static instance, set in
 * Awake, is reached by other scripts. Setting IsPlaying is what drives the panel animations. Play
 * only handles one scene and reports success for every name.
 */
using UnityEngine;
using System.Collections;

public class Cutscenes : MonoBehaviour 
{
	[System.NonSerialized]
	public static Cutscenes instance = null;
	
	public GameObject aerin;
	public GameObject mortess;
	
	public virtual void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Setting true starts HideUI. Setting false starts ShowUI and calls PreCheckWin at once, while
	/// the panels are still sliding in.
	/// </summary>
	bool _isplaying = false;
	public virtual bool IsPlaying 
    { 
		get{ return _isplaying; } 
		set
		{
			_isplaying = value;
			if (_isplaying) StartCoroutine(HideUI());
				else { StartCoroutine(ShowUI()); Tasks.instance.PreCheckWin(null); }
		}
	}
	
	/// <summary>
	/// Only "L40_finish" starts anything, by running a coroutine on the CutscenesEvents of child
	/// "L40"; every other name still returns true.
	/// </summary>
	public virtual bool Play(string scene)
	{
		if (scene == "L40_finish") StartCoroutine( ((CutscenesEvents)((Component)transform.FindChild("L40")).GetComponent(typeof(CutscenesEvents))).L40_finish());		

		return true;
	}
	
	public virtual void DialogEvents(string s, string n)
	{
		if (s == string.Empty && n == "L11_3") return;
		if (s == string.Empty && n == "L23_1") return;
		if (s == string.Empty && n == "L32_1") return;
		
		// At most one of these three pairs can match, and each passes its own number to
		// ShowCrystall.
		if (s=="L08_3_4" && n==string.Empty) StartCoroutine(windowCrystall.instance.ShowCrystall(1));
		else if (s=="L30_2" && n=="L30_2_1") StartCoroutine(windowCrystall.instance.ShowCrystall(4));
		else if (s=="L36_3" && n=="L36_3_1") StartCoroutine(windowCrystall.instance.ShowCrystall(5));
			
		if (s == string.Empty && n == "L09_1") return;
		// Needs n empty, so the "L08_3_4" step above never reaches this effect.
		if (s=="L08_3" && n==string.Empty) StartCoroutine(UIAnim.instance.L08FX());		
	}

	public virtual IEnumerator ShowUI()
	{
		tk2dCameraAnchor panel_res = (tk2dCameraAnchor)((Component)((Component)iUI.instance).transform.FindChild("root/resources_panel")).GetComponent(typeof(tk2dCameraAnchor));
		tk2dCameraAnchor panel_tsk = (tk2dCameraAnchor)((Component)((Component)iUI.instance).transform.FindChild("root/tasks")).GetComponent(typeof(tk2dCameraAnchor));
		tk2dCameraAnchor panel_tmr = (tk2dCameraAnchor)((Component)((Component)iUI.instance).transform.FindChild("root/timer_panel")).GetComponent(typeof(tk2dCameraAnchor));
				
		// tmr grows by frame time, so the slide takes about one second. SmoothStep clamps its
		// factor, so at tmr 0.5 the resources panel sits at Y 52, halfway between 100 and 4.
		float tmr=0;
		while (tmr<1)
		{
			tmr += Time.deltaTime;
			
			panel_res.AnchorOffsetPixels = panel_res.AnchorOffsetPixels.WithY( Mathf.SmoothStep(100, 4, tmr));			 
			panel_tsk.AnchorOffsetPixels = panel_tsk.AnchorOffsetPixels.WithX( Mathf.SmoothStep(300, 180, tmr));
			panel_tmr.AnchorOffsetPixels = panel_tmr.AnchorOffsetPixels.WithX( Mathf.SmoothStep(-100,-6, tmr));
			yield return null;
		}
		
		// Runs only after the slide-in loop has finished.
		Achievements.instance.CheckOriginator();
	}
	
	public virtual IEnumerator HideUI()
	{
		tk2dCameraAnchor panel_res = (tk2dCameraAnchor)((Component)((Component)iUI.instance).transform.FindChild("root/resources_panel")).GetComponent(typeof(tk2dCameraAnchor));
		tk2dCameraAnchor panel_tsk = (tk2dCameraAnchor)((Component)((Component)iUI.instance).transform.FindChild("root/tasks")).GetComponent(typeof(tk2dCameraAnchor));
		tk2dCameraAnchor panel_tmr = (tk2dCameraAnchor)((Component)((Component)iUI.instance).transform.FindChild("root/timer_panel")).GetComponent(typeof(tk2dCameraAnchor));
				
		float tmr=0;
		while (tmr<1)
		{
			tmr += Time.deltaTime;
			
			panel_res.AnchorOffsetPixels = panel_res.AnchorOffsetPixels.WithY( Mathf.SmoothStep(4, 100, tmr));			 
			// Lerps from the panel's current x each frame, so it eases toward 300 faster than a
			// fixed start would. At tmr of 1 or more it lands on exactly 300.
			panel_tsk.AnchorOffsetPixels = panel_tsk.AnchorOffsetPixels.WithX( Mathf.Lerp(panel_tsk.AnchorOffsetPixels.x, 300, tmr));
			panel_tmr.AnchorOffsetPixels = panel_tmr.AnchorOffsetPixels.WithX( Mathf.SmoothStep(-6, -100, tmr));
			yield return null;
		}
	}
	
	public virtual void Reset()
	{
		if (LevelController.instance.LevelName == string.Empty)
		{
		
		}
	}
}
