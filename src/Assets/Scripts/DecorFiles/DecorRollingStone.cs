/*
 * Decor that sways its "main/bush" child about the z axis.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DecorRollingStone : Decor {
    
    public DecorRollingStone() {
    }
    
    public virtual void Start() {
        StartCoroutine_Auto(Anim());
    }
    
    /// <summary>
    /// Each frame, ang moves toward a sine of up to 5 degrees by a fraction deltaTime of the gap,
    /// e.g. 2% at 0.02 s. The sway therefore starts at 0 and lags behind the sine.
    /// </summary>
    public virtual IEnumerator Anim() {
        Transform target = transform.FindChild("main/bush");
        float ang = (float) 0;
        while (true) {
            ang = Mathf.Lerp(ang, Mathf.Sin(Time.realtimeSinceStartup * 1) * 5, Time.deltaTime);
            Vector3 angles = target.eulerAngles;
            angles.z = ang;
            target.eulerAngles = angles;
            yield return null;
        }
    }
}
