/*
 * Defines a serializable cutscene event and the enums it uses. Both constructors start from an
 * all-zero struct, then set the type, start 0, length 1, empty dialogue text and, for camera
 * moves, both scales 1. One takes the enum value, the other its name as text. text() turns the
 * type into a short label, using the unit type's name for unit moves.
 */
using UnityEngine;

[System.Serializable]
public struct CinemaEvent 
{
	public bool view;
	
	public cinemaTypes type;
	public int start;
	public int length;

    public string dialogueText;
    public bool dialogueAutoSwitch;

    public Vector2 camStartPos; 
    public Vector2 camEndPos;

    public float camStartScale; 
    public float camEndScale;

    public unitTypes unitType;
    public unitAnimTypes unitAnimType;

    public int unitStartWP;
    public int unitEndWP;
    public int unitAnimation;

    public int unitRotateFrom;
    public int unitRotateTo;
		
	/// <summary>
	/// Calling this() zero-fills every field first, so the struct is fully assigned before the few
	/// set here.
	/// </summary>
	public CinemaEvent(cinemaTypes t) : this()
	{
		type = t;	
		start = 0;
		length = 1;
        dialogueText = string.Empty;
        if (type == cinemaTypes.cameraMove)
        {
            camStartScale = 1;
            camEndScale = 1;
        }
	}

    public CinemaEvent(string s) : this()
    {
        // The local shadows the field, hence this.type below; an unknown name such as "zoom" logs
        // and keeps 0, which is cameraMove, so it also gets scales of 1.
        cinemaTypes type = 0;

        switch(s)
        {
            case "fade":
                type = cinemaTypes.fade;
                break;
            case "cameraMove":
                type = cinemaTypes.cameraMove;
                break;
            case "unitMove":
                type = cinemaTypes.unitMove;
                break;
            case "dialogue":
                type = cinemaTypes.dialogue;
                break;
            default:
                Debug.Log("unknown Type");
                break;
        }
        
        this.type = type;
        this.start = 0;
        this.length = 1;
        this.dialogueText = string.Empty;

        if(type == cinemaTypes.cameraMove)
        {
            camStartScale = 1;
            camEndScale = 1;
        }
    }

	public string text()
	{
        string ret = "?";
		switch(type)
		{
			case cinemaTypes.cameraMove:
			ret = "camera";
			break;
			
			case cinemaTypes.unitMove:
			ret = unitType.ToString();
			break;

            case cinemaTypes.dialogue:
            ret = "dialogue";
            break;

            case cinemaTypes.fade:
            ret = "fade";
            break;
		}
		return ret;
	}

}


/// <summary>
/// Unity serializes enum fields by their integer value, so reordering members changes what saved
/// events mean.
/// </summary>
public enum cinemaTypes
{
	cameraMove,
	unitMove,
    dialogue,
    fade
}

public enum unitTypes
{
	climberLeft,
	climberRight,
    enemy,
    item,

	vountain,
	wizard,

    knight,
    ninja,
	aerin, worker, mirtessa, gryphon, mortess, ship, troll, ork, ant, citizen, yeti, duke,
}

public enum unitAnimTypes
{
	stand,
	walk,
	fall,
    jumpUp,
    jumpDown,
    die,
		
	attack,
    climbRope,
    climbRopeRotate,
		
	attackWithSpriteAnimation,
	stay, go, anim, rotate,
}
