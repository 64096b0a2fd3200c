/*
 * Decor whose first child bobs up and down forever, following a sine of real time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DecorIsland : Decor {
    
    public DecorIsland() {
    }
    
    public virtual void Start() {
        StartCoroutine_Auto(Anim());
    }
    
    /// <summary>
    /// Each island picks its own phase (0..100), speed (0.5..1.5) and amplitude (3..7 units), so
    /// islands drift out of step. Only the child's local y changes.
    /// </summary>
    public virtual IEnumerator Anim() {
        Transform target = transform.GetChild(0);
        float start = Random.value * 100;
        float speed = 0.5f + Random.value;
        float amp = 3 + Random.value * 4;
        while (true) {
            Vector3 position = target.localPosition;
            float v = Mathf.Sin((Time.realtimeSinceStartup + start) * speed) * amp;
            position.y = v;
            target.localPosition = position;
            yield return null;
        }
    }
}
