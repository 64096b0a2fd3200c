/*
 * A neutral building whose child sprite "1", once index is set between 1 and 24, fades in and out
 * on a six-second cycle. Delete collects it only while it is visible enough. It marks the morph as
 * found in CEController.MorphObjects, then fades it out and removes it through
 * BuildingsController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class CEMorph : Building, INeutral
{
    /// <summary>
    /// Starts at -1 so that Awake's assignment of 0 counts as a change.
    /// </summary>
    int _index = -1;
    tk2dSprite spr;
    Transform[] tt = new Transform[0];

    public override void Awake()
    {
        base.Awake();
        tt = tt.Concat(new Transform[] { transform.FindChild("1") }).ToArray();
        index = 0;
        StartCoroutine(Anim());
    }

    public virtual IEnumerator Anim()
    {
        float tmr = 0;
        bool show = true;
        while (true)
        {
            tmr += Time.deltaTime;
            if (tmr > 6)
            {
                show = !show;
                tmr -= 6;
            }
            if (spr)
            {
                Color c = spr.color;
                // Lerping over tmr gives a one-second fade at the start of each six-second phase,
                // then the alpha holds.
                c.a = Mathf.Lerp(show ? 0 : 1, show ? 1 : 0, tmr);
                spr.color = c;
            }
            yield return null;
        }
    }

    public virtual int index
    {
        get { return _index; }
        set
        {
            if (_index == value) return;
            _index = value;
            // Index 0 and values above 24 leave spr unset, so Anim does not fade anything.
            if (_index == 0) return;
            if (_index > 24) return;
            Transform t = tt[0];
            spr = (tk2dSprite)t.GetComponent(typeof(tk2dSprite));
        }
    }
    
    public virtual IEnumerator Delete()
    {
        // Below alpha 0.1 the morph counts as hidden and the call does nothing.
        if (spr.color.a >= 0.1f)
        {
            // index is one-based against MorphObjects, so index 1 marks slot 0.
            CEController.instance.MorphObjects[index - 1] = true;
            // Stops Anim so it cannot override the fade-out.
            StopAllCoroutines();
            iUI.instance.ShowInfoMorph(index);
            {
                Color c = spr.color;
                c.a = 1;
                spr.color = c;
            }
            BuildingsController.instance.AnimBulk(this);
            float tmr = 0;
            while (tmr < 1)
            {
                tmr += Time.deltaTime;
                {
                    Color c = spr.color;
                    c.a = Mathf.Lerp(1, 0, tmr);
                    spr.color = c;
                }
                yield return null;
            }
            BuildingsController.instance.Delete(this, true);
            Achievements.instance.CheckEye();
        }
    }
}
