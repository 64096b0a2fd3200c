/*
 * Decor subtype that adds only an empty Start.
 */
using UnityEngine;

[System.Serializable]
public class DecorFire : Decor {
    
    public DecorFire() {
    }
    
    public virtual void Start() {
    }
}
