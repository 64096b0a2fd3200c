/*
 * A bridge that workers repair from level 0 ("Broken") to level 1 ("Worked"). A worker that
 * arrives is set to WorkWood, and ReturnAfterWork fills progress for 4 seconds. WorkerFinished
 * then raises Level and cross-fades the old child into the new one. BigdridgeType separately picks
 * which of four part variants is shown inside both level objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BlockerBigBridge : Building, INeutral {
  
  private int _timeToUpgrade = 0;

  private int _bigdridgetype = 0;
  
  public override void Start() {
    base.Start();
  }
  
  /// <summary>
  /// The setter activates only the partN pair matching the value, in both Broken and Worked, and
  /// hides the other three. A value outside 0–3 hides all four. All eight children must exist or
  /// FindChild returns null.
  /// </summary>
  public virtual int BigdridgeType
  {
    get
    {
      return _bigdridgetype;
    }
    set
    {
      _bigdridgetype = value;

      transform.FindChild("Broken/part0").gameObject.SetActive(_bigdridgetype==0);
      transform.FindChild("Worked/part0").gameObject.SetActive(_bigdridgetype==0);

      transform.FindChild("Broken/part1").gameObject.SetActive(_bigdridgetype==1);
      transform.FindChild("Worked/part1").gameObject.SetActive(_bigdridgetype==1);

      transform.FindChild("Broken/part2").gameObject.SetActive(_bigdridgetype==2);
      transform.FindChild("Worked/part2").gameObject.SetActive(_bigdridgetype==2);

      transform.FindChild("Broken/part3").gameObject.SetActive(_bigdridgetype==3);
      transform.FindChild("Worked/part3").gameObject.SetActive(_bigdridgetype==3);


    }
  }

  public override void Initialize () {
    AccessLevels = new int[] {0, 1};
    
    Transform t0 = transform.FindChild("Broken");
    Transform t1 = transform.FindChild("Worked");
    ObjectLevels = new Transform[] { t0, t1 };
    Level = 0;
    LevelMax = MaxAccessLevels;
    
    
    _timeToUpgrade = 4;
  }
  
  public override void WorkerReached(Worker worker) {
    base.WorkerReached(worker);
    worker.CurrentState = Worker.UnitState.WorkWood;
    StartCoroutine(ReturnAfterWork(worker));
  }

  public override IEnumerator AnimFade() {
    // Level must already be raised and at least 1, because the old object is read at Level-1. The
    // old object is re-enabled so it can visibly fade out over the new one.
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
    // Over about one second, alpha of the old level's sprites goes 1→0 while the new level's goes
    // 0→1, for both tk2dSprite and SpriteRenderer. tmr can pass 1 on the last frame before the old
    // object is disabled.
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
      UpdateProgress (tmr/TimeToUpgrade());
      yield return null;
    }
    StartCoroutine(WorkerFinished(worker));
  }

  public override IEnumerator WorkerFinished(Worker worker) {
    // No yield appears, so this body runs at once when called; the returned empty enumerator only
    // satisfies StartCoroutine.
    StartCoroutine(base.WorkerFinished(worker));
    WaitingFor = null;
    worker.WaitASec();
    // Level is raised before AnimFade starts, since AnimFade reads both Level-1 and Level.
    Level++;
    StartCoroutine(AnimFade());
    BuildingsController.instance.UpdateSelect();
    return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
  }

  public override int TimeToUpgrade () {
    return _timeToUpgrade;
  }

  public override int[] NeedToUpgrade () {
    // Repair costs 10 of the first resource slot at level 0. Once repaired it returns null.
    return Level==0?new int[] { 10, 0, 0, 0}:null;
  }
  
  
}
