/*
 * Draws a radial fill over a sprite by replacing its quad mesh with a triangle fan. Start captures
 * the quad's bounds and UV rectangle once. Circle then builds a centre vertex plus rim vertices
 * for the visible share of segments, mapping the unit circle onto both the bounds and the UV
 * rectangle. The Progress setter runs Start if needed and redraws only when the value changes.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class progressbar : MonoBehaviour {
	private Mesh mesh;
	private tk2dSprite spr;
	public int segments = 200;
	public float progress = 100;
	private float _progress;
	public bool inverted = false;
	private Vector3 center;
	private float width;
	private float height;
	private float[] xx;
	private float[] yy;
	private float uv_width;
	private float uv_height;
	private Vector2 uv_center;

	public virtual void Start (){
		// Returns once the mesh is cached, because later bounds and UVs would come from the fan
		// rather than the original quad.
		if (mesh != null) return;
		spr = (tk2dSprite)GetComponent(typeof(tk2dSprite));
		mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		center = mesh.bounds.center;
		width = mesh.bounds.extents.x;
		height = mesh.bounds.extents.y;
		xx = new float[] { mesh.uv[0].x, mesh.uv[1].x, mesh.uv[2].x, mesh.uv[3].x };
		yy = new float[] { mesh.uv[0].y, mesh.uv[1].y, mesh.uv[2].y, mesh.uv[3].y };
		uv_width = Mathf.Max (xx) - Mathf.Min (xx);
		uv_height = Mathf.Max (yy) - Mathf.Min (yy);
		uv_center = new Vector2 (Mathf.Min (xx) + (uv_width / 2.0f), Mathf.Min (yy) + (uv_height / 2.0f));
	}

	public virtual void Circle(){
		progress = Mathf.Clamp (progress, 0, 100);
		segments = Mathf.Clamp (segments, 3, 400);
		float circleSegment = 360.0f / segments;
					float segments_f = segments;
		int i;
		// Example: 200 segments at 50 progress give 100 triangles and 102 vertices, while progress
		// 0 gives none.
		int segVisible = (int)((segments_f * progress) / 100.0f );
		//VERTICES
		Vector3[] vertici = new Vector3[segVisible + 2];
		Vector3[] normals = new Vector3[segVisible + 2];
		Color[ ] colors_v = new Color[ segVisible + 2 ];
		//UVS
		Vector2[] uvs = new Vector2[segVisible + 2];
		//TRIANGLES
		int[] indici = new int[segVisible * 3];
		vertici [0] = center;
		uvs [0] = uv_center;
		for (i=1; i<=segVisible+1; i++){
			// The angle starts at the top and runs clockwise. Inverted mirrors x and swaps the
			// winding so the faces keep the same side.
			float x = Mathf.Sin ((i-1)* circleSegment * Mathf.PI / 180.0f);
			float y = Mathf.Cos ((i-1)* circleSegment * Mathf.PI / 180.0f);
			if(inverted) x *= -1;
			vertici [i] = new Vector3 (x*width, y*height) + center;
			uvs [i] = new Vector2 (uv_center.x + (x) * uv_width/2, uv_center.y + (y) * uv_height/2);
			// index
			if ((i - 1) * 3 + 2 < indici.Length) {
				indici [(i - 1) * 3] = 0;
				if (inverted) {

					indici [((i - 1) * 3) + 1] =  i + 1;
					indici [((i - 1) * 3) + 2] =  i;
				} else {
					indici [((i - 1) * 3) + 1] =  i;
					indici [((i - 1) * 3) + 2] =  i + 1;
				}
			}
		}

		for ( i = 0; i < normals.Length; i++ ) {
			normals[ i ] = Vector3.up;
			colors_v[ i ] = spr.color;
		}
		
		// Clearing first keeps old triangle indices from pointing past the shorter vertex array.
		mesh.Clear ();
		mesh.vertices = vertici;
		mesh.triangles = indici;
		mesh.uv = uvs;
		mesh.colors = colors_v;
		mesh.normals = normals;
		_progress = progress;
	}

	public virtual object Progress {
		set {
			if(mesh == null) Start ();
			if(RuntimeServices.EqualityOperator(progress, value))return;
			progress = RuntimeServices.UnboxSingle( value);
			Circle ();
		}
	}

	public virtual void Main(){}
}
