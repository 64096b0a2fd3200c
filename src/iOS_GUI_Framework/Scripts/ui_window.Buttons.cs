using UnityEngine;
using System.Collections;

public partial class ui_window : MonoBehaviour
{
    // a window wakes closed (its state starts as WindowState.closed): the "window" part shows only from Show on
    public virtual void Awake()
    {
        // This is skipped outside play mode, so the scene is not changed while it is being edited.
        if (!Application.isPlaying)
            return;
        transform.FindChild("window").active = false;
    }
    
    // the footer's OK button answers Ok
    public virtual void Start()
    {
        if (!Application.isPlaying)
            return;
        Transform ok = transform.FindChild("window/footer/button_ok");
        // A window without an OK button leaves its footer unbound.
        if (ok)
            ((clickable)ok.GetComponent(typeof(clickable))).OnClick = _ => Ok();
    }
    
    /// <summary>
    /// Ok, Cancel and Close all only hide here. Being virtual, each can be given its own action by
    /// a subclass.
    /// </summary>
    public virtual void Ok()
    {
        Hide();
    }
    
    public virtual void Cancel()
    {
        Hide();
    }
    
    public virtual void Close()
    {
        Hide();
    }
    
    public virtual void Show(string s)
    {
        Show();
    }
}
