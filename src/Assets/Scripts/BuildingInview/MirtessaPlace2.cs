/*
 * A neutral building that acts as a temporary stop for Mirtessa and sends her on to the first
 * MirtessaPlace building. UpdateLevelState tells UnitsController whether this instance is the
 * current Mirtessa place. ChangePosition puts Mirtessa at the current place. UpdateSelect works
 * only at level 0 while Mirtessa is waiting: it adds an avatar icon under "pers_place", checks
 * that a path exists, makes her run, and then deletes this building.
 */
using UnityEngine;

[System.Serializable]
public class MirtessaPlace2 : Building, INeutral {

	public override void Start(){
		base.Start();
	}

	public override void Initialize(){
		AccessLevels = new int[]{0, 1};
		ObjectLevels = null;
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	public override void LateInitialize(){
		UpdateLevelState();
	}
	//перемещение
	public override void UpdateLevelState(){
		base.UpdateLevelState();
		// Passes true only when the controller's current Mirtessa place is this very instance.
		UnitsController.instance.SetMirtessa(BuildingsController.instance.GetMirtessaPlace() == this);
	}
	
	public override void ChangePosition (){
		Mirtessa myM = UnitsController.instance.MyMirtessa as Mirtessa;
		if (!myM) return; // ну нет мирты нет.
		
		Building currb = BuildingsController.instance.GetMirtessaPlace();
		if (!(currb)) return;
		
		// Uses the connected waypoint's position when there is one, otherwise the building
		// position plus Anchor; the zero vector adds nothing.
		if (currb.ConnectedPoint) myM.transform.position = currb.ConnectedPoint.transform.position + (Vector3)new Vector2(0,0);
		else myM.transform.position = currb.transform.position + currb.Anchor + (Vector3)new Vector2(0,0);
		

	}

	public override void UpdateSelect(){
		base.UpdateSelect ();
		
		if (Level!=0) return;
		if (!UnitsController.instance.MyMirtessa || UnitsController.instance.MyMirtessa.CurrentState != Mirtessa.UnitState.Wait) return;
		Transform pers_place = this.transform.FindChild("pers_place");
		int z;
		icon_pers_anim icon;
		Transform go;
		
		// The icon is made only while pers_place has no children, so repeated selects don't stack
		// icons; z is 0, so its local x is 0.
		if (pers_place.childCount==0) {
			z = 0;
			icon = null;
			go = null;
			if (UnitsController.instance.MyMirtessa!=null)
			if (BuildingsController.instance.GetMirtessaPlace()==this)
			if (UnitsController.instance.MyMirtessa.CurrentState == Mirtessa.UnitState.Wait)
			{
				go = ((GameObject)Object.Instantiate(iUI.instance.icon_pers)).transform;
				go.parent = pers_place;
				go.localPosition = new Vector3(z*100,0,0);
				icon = (icon_pers_anim) go.GetComponent(typeof(icon_pers_anim));
				icon.SetMirtessaAvatar();
				
				z ++;}
		}

        if (!iUI.instance.LevelLoaded) return;
		Building mirtessaPlace =null;
		//ищем место для мирты
		foreach (Building b in BuildingsController.instance.Buildings) if (b.GetType()==typeof(MirtessaPlace)){mirtessaPlace=b; break;}
		if (!mirtessaPlace) {Debug.Log("Что-то пошло не так!"); return;}
		WayPoint pair = mirtessaPlace.ConnectedPoint;
		WayPoint thisw = ConnectedPoint;
		
		WayPoint[] ways = WayPointsController.instance.GetShortestPath(thisw, pair);
		// A path of fewer than two waypoints counts as no route, and Mirtessa stays put.
		if (ways.Length<2) {Debug.Log("пока не пройти!"); return;}
		print(UnitsController.instance.MyMirtessa.Run(mirtessaPlace)); 
		UnitsController.instance.MyMirtessa.CurrentState = Mirtessa.UnitState.Walk;
		// The building removes itself only after Mirtessa has been sent off and set to Walk.
		BuildingsController.instance.Delete (this);
		
	}

	public override int TimeToUpgrade(){return 0;}
	
	public override int[] NeedToUpgrade(){return new int[4]{0, 0, 0, 0};}

}
