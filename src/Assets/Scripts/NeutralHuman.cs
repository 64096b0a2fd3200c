/*
 * A clickable neutral person that keeps one child model per kind under ModelHolder. The
 * CurrentHumanType setter switches the previous model off and the new one on. Initialize marks the
 * object as a 3D model and starts as the man. ClickAnim plays a greeting on whichever model is
 * current.
 */
using UnityEngine;

[System.Serializable]
public class NeutralHuman : Building
{
    private HumanType _currentHumanType = HumanType.Undefined;
    private Transform _human;

    public NeutralHuman()
        : base()
    {
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Initialize()
    {
        Model3d = true;
        // This is set before the type so the setter has a model to switch off. The type starts as
        // Undefined, so the next assignment runs.
        _human = transform.FindChild("ModelHolder/man");
        CurrentHumanType = HumanType.Man;
    }

    public virtual HumanType CurrentHumanType
    {
        get { return _currentHumanType; }
        set
        {
            // Setting Undefined matches no case, so the previous model is switched off and then
            // back on.
            if (value == _currentHumanType) return;
            _human.active = false;
            _currentHumanType = value;
            switch (CurrentHumanType)
            {
                case HumanType.Man:
                    _human = transform.FindChild("ModelHolder/man");
                    break;
                case HumanType.Woman:
                    _human = transform.FindChild("ModelHolder/woman");
                    break;
                case HumanType.Gnom:
                    _human = transform.FindChild("ModelHolder/gnome");
                    break;
                case HumanType.Winter:
                    _human = transform.FindChild("ModelHolder/man_winter");
                    break;
                case HumanType.Jungle:
                    _human = transform.FindChild("ModelHolder/man_jungle");
                    break;
                case HumanType.Shaman:
                    _human = transform.FindChild("ModelHolder/shaman");
                    break;
                case HumanType.Pirate:
                    _human = transform.FindChild("ModelHolder/pirate");
                    break;
                case HumanType.PirateCaptain:
                    _human = transform.FindChild("ModelHolder/pirate_captain");
                    break;
            }
            _human.active = true;
        }
    }

    public virtual void ClickAnim()
    {
        HumanType human = CurrentHumanType;
        // The gnome gets no greeting; every other kind plays the hello state on its Animator.
        if (human == HumanType.Gnom)
            return;
        ((Animator)_human.GetComponent(typeof(Animator))).Play("hello");
    }

    // human type
    [System.Serializable]
    public enum HumanType
    {
        Undefined,
        Man,
        Woman, // не используется
        Gnom,
        Winter,
        Jungle,
        Shaman,
        Pirate,
        PirateCaptain
    };
}
