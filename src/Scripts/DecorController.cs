/*
 * Builds decorations by name under this component and tracks them in Decors. Add loads a tk2d
 * sprite collection, then either instantiates a prefab from Resources when the collection lacks
 * the sprite, or assembles a sprite object itself, animating plant-like names. Either way the
 * result is appended to Decors, the array that Delete, Clear and EnableColliders also work over.
 */
using System;
using UnityEngine;

[Serializable]
public class DecorsController : MonoBehaviour
{
    [NonSerialized]
    public static DecorsController instance;

    public RuntimeAnimatorController foliageController;

    public Decor[] Decors; 

    public virtual void Awake()
    {
        instance = this;
    }

    public virtual void Clear()
    {
        // Unity defers Destroy to the end of the frame, so the objects outlive the emptied array
        // briefly.
        int i = 0; int j = Decors.Length; while (i < j){ Decor dec = Decors[i]; { Destroy(dec.gameObject); }; i++; }
        Decors = new Decor[0];
    }

    public virtual Decor Add(string name, string collection)
    {
        Decor d = null;

        tk2dSpriteCollectionData cd = null;
        // Example: collection "forest" tries "forest_1366x768_SpriteCollection", then
        // "forest_SpriteCollection", then "forest", and the first that loads wins.
        cd = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>(collection + "_1366x768_SpriteCollection");
        if(!cd) cd = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>(collection + "_SpriteCollection");
        if(!cd) cd = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>(collection);
        if(!cd) 
        { 
            Debug.LogError("коллекция не найдена: " + collection); 
            return null; 
        }

        if(cd.GetSpriteIdByName(name, -1) == -1) //префабный объект
        {
            GameObject go = (GameObject)Resources.Load("Prefabs/Decors/" + name, typeof(GameObject));

            if(!go){ Debug.Log("Этот объект еще не создан"); return null; }

            // Assumes the prefab root carries a Decor component.
            d = (Decor)((GameObject)UnityEngine.Object.Instantiate(go)).GetComponent(typeof(Decor));
            d.transform.parent = transform;
            d.transform.localPosition = new Vector3(0, 0, 0);
            d.transform.localScale = new Vector3(1, 1, 1);

            // The Length > 2 check keeps Substring(1, 2) in range; for example a level name "x18"
            // yields "18", which stops every particle emitter, inactive children included.
            if(name == "decorfire" && (LevelController.instance.LevelName.Length > 2) && (LevelController.instance.LevelName.Substring(1, 2) == "18"))
            {
                    
                int i = 0; UnityEngine.Component[] c = d.GetComponentsInChildren(typeof(ParticleEmitter), true); int j = c.Length; while (i < j){ ParticleEmitter e = (ParticleEmitter)c[i]; { e.emit = false; }; i++; }
                   
            }
        }
        else
        {
            GameObject parent = new GameObject("decor_" + name);
            parent.transform.parent = transform;
            parent.transform.localPosition = new Vector3(0, 0, 0);
            parent.transform.localScale = new Vector3(1, 1, 1);

            tk2dSprite spr = null;
            // For these names the sprite sits on a child "main" while DecorIsland sits on the
            // parent, so d and the sprite are different objects.
            if(name.IndexOf("island") != -1)
            {
                GameObject go   = new GameObject("main");
                go.transform.parent = parent.transform;
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.transform.localScale = new Vector3(1, 1, 1);

                spr = (tk2dSprite)go.AddComponent(typeof(tk2dSprite));
                d   = (DecorIsland)parent.AddComponent(typeof(DecorIsland));
            }
            else
            {
                spr = (tk2dSprite)parent.AddComponent(typeof(tk2dSprite));
                d   = (Decor)parent.AddComponent(typeof(Decor));
            }

            spr.SetSprite(cd, name);

            // Case-sensitive substring matches, so any sprite name containing one of these words,
            // such as "spruce_big", gets the foliage animator.
            if( (name.IndexOf("green") != -1) || 
                (name.IndexOf("fir") != -1) || 
                (name.IndexOf("wood") != -1) || 
                (name.IndexOf("spruce") != -1) || 
                (name.IndexOf("grass") != -1) ||
                (name.IndexOf("bush") != -1)
            )
            {
                Animator animator = (Animator)parent.AddComponent(typeof(Animator));
                animator.runtimeAnimatorController = foliageController;
                // A random normalized start time from 0 to 1 starts each plant at a different
                // point of the same clip.
                animator.Play("foliage_anim", -1, UnityEngine.Random.value);
            }
        }

        d.CollectionName = collection;
        d.Name = name;

        // Contains is case-sensitive, so only names with a capital "Green" start the wind
        // coroutine, apart from the lowercase checks above.
        if(name.Contains("Green")) StartCoroutine(d.AnimWind());

        UnityScript.Lang.Array arr = new UnityScript.Lang.Array(Decors); arr.Add(d); Decors = (arr.ToBuiltin(typeof(Decor)) as Decor[]);
        return d;
    }

    public virtual void Delete(Decor decor)
    {
        if(!decor) return;

        // Removed from the list before destruction so Decors keeps no reference to a destroyed
        // object.
        UnityScript.Lang.Array arr = new UnityScript.Lang.Array(Decors); arr.Remove(decor); Decors = (arr.ToBuiltin(typeof(Decor)) as Decor[]);

        Destroy(decor.gameObject);
    }
    
    public virtual void EnableColliders(bool enable)
    {
        int i = 0; int j = Decors.Length; while (i < j){ Decor d = Decors[i]; { if(d) d.collider.enabled = enable; }; i++; }
    }
}
