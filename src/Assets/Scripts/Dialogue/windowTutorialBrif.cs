/*
 * Tutorial briefing window. clickManager is locked to this window's transform on Show and unlocked
 * on Hide or OK, and OK closes the tutorial once the hide completes.
 */
using UnityEngine;
using System;

[Serializable]
public class windowTutorialBrif : ui_window {
    [NonSerialized]
    public static windowTutorialBrif instance;

    public override void Awake() {
        instance = this;
    }

    public override void Start() {
        ((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = _ => Ok();
    }

    public override void Show() {
        clickManager.instance.Lock(transform);
        base.Show();
    }

    public override void Hide() {
        clickManager.instance.Unlock();
        base.Hide();
    }

    public override void Ok() {
        clickManager.instance.Unlock();
        // Tutorial.Close runs only as the hide callback, not before.
        Hide( () => Tutorial.instance.Close() );
    }
}
