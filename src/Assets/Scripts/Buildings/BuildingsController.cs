/*
 * Scene-wide registry for Building objects and their removal. Awake publishes the component as the
 * static instance, and the Buildings array is the list that Add appends to, Delete removes from
 * and the other partial methods scan. Add loads a prefab named after the buildingType member,
 * parents it under this object, registers its icon and initializes it. Delete unregisters the
 * building and clears UI references, then either destroys it at once or starts a coroutine that
 * animates it out before Destroy. The fx_ prefabs are spawned by those coroutines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class BuildingsController : MonoBehaviour {

	/// <summary>
	/// Member names double as prefab names under Resources/Prefabs/Buildings or its el3 subfolder,
	/// so renaming a member stops that prefab from loading. Their numeric values follow declaration
	/// order and shift if members are inserted before them.
	/// </summary>
	public enum buildingType {main, sawmill, farm, mine, well, griffin, fishingplace, warehouse, minelarge, watertower, lifetree, lifetree_place, renewable, item, tree, food, crystall, water, blockerpit, blockerbrokenbridge, blockerstone, blockerbigstone, blockerbigstone2, blockerfire, blockerfire2, blockerbulkstone, blockerbulksticks, blockerbigcrystall, blockeranimal, blockerant, blockerghostking, blockermonster, blockermarsh, neutralpit, neutralznahar, neutrallighthouse, neutralstickkeeper, neutraldruidsaltar1, neutraldruidsaltar2, neutraldruidsaltar3, neutralstonegiant, neutralicecube, neutralhangrywolf, neutralnest, itemegg, neutralsnowball, neutralmill, neutralairballoon, neutraldam, neutraldam2, neutralgeyser, neutralicewaterfall, neutralpond, neutralroots, neutralship, neutralcitizen, neutralogr, neutralyeti, neutraldarkcrystall, neutralwelllava, neutralchains, neutralreddragon, neutralparents, neutralmortess, itemcrystall, itemkey, itempotion, itemhandle, itemposoh2, itemposoh3, itemposoh4, itemposoh5, itemseed, itemlava, blockerroots, neutralscarecrow, itemscarecrowpumpkin, itemscarecrowrag, itemscarecrowrake, itemgrass, market, itemgoldleaf, itemluten, neutralanimal, neutralhuman, blockereviltreant, neutralstalagmit, blockergnom, blockergnomking, blockertroll, itemhorn, blockermole, itemglasses_g1, itemglasses_g2, itemglasses_op, neutrallamp, neutralwagonempty, neutralwagon, neutralwagonplace, neutralcatapult, neutralstone, neutralsnow, neutralkotelok, neutraljarovnya, neutralsnop, neutralyetihouse, neutraltavern, neutralhangryogr, neutralstatue, blockerbigmonster, neutralyeti2, neutralgate, itemgatekey, neutraliceplato, icegiant, neutralbigweed, neutralloza, neutralliana, neutraljunglealtar, neutralcleanaltar, neutralpromenad, neutralsnail, neutralsnailplace, itemleaf, neutralmushrooms, neutralflower, neutralgate2, neutralsmalltreeant, neutrallianacage, neutralleaf, neutraltreeanthand, neutralpylon, mirtessaplace, neutralflowerbush, neutralmagicgates, neutralmagiccasket, neutralbigivy, neutralshackles, neutralport, neutralboat, neutralsteammachine, itemstaff1, itemstaff2, itemstaff3, itemspiderweb, itemstuddedbush, neutralchambergates, blockerant2, neutralduke8, randomresource, blockerdarkroot, neutralbigflowerbush, neutraltrollhouse, neutralkoteloktroll, itemgrasstroll, neutraltrollking, neutraltrollaltar, neutraltrollshaman, neutrallavapump, neutralbigtree, neutraldamb1, neutraldamb2, neutralmostovaya, neutraltower, neutralcastlegate, neutralzeppelin, itemzeppelinvint, neutraltwistedroots, neutralgryphon, neutralhardroots, mirtessaplace2, neutralgriffins, neutralcolumn, neutralflyship, neutralaltarcrystall, itemaltarcrystall, blockersulfur, neutralblackhead, neutralseaking, neutralgryphonking, blockerbigshell, blockeromar, blockerbigbridge, neutralomarplace, itemseaweed, neutralshell, itemsharpcorall, itempearl, blockerbubble, neutralmermaindhome, neutralwatermill, neutralsewer, neutralindustrialpipe, neutralfactory, neutraldirtymeadow, neutraldirtypond, neutralsulfur, neutralvolcano, itemblacksmithhummer, neutralmine, neutralaquarium, neutralaquariumplace, neutralbigcrystal, neutralsmallcrystall, mechamonstro, neutralmechanohardroots, neutralsmith, neutralwatercatapult, neutraldutch, cemorph, cebook, neutralcannon1, neutralcannon2, neutralcannonbullets, neutralcraken, neutralcrakenaltar, neutralcrakenaltarplace, neutralcrakenaltarempty, neutralcrystalplace, neutralL01ceraft, itemL01cesail, itemL01cerope, itemL01cemarsh, neutralL03cedoor, neutralL03celever, neutralL04cepit, neutralL04cegate, neutralL05cepirathouse, neutralL06cetavern, neutralL06cecube, itemL06cebush, neutralL07ceship, neutralL07cefire, neutralL07cesnop};
	
	/// <summary>
	/// The static reference is set in Awake, so other components should use it only after this
	/// object has awoken.
	/// </summary>
	[System.NonSerialized]
	public static BuildingsController instance;
	
	/// <summary>
	/// Add, Delete and Clear replace the whole array rather than editing it in place, so an array
	/// reference held across those calls goes stale.
	/// </summary>
	public Building[] Buildings;
	
	/// <summary>
	/// Written by GetGryphonPlace. It is true only when both a NeutralPit and a Griffin exist and
	/// the Griffin was chosen; gryphon_pit then holds that pit, and otherwise it is null.
	/// </summary>
	public bool gryphon_must_fly = false;
	
	public Building gryphon_pit;
	
	public GameObject fx_resource_pickup;
	public GameObject fx_repair_particle;
	public GameObject fx_delete_block_particle;
	public GameObject fx_monster_destroy;
	
	public virtual void Awake () {
		instance = this;
	}
	
	public virtual void UpdateIcons () {
		for (int i=0;i<Buildings.Length;i++)Buildings[i].UpdateIcon();
	}
	
	public virtual void UpdateBuildings () {
		for (int i=0;i<Buildings.Length;i++)Buildings[i].UpdateState();
	}
	
	public virtual void UpdateSelect () {
		for (int i=0;i<Buildings.Length;i++)Buildings[i].UpdateSelect();
	}
	
	/// <summary>
	/// Deletes from the end with fast set, so each building is destroyed immediately, without
	/// animation or snow notification. The array is then reset to empty.
	/// </summary>
	public virtual void Clear () {
		for (int i=Buildings.Length-1;i>=0;i--)Delete(Buildings[i],true);
		Buildings = new Building[0];
	}
	
	// ================ ADD
	
	public virtual Building Add (buildingType type) {
		// For a value not defined in the enum, ToString gives its number, which finds no prefab.
		string stype = string.Empty;
		stype = type.ToString(); 
		
		if (stype == string.Empty)return null;
		// Looks in Prefabs/Buildings first and falls back to Prefabs/Buildings/el3. When both fail
		// it logs a message and returns null.
		GameObject prefab = Resources.Load("Prefabs/Buildings/" + stype, typeof(GameObject)) as GameObject;
		if (!prefab)prefab = Resources.Load("Prefabs/Buildings/el3/" + stype, typeof(GameObject)) as GameObject;
		if (!prefab){Debug.Log("Этот объект еще не создан: "+type);return null;}
		
		// The prefab root must carry a Building component for this lookup to succeed.
		Building building = ((GameObject)Instantiate(prefab)).GetComponent(typeof(Building)) as Building;
		// The building is parented under the controller at the local origin with unit scale;
		// placing it is left to the caller.
		building.transform.parent = transform;
		building.transform.localPosition= new Vector3(0,0,0);
		building.transform.localScale = new Vector3(1,1,1);
		
		// The array is converted to a dynamic list, the building is appended at the end, and a new
		// typed array is stored back.
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)Buildings;
		list.Add(building);
		Buildings = (Building[])list.ToBuiltin(typeof(Building));
		
		// The icon is added before Initialize. The edit-mode circle is added only if
		// EditorController.EditMode is set at creation; later toggles go through EnableEditor.
		iUI.instance.AddIcon(building);
		building.Initialize();
		
		if (EditorController.EditMode)AddCircle(building);
		
		return building;
	}
	
	// ================ DELETE
	
	public virtual void Delete (Building building) {
		Delete(building,false);
	}
	
	/// <summary>
	/// fast destroys the object within this call and skips the snow notification. Otherwise a
	/// coroutine animates it out.
	/// </summary>
	public virtual void Delete (Building building, bool fast) {
		if (!building)return;
		
		// Removing a Griffin or NeutralPit first calls UnitsController.instance.DelGryphon.
		if ((building as Griffin) || (building as NeutralPit))UnitsController.instance.DelGryphon();
		
		// The building leaves Buildings before any animation starts, so scans such as GetConnected
		// no longer see it while it fades.
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)Buildings;
		list.Remove(building);
		Buildings = (Building[])list.ToBuiltin(typeof(Building));
		
		// Every NeutralSnow in the scene, found with FindObjectsOfType, is told about the
		// departure.
		if (!fast)foreach (NeutralSnow snow in FindObjectsOfType(typeof(NeutralSnow)))snow.NeighbourGone(building);
		if (iUI.instance.IsInfoFor(building))iUI.instance.HideInfo();
		iUI.instance.DeselectIf(building);
		
		if (fast)DestroyImmediate(building.gameObject);
		else {
			// Resource nodes get the swell-and-shrink animation, and every other building goes
			// through AnimDestroy.
			if ((building as RTree) || (building as RFood) || (building as RCrystall) || (building as RWater))StartCoroutine(AnimDestroyBulk(building));
			else StartCoroutine(AnimDestroy(building));
		}
		
		// Every remaining building refreshes its selection state after the removal.
		UpdateSelect();
	}
	
	
	/// <summary>
	/// Two-phase removal after Deactivate. tmr rises four units per second to 1 while the scale
	/// swells to at most 1.1 at tmr 0.5, then falls seven units per second while the scale shrinks
	/// with it toward 0. This takes about 0.25 s plus 0.14 s, starting from unit scale rather than
	/// the building's own.
	/// </summary>
	public virtual IEnumerator AnimDestroyBulk (Building b) {
		float tmr = 0;
		
		b.Deactivate();
		GameObject fx = null;
		// IResource buildings play the pickup effect at their ConnectedPoint, so such a building
		// needs one. The effect object is destroyed after 2 seconds.
		if (b is IResource){
			fx = (GameObject)Instantiate(fx_resource_pickup);
			fx.transform.position = b.ConnectedPoint.transform.position;
			((ParticleSystem)fx.GetComponent(typeof(ParticleSystem))).Play();
			Destroy(fx,2);
		}
		
		Transform t = b.transform;
		while (tmr<1){
			tmr+=Time.deltaTime*4;
			t.localScale = Vector3.one + Vector3.one*Mathf.Sin(tmr*Mathf.PI)*0.1f;
			yield return null;
		}
		while (tmr>0){
			tmr-=Time.deltaTime*7;
			t.localScale = Vector3.one * tmr;
			yield return null;
		}
		Destroy(b.gameObject);
		yield break;
	}
	
	/// <summary>
	/// Takes one of four exits by type. BlockerFire only starts its FireDown and that of each
	/// BlockerFire2 on linked waypoints. A level-1 ItemGoldLeaf fades its chest over one second.
	/// Monsters spawn the destroy effect and vanish at once. Everything else fades its renderers
	/// over about one second.
	/// </summary>
	public virtual IEnumerator AnimDestroy (Building b) {
		float tmr = 0;
		Building b2 = null;
		Building[] bb = null;
		
		if (typeof(BlockerFire) == b.GetType()){
			StartCoroutine((b as BlockerFire).FireDown());
			
			// Neighbours are found through ConnectedPoint.ConnectedWayPoints and GetConnected, so
			// only buildings on directly linked waypoints are reached. The BlockerFire itself is
			// not destroyed here.
			foreach (WayPoint wp in b.ConnectedPoint.ConnectedWayPoints){
				bb = instance.GetConnected(wp);
				foreach (Building b3 in bb){
					b2 = b3;
					if (typeof(BlockerFire2) == b2.GetType())StartCoroutine((b2 as BlockerFire2).FireDown());
				}
			}
			
			yield break;
		}
		if (typeof(ItemGoldLeaf) == b.GetType() && b.Level == 1){
			// Renderer.material returns a per-renderer copy in Unity, so the fade does not affect
			// other objects that share the material.
			Material chest1 = (b.transform.FindChild("Level1/golden_chest/golden_chest_box").GetComponent(typeof(MeshRenderer)) as MeshRenderer).material;
			Material chest2 = (b.transform.FindChild("Level1/golden_chest/golden_chest_cap").GetComponent(typeof(MeshRenderer)) as MeshRenderer).material;
			while (tmr<1){
				tmr+=Time.deltaTime ;
				
				float alpha = 1 - tmr;
				Color c1 = chest1.color;
				c1.a = alpha;
				chest1.color = c1;
				
				float alpha2 = 1 - tmr;
				Color c2 = chest2.color;
				c2.a = alpha2;
				chest2.color = c2;
				
				yield return null ;
			}
			Destroy(b.gameObject);
			yield break;
		}
		
		Component[] nsnows = (Component[])((Component)instance).GetComponentsInChildren(typeof(NeutralSnow));
		// Before fading, any NeutralSnow on a linked waypoint that has lavina set and an inactive
		// Broken/snow child starts its AnimLavina.
		if (nsnows != null && b.ConnectedPoint){
			foreach (WayPoint wp in b.ConnectedPoint.ConnectedWayPoints){
				bb = instance.GetConnected(wp);
				foreach (Building b3 in bb){
					b2 = b3;
					NeutralSnow nsnow = b2 as NeutralSnow;
					if (nsnow && nsnow.lavina && !((Transform)nsnow.transform.FindChild("Broken/snow")).active)StartCoroutine(nsnow.AnimLavina());
				}
			}
		}
		
		// Deactivate runs before any effect or fade.
		b.Deactivate();
		GameObject fx = null;
		if (b is IResource){
			fx = (GameObject)Instantiate(fx_resource_pickup);
			fx.transform.position = b.ConnectedPoint.transform.position;
			((ParticleSystem)fx.GetComponent(typeof(ParticleSystem))).Play();
			Destroy(fx,2);
		}
		
		
		
		BlockerMonster monster = b as BlockerMonster;
		BlockerBigMonster bmonster = b as BlockerBigMonster;
		if (monster || bmonster){
			fx = (GameObject)Instantiate(fx_monster_destroy);
			fx.transform.position = b.ConnectedPoint.transform.position;
			
			// With a 3D model, the effect moves to the model's Object3d position and 10 units
			// lower in local z. In every monster case it is then raised 30 units in local y.
			if ((monster && ((Building)monster).Model3d) || (bmonster && ((Building)bmonster).Model3d)){
				Vector3 m3pPos = monster ? ((Building)monster).Object3d.position : ((Building)bmonster).Object3d.position; 
				fx.transform.position = m3pPos;
				fx.transform.localPosition = new Vector3(fx.transform.localPosition.x, fx.transform.localPosition.y, fx.transform.localPosition.z-10);
			}
			
			fx.transform.localPosition = new Vector3(fx.transform.localPosition.x, fx.transform.localPosition.y +30, fx.transform.localPosition.z);
			
			((ParticleSystem)fx.GetComponent(typeof(ParticleSystem))).Play();
			Destroy(fx,2);
			Destroy(b.gameObject);
			yield break;
		}
		
		// Renderers are collected once before the loop, so any added during the fade are not
		// faded.
		Component[] skms = ((Component)((Transform)b.transform)).GetComponentsInChildren(typeof(SkinnedMeshRenderer));
		Component[] sprites1 = ((Component)((Transform)b.transform)).GetComponentsInChildren(typeof(tk2dSprite));
		Component[] sprites2 = ((Component)((Transform)b.transform)).GetComponentsInChildren(typeof(SpriteRenderer));
		
		// tmr grows by deltaTime, so the fade lasts about one second with alpha 1 - tmr. The last
		// frame can push it slightly below 0 before Destroy.
		while (tmr<1){
			tmr+=Time.deltaTime ;
			
			if (skms.Length > 0){
				for (int i = 0; i<skms.Length;i++){
					// Materials with _Color fade by alpha. Otherwise, those with _Cutoff have it
					// set to 1 - tmr, and any other material is left unchanged.
					if (((SkinnedMeshRenderer)skms[i]).material.HasProperty("_Color")) {
						float alpha = 1 - tmr;
						Color c = ((SkinnedMeshRenderer)skms[i]).material.color;
						c.a = alpha;
						((SkinnedMeshRenderer)skms[i]).material.color = c;
					} else if (((SkinnedMeshRenderer)skms[i]).material.HasProperty("_Cutoff")) 
						((SkinnedMeshRenderer)skms[i]).material.SetFloat("_Cutoff",1 - tmr);
				}
			}
			
			
			if (sprites1.Length > 0){
				for (int i = 0; i<sprites1.Length;i++){
					float alpha = 1 - tmr;
					Color c = ((tk2dSprite)sprites1[i]).color;
					c.a = alpha;
					((tk2dSprite)sprites1[i]).color = c;
				}
			}
			
			if (sprites2.Length > 0){
				for (int i = 0; i<sprites2.Length;i++){
					float alpha = 1 - tmr;
					Color c = ((SpriteRenderer)sprites2[i]).color;
					c.a = alpha;
					((SpriteRenderer)sprites2[i]).color = c;
				}
			}
			
			yield return null;
		}
		Destroy(b.gameObject);
		yield break;
	}
}
