/*
 * Lookups, editor toggles and small animations that work over the controller's Buildings array.
 * GetConnected, GetMainBuilding, CEGetAerinPit, GetMirtessaPlace and GetGryphonPlace scan that
 * array in order and pick buildings by waypoint, type and level. GetGryphonPlace also rewrites the
 * shared gryphon_must_fly and gryphon_pit fields, so read them only after calling it. EnableEditor
 * drives AddCircle and DeleteCircle to switch the selection circle and collider dragging on each
 * building. SortZ restacks the depth of every building and decor by vertical position, and
 * HighlightResource and AnimBulk are coroutines that animate over a fixed span of frames.
 */
using UnityEngine;
using System.Collections;

public partial class BuildingsController : MonoBehaviour {
	
	// ================ COMPLEX
	
	public virtual Building[] GetConnected (WayPoint wp) {
		// A null or destroyed waypoint yields an empty array rather than null, so callers can
		// iterate the result without a check.
		if (!wp) return new Building[0];
		UnityScript.Lang.Array list = new UnityScript.Lang.Array();
		foreach (Building b in Buildings){
			// Matches by reference, so every building whose ConnectedPoint is this exact waypoint
			// is returned, in Buildings order.
			if (b.ConnectedPoint == wp)list.Add(b);
		}
		return (Building[])list.ToBuiltin(typeof(Building));
	}
	
	/// <summary>
	/// Coroutine that flashes every map object supplying resource n and pulses the matching icon on
	/// the resources panel. n indexes both res and strres, so 0 is tree, 1 food, 2 crystall and 3
	/// water, and the two arrays must stay in the same order.
	/// </summary>
	public virtual IEnumerator HighlightResource (int n) {
		System.Type[] res = {typeof(RTree), typeof(RFood), typeof(RCrystall), typeof(RWater)};
		string[] strres = {"tree","food","crystall","water"};
		UnityScript.Lang.Array showed = new UnityScript.Lang.Array();
		foreach (Building b in Buildings){
			// Resource nodes whose runtime type is exactly res[n] use their img_level0/hl sprite;
			// any other building qualifies only as a Renewable that reports type n and has the
			// resource available, and then uses Worked/hl.
			if (res[n] == b.GetType())showed.Add(((Component)b.transform.FindChild("img_level0/hl")).GetComponent(typeof(tk2dSprite)));
			else {
				Renewable r = b as Renewable;
				if (r && r.GetResourceType() == n && r.ResourceAvailable())showed.Add(((Component)b.transform.FindChild("Worked/hl")).GetComponent(typeof(tk2dSprite)));
			}
		}
		
		// The panel icon is found by path from the strres name, and its first child's text is
		// tinted red for the length of the pulse.
		tk2dSprite res_img = (tk2dSprite)((Component)iUI.instance.transform.FindChild("root/resources_panel/back/"+strres[n])).GetComponent(typeof(tk2dSprite));
		((tk2dTextMesh)((Component)res_img.transform.GetChild(0)).GetComponent(typeof(tk2dTextMesh))).color = Color.red;
		
		// tmr advances three units per second and the loop stops at 3, so it runs for about one
		// second. Alpha is |sin(tmr·π)|, which gives three flashes peaking at tmr 0.5, 1.5 and
		// 2.5.
		float tmr = 0;
		while (tmr<3){
			tmr+=Time.deltaTime * 3;
			foreach (tk2dSprite spr in showed){
				float alfa = Mathf.Abs(Mathf.Sin(tmr*Mathf.PI));
				Color c = spr.color;
				c.a = alfa;
				spr.color = c;
			}
			// The icon scale uses the signed sine, so it swings between 1.2 (tmr 0.5) and 0.8 (tmr
			// 1.5) instead of only growing.
			float scale = 1 + Mathf.Sin(tmr*Mathf.PI)*0.2f;
			res_img.scale = new Vector3(scale, scale, 1);
			yield return null;
		}
		
		// The last frame can overshoot tmr 3 and leave the pulse part-way, so the scale is reset
		// exactly and every highlight ends fully transparent.
		res_img.scale = new Vector3(1, 1, 1);
		foreach (tk2dSprite spr in showed){
			int alfa=0;
			Color c = spr.color;
			c.a = alfa;
			spr.color = c;
		}
		
		((tk2dTextMesh)((Component)res_img.transform.GetChild(0)).GetComponent(typeof(tk2dTextMesh))).color = Color.white;
	}
	
