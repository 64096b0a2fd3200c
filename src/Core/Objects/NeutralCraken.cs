/*
 * Drives a neutral building whose reactions are animator triggers paired with a stepwise slide of
 * its 3D distance. Both fear reactions start one Slide, which reads and advances the shared fire
 * counter; AnimFear2 also returns every altar place to level 1 after a second. AnimAway raises the
 * level, removes the building and then runs the task and achievement checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NeutralCraken : Building, INeutral
{
    private int _timeToUpgrade;
    /// <summary>
    /// Number of slides already played; it indexes the slide table, so each Slide moves the
    /// distance from step fire to step fire+1.
    /// </summary>
    private int fire=0;
    
    public bool animated=false;

    public override void Start()
    {
		base.Start();
        _timeToUpgrade = 4;
    }
    public override void Initialize()
    {
		base.Initialize();
        Level = 0;
        AccessLevels = new int[] { 0,1 };
		Model3d=true;
    }
    public override int TimeToUpgrade()
    {
        return _timeToUpgrade;
    }

    public override int[] NeedToUpgrade()
    {
        return new int[4] {0,0,0,0};
    }
    public override void UpdateLevelState()
    {
        base.UpdateLevelState();
        //reset level
        if (Level == 0)
        {
            fire = 0;
            Distance3d=0;
            animated=false;
        }
    }
    
    public virtual void AnimFear1()
    {
        animated=true;

        Animator animator =  (Animator)GetComponentInChildren(typeof(Animator));
        animator.SetTrigger("fear1");

        StartCoroutine(Slide());
    }

    public virtual IEnumerator AnimFear2()
    {
        animated=true;

        Animator animator =  (Animator)GetComponentInChildren(typeof(Animator));
        animator.SetTrigger("fear2");

        StartCoroutine(Slide());

        yield return new WaitForSeconds(1);
        //reset level 1
        foreach (Building obj in BuildingsController.instance.Buildings)
        {
            // Every building that is an altar place is set back to level 1, whatever level it had.
            if (obj as NeutralCrakenAltarPlace) obj.Level = 1;
        }
    }
    
    public virtual IEnumerator Slide()
    {
        float tmr = 0;
        int[] slide = new int[] {0,20,40,60,100};
        // Example: the first call lerps from 0 to 20 and leaves fire at 1; the fourth call lerps
        // from 60 to 100.
        int d_from=slide[fire]; int d_to = slide[++fire];
        while (tmr < 1)
        {
            tmr += Time.deltaTime;
			// Mathf.Lerp clamps t, so the last frame, where tmr passes 1, lands exactly on d_to;
			// the int cast truncates the values in between.
			Distance3d = (int)Mathf.Lerp(d_from,d_to,tmr);
            yield return null;
        }
        animated=false;
    }
    
    public virtual IEnumerator AnimAway()
    {
        Level += 1;

        animated=true;

        Animator animator =  (Animator)GetComponentInChildren(typeof(Animator));
        animator.SetTrigger("away");

        yield return new WaitForSeconds(1);
		animated=false;
        // Delete object
        BuildingsController.instance.Delete(this);

        // CHeck task
        if (Tasks.instance.CheckEvent(GetType() + ":DELETE"))
        {
			// The child task icon, if there is one, is told to remove itself only when the task
			// check accepts this type's deletion event.
			icon_task_anim i = (icon_task_anim)GetComponentInChildren(typeof(icon_task_anim));
			if (i) StartCoroutine(i.Delete());
        }
           
        Achievements.instance.CheckLord();
            
    }
}
