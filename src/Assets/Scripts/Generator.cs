/*
 * Once the building is repaired (Level above 0), UpdateState adds frame time until it reaches
 * TotalTime. It then passes ResourceForGet of its Resource to UIAnim.ResourceFly, doubled while
 * the incgenerate bonus is active, and restarts the count. Subclasses supply three tables indexed
 * by level: Cost, read at Level + 1; Generate, indexed by level and then by resource; and
 * GenerateTime, the cycle length per level. Update only keeps the boost particle effect in step
 * with that bonus.
 */
using UnityEngine;
using System.Collections;

// Sawmill, Farm and Mine: a repaired building that generates its resource, like Well, from its own Economics tables
[System.Serializable]
public abstract class Generator : Workplace, INeutral, IResourceGenerator {
  private float timer = 0f;
  private ParticleSystem boostFX;

  public abstract int[][] Cost ();
  public abstract int[][] Generate ();
  public abstract int[] GenerateTime ();

  public override void Start() {
    base.Start();
    boostFX = (ParticleSystem) this.transform.FindChild("improve_buldings_bonus_effect").GetComponent(typeof(ParticleSystem));
  }

  public override void Initialize () {
    SetLevels("Broken", "Worked1", "Worked2", "Worked3");
  }

  public override void UpdateState () {
    if(Level != 0) {
      if(timer >= TotalTime()) {
        // Any time past TotalTime is dropped, so a long frame does not carry into the next cycle.
        timer = 0f;
        int multiply = 1;
        if(BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)) {
          multiply = 2;
        }
        UIAnim.instance.ResourceFly(true, Resource(), ResourceForGet() * multiply, this);
        BuildingsController.instance.UpdateSelect();
      } else {
        timer += Time.deltaTime;
      }
    }
  }

  public virtual void Update() {
    if (!boostFX.isPlaying && BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)) {
      boostFX.Play();
    } else if (boostFX.isPlaying && !BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)) {
      boostFX.Stop();
    }
  }

  public override int ResourceForGet () {
    // At Level 2 this reads Generate()[2][Resource()]; a broken building yields 0.
    return Level==0?0:Generate()[Level][Resource()];
  }

  public override float ResourceTime () {
    return timer;
  }

  public override float TotalTime () {
    return GenerateTime()[Level];
  }

  public override int[] NeedToUpgrade () {
    return Cost()[Level + 1];
  }
}
