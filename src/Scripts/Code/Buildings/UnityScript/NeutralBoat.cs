/*
 * A neutral boat repaired in stages. A worker's turn lasts five seconds and raises Level by one,
 * cross-fading the previous stage object into the next. Aerin's turn lasts one second, raises
 * Level and takes a sail from the inventory. Levels index ObjectLevels. WorkerReached starts
 * ReturnAfterWork, which drives the progress bar and then starts WorkerFinished, which raises
 * Level before AnimFade reads it.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class NeutralBoat : Building, INeutral
{
    public NeutralBoat()
    {
    }

    public override void Initialize()
    {
        base.AccessLevels = new int[] { 0, 1, 2 };
        UnityEngine.Transform broken = base.transform.FindChild("Broken");
        UnityEngine.Transform worked = base.transform.FindChild("Worked");
        UnityEngine.Transform sail = base.transform.FindChild("Sail");
        // The array order decides what each level shows: 0 is Broken, 1 is Worked and 2 is Sail.
        base.ObjectLevels = new UnityEngine.Transform[] { broken, worked, sail };
        base.Level = 0;
        base.LevelMax = base.MaxAccessLevels;
    }

    public override IEnumerator AnimFade()
    {
        // This runs after Level has been raised, so the fade goes from the object at Level - 1 to
        // the one at Level. At Level 0 the old index would be -1, so at least one rise must come
        // first.
        int oldLevel = this.Level - 1;
        int newLevel = this.Level;
        // The old stage object is made active so its sprites stay visible while they fade out.
        this.ObjectLevels[oldLevel].active = true;
        UnityEngine.Component[] oldSprites = this.ObjectLevels[oldLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        UnityEngine.Component[] newSprites = this.ObjectLevels[newLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        // Both tk2d sprites and Unity sprite renderers are collected, inactive children included,
        // so visuals of either kind are faded.
        UnityEngine.Component[] oldRenderers = this.ObjectLevels[oldLevel].GetComponentsInChildren(typeof(UnityEngine.SpriteRenderer), true);
        UnityEngine.Component[] newRenderers = this.ObjectLevels[newLevel].GetComponentsInChildren(typeof(UnityEngine.SpriteRenderer), true);
        tk2dSprite sprite = null;
        UnityEngine.SpriteRenderer spriteRenderer = null;
        float timer = 0f;
        // Over one second, old alphas go to 1 - timer and new alphas go to timer. At timer 0.25,
        // old sprites are at 0.75 alpha and new ones at 0.25.
        while (timer < 1f)
        {
            timer += UnityEngine.Time.deltaTime;
            IEnumerator oldSpriteEnumerator = oldSprites.GetEnumerator();
            while (oldSpriteEnumerator.MoveNext())
            {
                object current = oldSpriteEnumerator.Current;
                // Elements that are not already of the target type are coerced at runtime before
                // the cast.
                if (!(current is tk2dSprite))
                {
                    current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(tk2dSprite));
                }
                sprite = (tk2dSprite)current;
                UnityEngine.Color color = sprite.color;
                color.a = 1f - timer;
                sprite.color = color;
            }
            IEnumerator newSpriteEnumerator = newSprites.GetEnumerator();
            while (newSpriteEnumerator.MoveNext())
            {
                object current = newSpriteEnumerator.Current;
                if (!(current is tk2dSprite))
                {
                    current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(tk2dSprite));
                }
                sprite = (tk2dSprite)current;
                UnityEngine.Color color = sprite.color;
                color.a = timer;
                sprite.color = color;
            }
            IEnumerator oldRendererEnumerator = oldRenderers.GetEnumerator();
            while (oldRendererEnumerator.MoveNext())
            {
                object current = oldRendererEnumerator.Current;
                if (!(current is UnityEngine.SpriteRenderer))
                {
                    current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.SpriteRenderer));
                }
                spriteRenderer = (UnityEngine.SpriteRenderer)current;
                UnityEngine.Color color = spriteRenderer.color;
                color.a = 1f - timer;
                spriteRenderer.color = color;
            }
            IEnumerator newRendererEnumerator = newRenderers.GetEnumerator();
            while (newRendererEnumerator.MoveNext())
            {
                object current = newRendererEnumerator.Current;
                if (!(current is UnityEngine.SpriteRenderer))
                {
                    current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.SpriteRenderer));
                }
                spriteRenderer = (UnityEngine.SpriteRenderer)current;
                UnityEngine.Color color = spriteRenderer.color;
                color.a = timer;
                spriteRenderer.color = color;
            }
            yield return null;
        }
        // The previous stage is hidden once the fade ends, leaving only the new stage shown.
        this.ObjectLevels[oldLevel].active = false;
    }

    public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);
        worker.CurrentState = Worker.UnitState.WorkWood;
        this.StartCoroutine_Auto(this.ReturnAfterWork(worker));
    }

    public override IEnumerator ReturnAfterWork(Worker worker)
    {
        float timer = 0f;
        while (timer < (float)this.TimeToUpgrade())
        {
            timer += UnityEngine.Time.deltaTime;
            base.UpdateProgress(timer / ((float)this.TimeToUpgrade()));
            yield return null;
        }
        // WorkerFinished is not an iterator, so its body runs as soon as it is called here.
        this.StartCoroutine_Auto(this.WorkerFinished(worker));
    }

    public override IEnumerator WorkerFinished(Worker worker)
    {
        this.StartCoroutine_Auto(base.WorkerFinished(worker));
        base.WaitingFor = null;
        base.WaitASec(worker);
        // Level rises before AnimFade starts, because the fade reads Level to pick the old and new
        // objects.
        base.Level = base.Level + 1;
        this.StartCoroutine_Auto(this.AnimFade());
        Achievements.instance.CheckRepairman();
        // The empty enumerator lets this method be started as a coroutine that ends at once.
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Work;
        this.StartCoroutine_Auto(this.ReturnAfterWork());
    }

    public override IEnumerator ReturnAfterWork()
    {
        float timer = 0f;
        // Aerin's turn takes a fixed one second, independent of TimeToUpgrade.
        while (timer < 1f)
        {
            timer += UnityEngine.Time.deltaTime;
            base.UpdateProgress(timer / 1f);
            yield return null;
        }
        this.AerinFinished();
    }

    public override void AerinFinished()
    {
        base.AerinFinished();
        // This path raises Level without starting AnimFade, so no cross-fade plays.
        base.Level = base.Level + 1;
        Inventory.instance.Del("sail");
    }

    public override int TimeToUpgrade()
    {
        return 5;
    }

    public override int[] NeedToUpgrade()
    {
        // Only level 0 has a cost, the array {10, 10, 0, 10}; every other level gets four zeros.
        return this.Level != 0 ? new int[4] : new int[]
        {
            10,
            10,
            0,
            10
        };
    }
}
