/*
 * Building icon that turns on one of several character or avatar children found by name. It
 * switches between a home look (circle shown, gryphon sprite at half scale) and a target look
 * (circle hidden, full scale, icon disabled). Awake applies the home look. Hide and Show toggle
 * the object and ask iUI to rearrange icons for the Building component two levels up the
 * hierarchy.
 */
using UnityEngine;

[System.Serializable]
public class icon_pers_anim : MonoBehaviour {
	private Transform a;
	private Transform g;
	private Transform g_a;
	private Transform a_a;
	private Transform w_a;
	private Transform m_a;
	private Transform c;
	private Transform s;

	public virtual void Awake (){
		c = transform.FindChild ("circle");
		a = transform.FindChild ("aerin");
		g = transform.FindChild ("gryphon");
		g_a = transform.FindChild ("gryphon_avatar");
		a_a = transform.FindChild ("aerin_avatar");
		w_a = transform.FindChild ("worker_avatar");
		m_a = transform.FindChild ("mirtessa_avatar");
		SetHomeIcon();
	}

	public virtual void SetHomeIcon(){
		c.active = true;
		((tk2dSprite)g.GetComponent(typeof(tk2dSprite))).scale = new Vector3 (0.5f, 0.5f, 1f);
	}

	public virtual void SetTargetIcon(){
		c.active = false;
		((tk2dSprite)g.GetComponent(typeof(tk2dSprite))).scale = new Vector3 (1f, 1f, 1f);
		this.active = false;
	}

	public virtual void SetAerin(){
		a.active = true;
	}

	public virtual void SetMirtessa(){
		g.active = true;
	}

	public virtual void SetGryphon(){
		g.active = true;
	}

	public virtual void SetGryphonAvatar(){
		g_a.active = true;
	}

	public virtual void SetMirtessaAvatar(){
		m_a.active = true;
	}

	public virtual void SetAerinAvatar(){
		a_a.active = true;
	}

	public virtual void SetWorkerAvatar(){
		w_a.active = true;
	}

	public virtual void Hide(){
		this.active = false;
		// The grandparent transform must carry a Building component for the rearrange call.
		iUI.instance.IconRearrange((Building)transform.parent.parent.GetComponent(typeof(Building)));
	}

	public virtual void Show(){
		this.active = true;
		iUI.instance.IconRearrange((Building)transform.parent.parent.GetComponent(typeof(Building)));
	}

	public virtual void Main(){}
}
