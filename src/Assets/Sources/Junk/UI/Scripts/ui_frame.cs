/*
 * Caches a window frame's four corner transforms, four edge sprites and its header, footer and
 * content children each time the object is enabled, in edit mode as well as in play mode. The
 * lookups use slash-separated paths under "frame". The edge lookups call GetComponent directly, so
 * those four children must exist. Update does nothing.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class ui_frame : MonoBehaviour {
	public int width;
	public int height;
	private Transform frame_ur;
	private Transform frame_ul;
	private Transform frame_dr;
	private Transform frame_dl;
	private tk2dSlicedSprite frame_u;
	private tk2dSlicedSprite frame_d;
	private tk2dSlicedSprite frame_l;
	private tk2dSlicedSprite frame_r;
	private Transform frame_header;
	private Transform frame_footer;
	private Transform frame_content;
	private Transform frame;

	public virtual void OnEnable (){
		frame =  transform.FindChild("frame");
		frame_ur = transform.FindChild ("frame/corner_ur");
		frame_ul = transform.FindChild ("frame/corner_ul");
		frame_dr = transform.FindChild ("frame/corner_dr");
		frame_dl = transform.FindChild ("frame/corner_dl");
		frame_u = (tk2dSlicedSprite)transform.FindChild ("frame/u").GetComponent( typeof(tk2dSlicedSprite) );
		frame_d = (tk2dSlicedSprite)transform.FindChild ("frame/d").GetComponent( typeof(tk2dSlicedSprite) );
		frame_l = (tk2dSlicedSprite)transform.FindChild ("frame/l").GetComponent( typeof(tk2dSlicedSprite) );
		frame_r = (tk2dSlicedSprite)transform.FindChild ("frame/r").GetComponent( typeof(tk2dSlicedSprite) );
		frame_header = transform.FindChild ("header");
		frame_footer = transform.FindChild ("footer");
		frame_content = transform.FindChild ("content");
	}

	public virtual void Update (){

	}

	public virtual void Main(){}
}
