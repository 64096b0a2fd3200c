/*
 * A blocker cleared by the Aerin unit. Initialize spawns a target icon under the "icons" child and
 * starts at level 0. AerinReached puts Aerin into Speak and runs ReturnAfterWork, which reports
 * progress every frame for TimeToRemove seconds and then calls AerinFinished to move the blocker
 * to level 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BlockerAnt2 : Building, IBlocker {

  private int _timeToRemove;
  

  public override void Initialize() {
    Transform icons = transform.FindChild("icons");
    icon_pers_anim image_anim = null;
    Transform trans = null;

    trans = ((GameObject)Object.Instantiate (iUI.instance.icon_pers)).transform;
    trans.parent = icons;
    trans.localPosition = new Vector3(0,0,0);
    image_anim = (icon_pers_anim)trans.GetComponent (typeof(icon_pers_anim));
    image_anim.SetAerin ();
    image_anim.SetTargetIcon ();

    Model3d = true;
    AccessLevels = new int[] {0, 1};

    Level = 0;
  }

  public override void UpdateLevelState () {
    base.UpdateLevelState();
  }



  public override void AerinReached(){
    base.AerinReached();
    Aerin aerin = UnitsController.instance.MyAerin;
    aerin.CurrentState = Aerin.UnitState.Speak;
    StartCoroutine(ReturnAfterWork());

  }
  
  public override IEnumerator ReturnAfterWork() {

    float tmr = 0f;
    while(tmr < TimeToRemove()) {
      tmr += Time.deltaTime;
      // Progress is elapsed time over 4 seconds, so 2 s gives 0.5. The loop checks before it adds,
      // so the last frame can report slightly above 1.
      UpdateProgress (tmr/TimeToRemove());
      yield return null;
    }

    AerinFinished();
  }

  public override void AerinFinished(){
    base.AerinFinished();
    Level = 1;

  }


  public override int TimeToRemove () {
    return 4;
  }

  public override int[] NeedToRemove () {
    return new int[] { 0, 8, 12, 0};
  }

  
  
}
