/*
 * Keeps the static Loader instance and tears down a loaded level by asking each controller, and
 * then the interface, to clear its part.
 */
using UnityEngine;

public partial class Loader : MonoBehaviour
{
	[System.NonSerialized]
	public static Loader instance;

	public virtual void Awake ()
	{
		instance = this;
	}

	// clears what Load built: buildings, waypoints, decorations, units, bonuses, tasks, cinemations
	public virtual void Unload ()
	{
		BuildingsController.instance.Clear ();
		WayPointsController.instance.Clear ();
		DecorsController.instance.Clear ();
		UnitsController.instance.SetAerin (false);
		UnitsController.instance.SetMirtessa (false);
		UnitsController.instance.SetGryphon (false);
		// Besides the workers, this empties the job queue and makes a victory animation still
		// waiting break off before it calls Win.
		UnitsController.instance.DeleteAllWorkers ();
		BonusController.instance.Clear ();
		Tasks.instance.Clear ();
		CinemaController.instance.Clear ();
		iUI.instance.LevelLoaded = false;
	}
}
