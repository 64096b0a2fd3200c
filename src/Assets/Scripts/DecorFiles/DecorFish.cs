/*
 * Decor that plays its first child's decorFishAnimation from a random point in the clip, so the
 * fish start out of step.
 */
using UnityEngine;

[System.Serializable]
public class DecorFish : Decor {
    
    public DecorFish() {
    }
    
    public virtual void Start() {
        Animation anim = (Animation) ((Component) transform.GetChild(0)).GetComponent(typeof(Animation));
        anim["decorFishAnimation"].time = Random.value * anim["decorFishAnimation"].length;
        anim.Play("decorFishAnimation");
    }
}
