/*
 * Runs a neutral building with three visual stages that Aerin upgrades by working on it.
 * AerinReached sets Aerin to Work and starts a timed coroutine that reports progress. When it
 * ends, AerinFinished stops the stage-0 bubbles, raises Level and starts AnimFade, which
 * cross-fades the old stage's sprites into the new one's.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralSulfur : Building, INeutral {
    // Use this for initialization
    public override void Start() {
        base.Start();
    }

    //--------------------------------------------------
    public override void Initialize() {
        AccessLevels = new[] { 0, 1, 2 };

        // Stage objects are found by child name, and AnimFade indexes this array by Level, so its
        // order must follow the level order.
        var level0 = transform.FindChild("Level0");
        var level1 = transform.FindChild("Level1");
        var level2 = transform.FindChild("Level2");
        ObjectLevels = new[] { level0, level1, level2 };
        Level = 0;
        LevelMax = MaxAccessLevels;
    }

    //--------------------------------------------------
    public override void AerinReached() {
        base.AerinReached();

        var _aerin = UnitsController.instance.MyAerin;
        _aerin.CurrentState = Aerin.UnitState.Work;

        // Can action
        StartCoroutine(ReturnAfterWork());
    }

    public override IEnumerator ReturnAfterWork() {
        float tmr = 0;
        // The work lasts one second less than TimeToUpgrade: with 4 that is 3 seconds, and at 1.5
        // seconds the progress passed on is 1.5 / 3 = 0.5.
        while (tmr < this.TimeToUpgrade() - 1) {
            tmr += Time.deltaTime;
            UpdateProgress(tmr / (this.TimeToUpgrade() - 1));
            yield return null;
        }

        this.AerinFinished();
    }

    public override IEnumerator AnimFade() {
        // Reads the Level that AerinFinished has just incremented, so Level must be at least 1
        // here or index -1 throws; the outgoing stage object is switched back on so it stays
        // visible while it fades.
        var currLevel = Level - 1;
        var newLevel = Level;
        ObjectLevels[currLevel].active = true;

        // Passing true also collects sprites on inactive children, so sprites on objects that are
        // still off get their alpha set too.
        var broken = ObjectLevels[currLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        var worked = ObjectLevels[newLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        var broken_ = ObjectLevels[currLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
        var worked_ = ObjectLevels[newLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);

        tk2dSprite spr = null;
        SpriteRenderer spr_ = null;
        float tmr = 0;
        while (tmr < 1) {
            tmr += Time.deltaTime;

            foreach (tk2dSprite brokenSprite in broken) {
                spr = brokenSprite;
                spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, 1 - tmr);
            }
            foreach (tk2dSprite workedSprite in worked) {
                spr = workedSprite;
                spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, tmr);
            }
            foreach (SpriteRenderer brokenRenderer in broken_) {
                spr_ = brokenRenderer;
                spr_.color = new Color(spr_.color.r, spr_.color.g, spr_.color.b, 1 - tmr);
            }
            foreach (SpriteRenderer workedRenderer in worked_) {
                spr_ = workedRenderer;
                spr_.color = new Color(spr_.color.r, spr_.color.g, spr_.color.b, tmr);
            }

            yield return null;
        }

        ObjectLevels[currLevel].active = false;
    }

    public override void AerinFinished() {
        base.AerinFinished();

        BuildingsController.instance.UpdateSelect();

        // The bubbles live under the stage-0 object and are stopped on every finish, whatever the
        // current level.
        var bubbles = (ParticleSystem)this.transform.FindChild("Level0/bubble").GetComponent(typeof(ParticleSystem));
        bubbles.Stop();

        Level++;
        StartCoroutine(AnimFade());
    }

    public override int TimeToUpgrade() {
        return 4;
    }

    public override int[] NeedToUpgrade() {
        // Stage 0 needs 20 in the fourth slot, stage 1 needs nothing, and any higher level returns
        // null.
        if (Level == 0) {
            return new[] { 0, 0, 0, 20 };
        }
        if (Level == 1) {
            return new int[4];
        }

        return null;
    }
}
