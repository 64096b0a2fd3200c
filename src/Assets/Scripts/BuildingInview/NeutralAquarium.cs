/*
 * A neutral 3D-model building that can't be reached: TryReach sets the arrow cursor and returns
 * notaccessable, UpdateImage does nothing, and upgrades cost nothing.
 */
using UnityEngine;

[System.Serializable]
public class NeutralAquarium : Building, INeutral {
	public int state;
	public override void Start(){
		base.Start();//если что-то пойдет не так, то проверить базовые start
	}

	public override void Initialize(){
		Model3d = true;			
		Level = 0;
		AccessLevels = new int[]{0, 1};
	}
	

	public override void UpdateImage(){ 
	}

	public override int[] NeedToUpgrade(){return new int[]{0, 0, 0, 0};}
	
	public override Building.ReachableType TryReach(){
		CursorState = cursor.CursorState.arrow;
		return ReachableType.notaccessable;
	}
}