	/// <summary>
	/// Switches every building between editor and play presentation: the circle and dragging follow
	/// the flag, and a few exact types get extra visuals. A killed NeutralRedDragon shows its
	/// ModelHolder only in the editor. ItemLava's Worked/img follows the flag. ItemAltarCrystall's
	/// Worked child stays active either when enabling or when Showed is set. The type tests use
	/// GetType equality, so subclasses get only the circle handling.
	/// </summary>
	public virtual void EnableEditor (bool enable) {
		foreach (Building building in Buildings){
			if (enable)AddCircle(building);
			else DeleteCircle(building);
			if (typeof(NeutralRedDragon) == building.GetType()){
				
				NeutralRedDragon nrd = building as NeutralRedDragon;
				
				if (enable && nrd.IsKilled)((Component)nrd.transform.FindChild("ModelHolder")).active = true;
				else if (!enable && nrd.IsKilled)((Component)nrd.transform.FindChild("ModelHolder")).active = false;
				
			} else if (typeof(ItemLava) == building.GetType()){
				((Component)building.transform.FindChild("Worked/img")).active = enable;
			} else if (typeof(ItemAltarCrystall) == building.GetType()){
				ItemAltarCrystall ac = building as ItemAltarCrystall;
				((Component)ac.transform.FindChild("Worked")).active = enable == true ? enable : (ac.Showed ? ac.Showed : false);
			}
		}
	}
	
	/// <summary>
	/// A null or destroyed building is ignored.
	/// </summary>
	public virtual void AddCircle (Building building) {
		if (!building) return;
		
		// The circle is created only when no child named circle exists, so repeated calls add just
		// one. It sits at local z -2, offset by the building's Anchor.
		if (!((Component)building.transform.FindChild("circle"))){
			GameObject circle = (GameObject)Resources.Load("Prefabs/Editor/circle", typeof(GameObject));
			GameObject circle_instance = (GameObject)Instantiate(circle);
			circle_instance.name = "circle";
			circle_instance.transform.parent = building.transform;
			circle_instance.transform.localPosition = new Vector3(0,0,-2) + building.Anchor;
		}
		
		// Iterating a Transform walks its direct children. Children without a collider or without
		// a dragable component are skipped, and the rest become draggable.
		foreach (Transform collider in building.transform.FindChild("_colliders")){
			if (!(bool)collider.collider)continue;
			dragable d = (dragable)((Component)collider).GetComponent(typeof(dragable));
			if (d)d.dragDisable = false;
		}
	}
	
	/// <summary>
	/// Reverses AddCircle. Destroy is deferred to the end of the frame, so the circle child can
	/// still be found until then.
	/// </summary>
	public virtual void DeleteCircle (Building building) {
		if (!building) return;
		if (((Component)building.transform.FindChild("circle")))Destroy(((Component)building.transform.FindChild("circle")).gameObject);
		foreach (Transform collider in building.transform.FindChild("_colliders")){
			if (!(bool)collider.collider)continue;
			dragable d = (dragable)((Component)collider).GetComponent(typeof(dragable));
			if (d)d.dragDisable = true;
		}
	}
	
	/// <summary>
	/// The as cast also accepts subclasses, and the first match in Buildings order is returned, or
	/// null when there is none.
	/// </summary>
	public virtual MainBuilding GetMainBuilding () {
		foreach (Building building in Buildings) if (building as MainBuilding)return building as MainBuilding;
		return null;
	}
	
	public virtual NeutralL04cePit CEGetAerinPit () {
		foreach (Building building in Buildings) if (building as NeutralL04cePit)return building as NeutralL04cePit;
		return null;
	}
	
	/// <summary>
	/// Chooses where the Mirtessa unit is placed. A level-0 MirtessaPlace2 overwrites place
	/// unconditionally, while a MirtessaPlace only fills an empty slot at Level 1, so the
	/// MirtessaPlace2 wins whatever the array order. Among several of one kind, the first level-1
	/// MirtessaPlace or the last level-0 MirtessaPlace2 is kept.
	/// </summary>
	public virtual Building GetMirtessaPlace () {
		Building place = null;
		MirtessaPlace mir_p1 = null;
		
		foreach (Building building in Buildings){
			if (building as MirtessaPlace) {
				mir_p1 = (MirtessaPlace)building;
				if (building.Level == 1 && !(place))place = building;
			}
			
			if ((building as MirtessaPlace2) && building.Level == 0) place = building;
		}
		
		// When the choice went to a MirtessaPlace2, the first child under the last-seen
		// MirtessaPlace's pers_place is destroyed, so that slot is left empty.
		if (mir_p1 && (place as MirtessaPlace2)) {
			Transform mir_p1_place = mir_p1.transform.FindChild("pers_place");
			if (mir_p1_place.childCount>0)Destroy(mir_p1_place.GetChild(0).gameObject);
		}
		
		return place;
	}
	
