/*
 * Decor made of named parts. Awake collects the direct children of a "main" child into elements
 * and activates them, and getName and setName read or switch a part's active state by name.
 */
using UnityEngine;

[System.Serializable]
public class DecorComplex : Decor {
    public Transform[] elements;
    
    public DecorComplex() {
    }
    
    public override void Awake() {
        base.Awake();
        elements = (Transform[]) new Transform[0];
        Transform main = transform.FindChild("main");
        // Without a "main" child, elements stays empty, so names is empty and getName returns
        // false.
        if (!(bool) ((Object) main)) {
            return;
        }
        foreach (Transform e in main) {
            elements = (Transform[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), elements, new Transform[] {e});
            e.gameObject.active = true;
        }
    }
    
    public virtual string[] names {
        get {
            string[] result = new string[0];
            foreach (Transform e in elements) {
                result = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), result, new string[] {e.name});
            }
            return result;
        }
    }
    
    /// <summary>
    /// Only the first element with a matching name counts; an unknown name gives false.
    /// </summary>
    public virtual bool getName(string name) {
        foreach (Transform e in elements) {
            if (e.name == name) {
                return e.gameObject.active;
            }
        }
        return false;
    }
    
    public virtual void setName(string name, bool v) {
        foreach (Transform e in elements) {
            if (e.name == name) {
                e.gameObject.active = v;
                break;
            }
        }
    }
}
