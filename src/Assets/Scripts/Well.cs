/*
 * A water well with four levels: Broken, then Worked1–3. Once repaired, UpdateState accumulates
 * time and, each time the level's generate time is reached, flies that level's water amount to the
 * player, doubled while the incgenerate bonus is active. Workers upgrade it as with other
 * buildings: 4 seconds of progress, then Level++, a cross-fade and an achievement check. Update
 * keeps the boost particle effect in step with that bonus.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Well : Building, INeutral, IResourceGenerator {
  private float timer = 0f;
  private int _timeToUpgrade = 0;
  private ParticleSystem boostFX;

  public override void Start() {
    base.Start();
    _timeToUpgrade = 4;
    // Update reads boostFX every frame, so this child and its ParticleSystem must exist.
    boostFX = (ParticleSystem) this.transform.FindChild("improve_buldings_bonus_effect").GetComponent(typeof(ParticleSystem));
  }
  
  public override void Initialize () {
    AccessLevels = new int[] {0, 1, 2, 3};
    
    Transform t0 = transform.FindChild("Broken");
    Transform t1 = transform.FindChild("Worked1");
    Transform t2 = transform.FindChild("Worked2");
    Transform t3 = transform.FindChild("Worked3");
    ObjectLevels = new Transform[] { t0, t1, t2, t3};
    Level = 0;
    LevelMax = 3;
  }
  
  public override void UpdateState () {
    if(Level != 0) {
      // The timer resets on the payout frame and only grows in the other branch. Example: an
      // amount of 3 with the bonus active flies as 6.
      if(timer >= TotalTime()) {
        timer = 0f;
        int multiply = 1;
        if(BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)) {
          multiply = 2;
        }
        UIAnim.instance.ResourceFly(true, Economics.water(), ResourceForGet() * multiply, this);
        BuildingsController.instance.UpdateSelect();
      } else {
        timer += Time.deltaTime;
      }
    }
  }

  public override void WorkerReached(Worker worker) {
    base.WorkerReached(worker);
    worker.CurrentState = Worker.UnitState.WorkWood;
    StartCoroutine(ReturnAfterWork(worker));
  }

  public override IEnumerator AnimFade() {
    var oldres = Level - 1;
    var newres = Level;
    ObjectLevels[oldres].gameObject.SetActive(true);

    Component[] destroyed = ((Transform)ObjectLevels[oldres]).GetComponentsInChildren(typeof(tk2dSprite), true);
    Component[] level1 = ((Transform)ObjectLevels[newres]).GetComponentsInChildren(typeof(tk2dSprite), true);

    Component[] destroyed_ = ((Transform)ObjectLevels[oldres]).GetComponentsInChildren(typeof(SpriteRenderer), true);
    Component[] level1_ = ((Transform)ObjectLevels[newres]).GetComponentsInChildren(typeof(SpriteRenderer), true);

    tk2dSprite spr = null;
    SpriteRenderer spr_ = null;
    float tmr = 0f;
    while (tmr < 1f) {
      tmr += Time.deltaTime;
      foreach (tk2dSprite sprite in destroyed) {
        spr = sprite;
        float a = 1.0f - tmr;
        Color c = spr.color;
        c.a = a;
        spr.color = c;
      }
      foreach (tk2dSprite sprite in level1) {
        spr = sprite;
        float a = tmr;
        Color c = spr.color;
        c.a = a;
        spr.color = c;
      }

      foreach (SpriteRenderer sprite in destroyed_) {
        spr_ = sprite;
        float a = 1.0f - tmr;
        Color c = spr_.color;
        c.a = a;
        spr_.color = c;
      }
      foreach (SpriteRenderer sprite in level1_) {
        spr_ = sprite;
        float a = tmr;
        Color c = spr_.color;
        c.a = a;
        spr_.color = c;
      }
      yield return null;
    }
    ObjectLevels[oldres].gameObject.SetActive(false);
  }

  public override IEnumerator ReturnAfterWork(Worker worker) {
    float tmr = 0f;
    while(tmr < TimeToUpgrade()) {
      tmr += Time.deltaTime;
      UpdateBuildProgress (tmr/TimeToUpgrade());
      yield return null;
    }
    StartCoroutine(WorkerFinished(worker));
  }

  public override IEnumerator WorkerFinished(Worker worker) {
    StartCoroutine(base.WorkerFinished(worker));
    WaitingFor = null;
    WaitASec(worker);
    Level++;
    StartCoroutine(AnimFade());
    BuildingsController.instance.UpdateSelect();
    // Reaching level 1 is the repair from broken and checks Repairman. Upgrades to level 2 or 3
    // check Modernizer.
    if (Level==1) {
      Achievements.instance.CheckRepairman();
    } else {
      Achievements.instance.CheckModernizer();
    }
    
    return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
  }

  public virtual void Update() {
    // Play or Stop is called only when the playing state disagrees with the bonus, not every
    // frame.
    if (!boostFX.isPlaying && BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)) {
      boostFX.Play();
    } else if (boostFX.isPlaying && !BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)) {
      boostFX.Stop();
    }
  }
  
  #region IResourceGenerator implementation
  public override int ResourceForGet () {
    // A broken well yields 0. Otherwise the amount comes from row Level of well_generate, indexed
    // by the water resource id.
    return Level==0?0:Economics.well_generate[Level][Resource()];
  }
  
  public override int TimeToUpgrade () {
    return _timeToUpgrade;
  }
  
  public override bool ResourceAvailable () {
    // Uses the same threshold as TotalTime, so it becomes true once UpdateState would pay out.
    return timer>=Economics.well_generate_time[Level];
  }

  /// <summary>
  /// `new` hides the base method, so this runs only through a Well-typed reference. It resets the
  /// timer and returns the amount without the bonus multiplier.
  /// </summary>
  public new int ResourceGet () {
    var res = 0;
    if (Level>0) {
      timer = 0f;
      res = Economics.well_generate[Level][Resource()];
    }
    return res;
  }

  public override float ResourceTime () {
    return timer;
  }

  public override int Resource () {
    return Economics.water();
  }
  #endregion

  public override float TotalTime () {
    return Economics.well_generate_time[Level];
  }

  public override int[] NeedToUpgrade () {
    // Returns the cost of the next level, row Level+1 of well_cost.
    return Economics.well_cost[Level + 1];
  }
  
  
}