	/// <summary>
	/// Tests the building's anchor point, transform position plus Anchor, against a fixed rectangle
	/// from 0,0 to 1366,768 in world units.
	/// </summary>
	public virtual bool OutOfScreen (Building b) {
		Vector3 pos = b.Anchor + b.transform.position;
		return (pos.x < 0 || pos.x > 1366 || pos.y < 0 || pos.y > 768);
	}
	
	/// <summary>
	/// Chooses the building the gryphon should occupy and records whether it must fly there. When
	/// both a NeutralPit and a Griffin exist, the pit wins while its Level is below 2, then the
	/// Griffin wins at Level 1, and otherwise the pit wins. Example: pit at Level 2 and Griffin at
	/// Level 1 gives the Griffin, with gryphon_must_fly set and gryphon_pit holding the pit.
	/// </summary>
	public virtual Building GetGryphonPlace (){
		gryphon_must_fly = false;
		
		Building to_place = null;
		Building griffin_b = null;
		Building neutral_b = null;
		Building outb = null;
		foreach (Building building in Buildings){
			if (building as Griffin) {
				if (!griffin_b) griffin_b = building;
				else if (OutOfScreen(building))outb = building;
				else if (OutOfScreen(griffin_b)){
					outb = griffin_b;
					griffin_b = building;
				} else {
					// Two Griffins both on screen only log a message, and the first one stays in
					// griffin_b.
					Debug.Log("Два здания грифона в пределах экрана! Вытяните одно из них за пределы видимости.");
				}
			}
			// With several NeutralPit buildings, the last one in array order is kept.
			if (building as NeutralPit)neutral_b = building;
		}

		if (neutral_b || griffin_b){
			if (neutral_b && !griffin_b) to_place = neutral_b;
			else if (!neutral_b && griffin_b) to_place = griffin_b;
			else if (neutral_b.Level < 2) to_place = neutral_b;
			else if (griffin_b.Level == 1) to_place = griffin_b;
			else to_place = neutral_b;
			
		}
		
		// The flag is true only when both kinds exist and the Griffin was chosen.
		gryphon_must_fly = (neutral_b != null && griffin_b != null && to_place == griffin_b);

		if (gryphon_must_fly)gryphon_pit = neutral_b;
		else gryphon_pit = null;

		return to_place;
	}
	
	/// <summary>
	/// Restacks depth across every building and every decor of DecorsController.instance. A
	/// selection sort puts the highest localPosition.y first, and z then steps down by 10 per
	/// object. Example: objects at y 300, 200 and 100 get z -10, -20 and -30.
	/// </summary>
	public virtual void SortZ (Building b) {
		Transform[] objs = new Transform[0];
		for (int x=0;x<Buildings.Length;x++)
			objs = (Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), objs, new Transform[]{Buildings[x].transform});
		
		for (int x=0;x<DecorsController.instance.Decors.Length;x++)
			objs = (Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), objs, new Transform[]{DecorsController.instance.Decors[x].transform});
		
		for (int x=0;x<objs.Length-1;x++){
			int sm = x;
			for (int t=x+1;t<objs.Length;t++)
				if (objs[t].localPosition.y > objs[sm].localPosition.y)sm = t;
			Transform temp = objs[x];
			objs[x] = objs[sm];
			objs[sm] = temp;
		}
		
		int z_point = 0;
		for (int x=0;x<objs.Length;x++){
			int zzz;
			Vector3 _pos = objs[x].localPosition;
			// z_point is decremented before it is used, so the first object gets -10 rather than
			// 0.
			zzz = z_point = z_point - 10;
			_pos.z = zzz;
			objs[x].localPosition = _pos;
		}
		
	}
	
	// ================ ANIMATION
	
	public virtual void AnimBulk (Building b) { StartCoroutine(AnimBulk(b,1)); }
	
	/// <summary>
	/// Coroutine that swells a building and settles it back once. tmr rises five units per second
	/// to 1, about 0.2 s, and the scale is base·(1 + 0.2·sc·sin(tmr·π)), peaking at 1.2 times the
	/// base for sc 1.
	/// </summary>
	public virtual IEnumerator AnimBulk (Building b, float sc) {

		// While a bump is running, the animbulk flag makes further calls return at once, so the
		// captured base scale is never a mid-animation value.
		if (b.animbulk)yield break;
		b.animbulk = true;

		float tmr = 0;
		
		Transform t = b.transform;
		Vector3 scale = t.localScale;
		
		while (tmr<1){
			
			tmr+=Time.deltaTime*5;
			t.localScale = scale + scale * Mathf.Sin(tmr*Mathf.PI)*0.2f*sc;
			yield return null;
		}

		// The base scale is restored exactly, because the last frame can overshoot tmr 1.
		t.localScale = scale;
		b.animbulk = false;
		yield break;
	}
}
