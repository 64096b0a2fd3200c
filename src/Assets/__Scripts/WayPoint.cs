/*
 * Defines a path-graph node that, in edit mode, can be clicked to open its parameter window and
 * dragged with the cursor, carrying its connected buildings along. Start binds these handlers to
 * the dragable on a child named "collider". Step-on events go to optional listeners. vertex is
 * scratch state rewritten by each WPControllerCapital.GetShortestPath call.
 */
using System;

/// <summary>
/// Per-search bookkeeping: cost is path length from the start, previous is the predecessor used to
/// rebuild the route, and done marks a node that has been expanded.
/// </summary>
[Serializable]
public struct Vertex
{
	public  float cost;
	public  WayPoint previous;
	public  bool done;
}

[Serializable]
public class WayPoint : UnityEngine.MonoBehaviour
{
	public int                       index;
    public Vertex                    vertex;
    public WayPoint[]                ConnectedWayPoints;

    public Action<Worker>            WorkerListener;
	public Action                    AerinListener;


	public virtual void Start()
	{
		UnityEngine.Transform colliderTr= this.transform.FindChild( "collider");
		// Without that child no handlers are attached, so the waypoint cannot be clicked or
		// dragged.
		if( colliderTr == null )
		{return;
		}

		 dragable dr= (dragable) colliderTr.GetComponent(typeof(dragable));
		dr.OnDown = this.MouseDown;
		dr.OnDragBegin = delegate { this.DragBegin(); };
		dr.OnDrag = v => this.Drag( v );
		dr.OnDragEnd = delegate { this.DragEnd(); };
	}

	public virtual void WorkerStepOn(Worker w)
	{
		if(WorkerListener != null) WorkerListener(w);
	}

	public virtual void AerinStepOn( Aerin a )
	{
		if(AerinListener != null) AerinListener();
	}

	public virtual int Index
	{
		get{
			return  index;
		}
		set{
         	index = value;
		}
	}

	public virtual void MouseDown( UnityEngine.GameObject ob )
	{
		if( !EditorController.EditMode )
		{
			return;
		}
		EditorController.instance.OpenParamWindow(this);
	}

	public virtual void DragBegin()
	{
		if( !EditorController.EditMode || !EditorController.EditWayPoints )
		{
			return;
		}
		EditorController.instance.ActiveWayPoint = this;
	}

	public virtual void Drag( UnityEngine.Vector2 v )
	{
		if( !EditorController.EditMode || !EditorController.EditWayPoints )
		{
			return;
		}
		 // Only x and y follow the point from cursor.pos_main(); z keeps its value.
		 float x= cursor.pos_main().x;
		 UnityEngine.Vector3 pos= this.transform.position;
		pos.x = x;
		this.transform.position = pos;

		 float y= cursor.pos_main().y;
		pos = this.transform.position;
		pos.y = y;
		this.transform.position = pos;
		 this.RepositionConnected();
	}

	public virtual void RepositionConnected()
	{
		 Building[] arr= BuildingsController.instance.GetConnected(this);

		foreach( Building building in arr )
		{
			 // Each connected building is placed at the waypoint position minus its Anchor, so a
			 // waypoint at (5,2) with anchor (1,1) puts the building at (4,1); ChangePosition is
			 // then called on it.
			 float x= ( this.transform.position.x - building.Anchor.x );
			 UnityEngine.Vector3 pos= building.transform.position;
			pos.x = x;
			building.transform.position = pos;

			 float y= ( this.transform.position.y - building.Anchor.y );
			pos = building.transform.position;
			pos.y = y;
			building.transform.position = pos;
			 building.ChangePosition();
		}
	}


	public virtual void DragEnd()
	{
		if( !EditorController.EditMode || !EditorController.EditWayPoints )
		{
			return;
		}
		EditorController.instance.ActiveWayPoint = null;
	}
}
