/*
 * Decor that sways two reeds, main/v1 and main/v2, by up to 5 degrees about z.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DecorRush : Decor {
    
    public DecorRush() {
    }
    
    public virtual void Start() {
        StartCoroutine_Auto(Anim());
    }
    
    /// <summary>
    /// Speeds 1 and 0.7 give periods of about 6.3 s and 9 s, so the two reeds drift in and out of
    /// step. There is no random phase, so every rush instance sways in sync.
    /// </summary>
    public virtual IEnumerator Anim() {
        Transform v1 = transform.FindChild("main/v1");
        Transform v2 = transform.FindChild("main/v2");
        while (true) {
            float a1 = (Mathf.Sin((Time.realtimeSinceStartup * 1)) * 5);
            Vector3 angles1 = v1.eulerAngles;
            angles1.z = a1;
            v1.eulerAngles = angles1;
            float a2 = (Mathf.Sin((Time.realtimeSinceStartup * 0.7f)) * 5);
            Vector3 angles2 = v2.eulerAngles;
            angles2.z = a2;
            v2.eulerAngles = angles2;
            yield return null;
        }
    }
}
