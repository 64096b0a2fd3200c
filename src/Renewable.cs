/*
 * An altar that yields one resource kind and refills over time. Level 1 means a charge is ready
 * and Level 0 means it was taken. UpdateState counts the timer up while the altar is empty, and
 * Renew restores Level 1 once the timer reaches the generation time. A worker that reaches the
 * altar takes the charge through ResourceGet and heads to the main building, and the altar stays
 * in place. UpdateLevelState drives the icon fade, the animators and the particles.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Renewable : Building, IResourcePostament
{
    private float timer;
    private bool animating;
    /// <summary>
    /// -1 means no kind, so the SetResourceType(0) call in Initialize is not skipped and sets the
    /// icons.
    /// </summary>
    private int _resource = -1;
    private int renewHash;
    private int testHash;
    private int renewable_generate_time = 40;

    private Animator animator; // для чар контроля анимации алтаря resource_worked.controller
    private Animator animator_fx; // для чар контроля анимации эффекта алтаря resource_renew_fx
    private Worker saveWorkserForTutorial;

    public Renewable()
        : base()
    {
    }

    public virtual void saveWorker(Worker worker)
    {
        saveWorkserForTutorial = worker;
    }

    /// <summary>
    /// Only the worker saved by the last collection here triggers this tutorial step, and it does
    /// so once because the reference is then cleared.
    /// </summary>
    public virtual void WorkerBringResource(Worker worker)
    {
        if(saveWorkserForTutorial == worker) {            
            saveWorkserForTutorial = null;
            Tutorial.instance.ShowL01_3();
        }
    }

    public override System.Object genTime
    {
        get { return renewable_generate_time; }
        // The setter unboxes to int, so a boxed value of any other type, such as a float, throws
        // InvalidCastException.
        set { renewable_generate_time = (int)value; }
    }

    // запустить/остановить анимацию для алтаря и эффекта
    public virtual System.Collections.IEnumerator animKostil(bool b)
    {
        // The animator bools are set one frame after the call, not at once.
        yield return null;
        if (b) t1(); else t2();
    }

    public virtual void t1()
    {
        // The altar light and the effect always get opposite values of the same renew parameter.
        animator.SetBool(renewHash, true);
        animator_fx.SetBool(renewHash, false);
    }
    public virtual void t2()
    {
        animator.SetBool(renewHash, false);
        animator_fx.SetBool(renewHash, true);
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Awake()
    {
        base.Awake();
        animator = ((Animator)transform.FindChild("Worked/elven_altar_light").GetComponent(typeof(Animator)));
        animator_fx = ((Animator)transform.FindChild("altar_time_effect_parent").GetComponent(typeof(Animator)));
        renewHash = Animator.StringToHash("renew");
    }

    public override void Initialize()
    {
        AccessLevels = new[] { 0, 1 };

        Transform zero = transform.FindChild("Broken");
        Transform one = transform.FindChild("Worked");

        ObjectLevels = new[] { one, one, null, null };
        SetResourceType(0);
        // Starting the timer at the full generation time makes ResourceAvailable true from the
        // start, matching Level 1.
        timer = System.Convert.ToSingle(genTime);
        Level = 1;
        LevelMax = 1;
    }

    public override void UpdateSelect()
    {
        base.UpdateSelect();

        // fix crash bug
        if (EditorController.EditMode)
            return;

        if (!iUI.instance.LevelLoaded) return;

        if (Tutorial.instance.show)
        {
            if (Tutorial.instance.current == "ShowL01_1")
            {
                ReachableType t = TryReach();
                // Any result other than nopath moves the tutorial from step L01_1 to L01_2.
                if (t != ReachableType.nopath)
                {
                    Tutorial.instance.ShowL01_2();
                }
            }
        }
    }

    public override void UpdateLevelState()
    {
        base.UpdateLevelState();

        // The resource icon fades in when a charge is ready and fades out when the charge has been
        // taken.
        StartCoroutine(AnimFade(Level == 1));

        if (animator)
            StartCoroutine(animKostil(Level == 1));

        // play sound
        if (Level == 1)
        {
            if (iUI.instance.LevelLoaded) bgMusic.inst.play("renew"); // свет горит
            ((ParticleSystem)transform.FindChild("altar_time_effect_parent/altar_particles_cycle").GetComponent(typeof(ParticleSystem))).Stop();
            ((ParticleSystem)transform.FindChild("altar_time_effect_parent/altar_particles_stop").GetComponent(typeof(ParticleSystem))).Play();
            ((ParticleSystem)transform.FindChild("altar_time_effect_parent/altar_particles_stop2").GetComponent(typeof(ParticleSystem))).Play();
        }
        else((ParticleSystem)transform.FindChild("altar_time_effect_parent/altar_particles_cycle").GetComponent(typeof(ParticleSystem))).Play();
    }

    public virtual System.Collections.IEnumerator AnimFade(bool fadein)
    {
        // Clearing the flag lets a fade already running, which checks the flag every frame, leave
        // its loop.
        if (animating)
        {
            animating = false;
            yield return null;
        }

        animating = true;
        tk2dSprite spr = (tk2dSprite)(transform.FindChild("Worked/resource")).GetComponent(typeof(tk2dSprite));
        float tmr = 0;
        if (fadein) spr.active = true;
        while (tmr < 1 && animating)
        {
            tmr += Time.deltaTime;

            Color sprColor = spr.color;
            // tmr counts seconds, so the fade takes about one second; for example, alpha is 0.5
            // after half a second.
            if (fadein) sprColor.a = tmr; else sprColor.a = 1 - tmr;
            spr.color = sprColor;
            yield return null;
        }
        // An interrupted fade-out does not hide the sprite.
        if (!fadein && animating) spr.active = false;
        animating = false;
    }

    public override void UpdateState()
    {
        if (Level == 1) return;

        // For example, with 40 seconds, once the timer reaches 40 the next call runs Renew, which
        // clamps the timer to 40 and restores Level 1.
        if (timer < renewable_generate_time)
            timer += Time.deltaTime;
        else
            Renew(); // обновление ресурса
    }

    public virtual void Renew()
    {
        timer = renewable_generate_time;
        Level = 1;
    }

    public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);
        StartCoroutine(WorkerFinished(worker));
    }

    public override System.Collections.IEnumerator WorkerFinished(Worker worker)
    {
        StartCoroutine(base.WorkerFinished(worker));
        WaitingFor = null;
        // The result is read once and reused, because ResourceGet empties the altar and a second
        // call would return all zeros.
        int[] res = ResourceGet();
        worker.BringResourceAmount = res;
        worker.CurrentState = Worker.UnitState.GoBackWithItem;
        worker.Run(BuildingsController.instance.GetMainBuilding());
        Achievements.instance.IncResources(res);
        saveWorker(worker);
        yield break;
    }

    public override int ResourceForGet()
    {
        return Economics.renewable_generate;
    }

    public override bool ResourceAvailable()
    {
        return timer >= renewable_generate_time;
    }

    public override int[] ResourceGet()
    {
        int[] res = new int[4];
        // When the altar is empty, the array stays all zeros. With kind 2 and a full altar, res
        // becomes {0,0,g,0}, where g is Economics.renewable_generate, and the timer restarts from
        // 0.
        if (Level != 0)
        {
            res[GetResourceType()] = Economics.renewable_generate;
            timer = 0;
            Level = 0;
        }
        return res;
    }

    public override float ResourceTime()
    {
        return timer;
    }

    public override int GetResourceType()
    {
        return _resource;
    }

    public override void SetResourceType(int value)
    {
        if (value == _resource)
            return;

        _resource = value;
        string img = null;
        // Kinds 0 to 3 map to the tree, food, crystal and water icons; the highlight sprite uses
        // the same name with "_hl" added.
        switch (_resource)
        {
            case 0:
                img = "res_tree";
                break;
            case 1:
                img = "res_food";
                break;
            case 2:
                img = "res_crystall";
                break;
            case 3:
                img = "res_water";
                break;
        }

        ((tk2dSprite)transform.FindChild("Worked/resource").GetComponent(typeof(tk2dSprite))).SetSprite(img);
        ((tk2dSprite)transform.FindChild("Worked/hl").GetComponent(typeof(tk2dSprite))).SetSprite(img + "_hl");
    }
}
