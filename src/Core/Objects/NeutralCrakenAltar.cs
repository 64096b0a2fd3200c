/*
 * Holds a neutral altar that is drawn as a 3D model, starts at level 0, costs nothing to upgrade
 * and can never be reached.
 */
using System;
using UnityEngine;

[System.Serializable]
public class NeutralCrakenAltar : Building, INeutral
{
    public int state = 0;
    public override void Start() 
    {
		base.Start();  
    }

    public override void Initialize()
    {
		Model3d=true;
        Level = 0;
        AccessLevels = new int[] { 0,1 };
    }
    
    public override void UpdateImage()
    {
        // Unnecessary, because 3d-sprite exists (so there is not any statuses)
    }

    public override int[] NeedToUpgrade()
    {
        return new int[4] {0,0,0,0};
    }
    
    public override Building.ReachableType TryReach()
    {
        // The plain arrow cursor is shown because the altar reports itself as not accessible.
        CursorState = cursor.CursorState.arrow;
        return ReachableType.notaccessable;
    }

}
