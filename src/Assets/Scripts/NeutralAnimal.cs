/*
 * A clickable neutral creature whose ModelHolder keeps one child model per animal kind. The
 * CurrentAnimalType setter switches the previous model off and the new one on, so the idle loop
 * started in Initialize and the click handler always animate the current model. Initialize picks
 * the white rabbit. ClickAnim plays a per-kind clip and then runs the achievement check.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralAnimal : Building
{
    private AnimalType _currentAnimalType = AnimalType.Undefined;
    private Transform _animal;
    private Color _color;

    public NeutralAnimal() : base()
    {
    }

    public override void Awake()
    {
        base.Awake();
        // This value is only stored here; the butterfly sprites are tinted only when the color
        // setter runs.
        _color = Color.white;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Initialize()
    {
        // _animal must point at a child before the type is set, because the setter switches the
        // old model off first. The field starts as Undefined, so the assignment below is not
        // skipped.
        _animal = transform.FindChild("ModelHolder/rabbitwhite");
        CurrentAnimalType = AnimalType.RabbitWhite;
        // идлы
        StartCoroutine(RandomAnim());
    }

    public virtual Color color
    {
        get { return _color; }
        set
        {
            _color = value;
            // Passing true also collects sprites on inactive children, so the tint holds while the
            // butterfly is hidden. The rabbit and duck models are never tinted.
            foreach (SpriteRenderer sprite in
                transform.FindChild("ModelHolder/butterfly").GetComponentsInChildren(typeof(SpriteRenderer), true))
                sprite.color = _color;
        }
    }

    public virtual AnimalType CurrentAnimalType
    {
        get { return _currentAnimalType; }
        set
        {
            // Undefined matches no case, so setting it switches the current model off and then
            // straight back on.
            if (value == _currentAnimalType) return;
            _animal.active = false;
            _currentAnimalType = value;
            switch (CurrentAnimalType)
            {
                case AnimalType.RabbitWhite:
                    _animal = transform.FindChild("ModelHolder/rabbitwhite");
                    break;
                case AnimalType.RabbitGray:
                    _animal = transform.FindChild("ModelHolder/rabbitgray");
                    break;
                case AnimalType.Duck:
                    _animal = transform.FindChild("ModelHolder/duck");
                    break;
                case AnimalType.Butterfly:
                    _animal = transform.FindChild("ModelHolder/butterfly");
                    break;
            }
            _animal.active = true;
        }
    }

    public virtual IEnumerator RandomAnim()
    {
        while (true)
        {
            // Random.value lies in 0..1, so the pause is 5 to 10 seconds; for example, 0.4 gives 7
            // seconds. Only the two rabbits get an idle clip.
            yield return new WaitForSeconds(5f + Random.value*5);
            switch (CurrentAnimalType)
            {
                case AnimalType.RabbitWhite:
                    ((Animator) _animal.GetComponent(typeof (Animator))).Play("white_rabbit_anim2");
                    break;
                case AnimalType.RabbitGray:
                    ((Animator) _animal.GetComponent(typeof (Animator))).Play("rabbit_animation2");
                    break;
            }
        }
    }

    public virtual void ClickAnim()
    {
        switch (CurrentAnimalType)
        {
            case AnimalType.RabbitWhite:
                ((Animator)_animal.GetComponent(typeof(Animator))).Play("white_rabbit_onclick_anim");
                break;
            case AnimalType.RabbitGray:
                ((Animator)_animal.GetComponent(typeof(Animator))).Play("rabbit_animation_onclick");
                break;
            case AnimalType.Duck:
                ((Animator)_animal.GetComponent(typeof (Animator))).Play("duck_anim_onclick");
                break;
        }

        // This runs for every kind, including the butterfly, which has no click clip.
        Achievements.instance.CheckTreeFriends();
    }

    // animal type
    [System.Serializable]
    public enum AnimalType
    {
        Undefined,
        RabbitWhite,
        RabbitGray,
        Duck,
        Butterfly
    };
}
