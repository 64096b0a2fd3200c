/*
 * Base behaviour for clickable map objects: buildings, blockers, resources, neutral objects and
 * items. Awake gathers the child colliders and anchor. Clicks and hovers then arrive through
 * dragable callbacks and go to TryReach, which picks the serving unit (worker, Aerin, Mirtessa or
 * the gryphon) and returns a ReachableType. MouseIn turns that result into a selection mode, and
 * MouseClick turns it into a unit order. Changing Level runs a fixed refresh chain (level state,
 * image, selection, icons), and the unit finish methods award score, raise task events and take
 * the next queued building. The colliders array, _level, _anchor and the 3D model holder are
 * shared by most members.
 */
using System;
using System.Collections;
using UnityEngine;
using CompilerGenerated;

[System.Serializable]
public partial class Building : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Unit currently dispatched to this building. Writing the field directly skips the
	/// UpdateSelect refresh that the WaitingFor setter does. While it is non-null, TryReach answers
	/// noworkers and UpdateIcon withholds both the repair and upgrade icons.
	/// </summary>
	public Unit _waitingFor;
	public apn OnLevelChange;
	/// <summary>
	/// Overwritten by every TryReach call, which first resets it to arrow and then sets the cursor
	/// of the unit that serves the building; MouseIn copies it to the active cursor.
	/// </summary>
	public cursor.CursorState CursorState;
	/// <summary>
	/// Current level. Level 0 means the broken or unbuilt state: the repair icon, "Repair" cost
	/// text and most "_info" versus "Fixed_info" choices hinge on it.
	/// </summary>
	private int _level;
	/// <summary>
	/// Explicit level cap captured in Awake; while it is 0, and always for several production
	/// types, LevelMax uses MaxAccessLevels instead.
	/// </summary>
	private int _levelmax;
	/// <summary>
	/// Level values whose minimum and maximum are reported by MinAccessLevels and MaxAccessLevels;
	/// null or empty counts as 0.
	/// </summary>
	private int[] _accessLevels;
	/// <summary>
	/// One visual per level, indexed by level number; UpdateImage activates only the entry at
	/// Level.
	/// </summary>
	private UnityEngine.Transform[] _objectLevels;
	/// <summary>
	/// Waypoint this building stands on; the ConnectedPoint setter snaps the building so that its
	/// anchor lands on the waypoint.
	/// </summary>
	private WayPoint connectedPoint;
	/// <summary>
	/// Colliders found by SetColliders. ColliderCenter, InfoPos, SelectPos and the gizmo drawing
	/// all read it, and InfoPos and SelectPos index element 0 directly.
	/// </summary>
	private UnityEngine.Collider[] colliders;
	/// <summary>
	/// Local position of the "_anchor" child, or zero without one; the point that ConnectedPoint,
	/// Inverted and Drag keep aligned with a waypoint or the mouse.
	/// </summary>
	private UnityEngine.Vector3 _anchor;
	/// <summary>
	/// Horizontal mirror state applied through localScale.x by the Inverted setter.
	/// </summary>
	private bool _inverted;
	/// <summary>
	/// Whether the building shows the "ModelHolder" child; set through Model3d.
	/// </summary>
	private bool _model3d;
	/// <summary>
	/// Rotation in degrees around the model's local y axis; it also sets the direction in which the
	/// model is pushed away from the pivot.
	/// </summary>
	private float _angle3d;
	/// <summary>
	/// Distance from the pivot to the model along the direction given by _angle3d.
	/// </summary>
	private int _distance3d;
	/// <summary>
	/// The "ModelHolder" transform, found lazily by the Model3d setter. While it is missing, the
	/// Angle3d and Distance3d setters do nothing and their getters return 0.
	/// </summary>
	private UnityEngine.Transform _ob3d;
	/// <summary>
	/// Whether the building is currently listed with UIAnim's message set; kept in step by the
	/// Message setter.
	/// </summary>
	private bool _message;
	private bool _animbulk;
	/// <summary>
	/// Draw order; the Order setter maps it to local z = -order.
	/// </summary>
	private int _order;

	/// <summary>
	/// Outcome of TryReach. MouseClick branches on it to queue, dispatch or reject, and MouseIn
	/// maps it to a selection mode.
	/// </summary>
	[System.Serializable]
	public enum ReachableType {
		undefined = 0,
		notaccessable = 1,
		notready = 2,
		buisy = 3,
		noresouces = 4,
		noworkers = 5,
		nogryphon = 6,
		noplacereadygryphon = 7,
		noaerin = 8,
		nomirtessa = 9,
		nopath = 10,
		reachable = 11,
	}
	/// <summary>
	/// Last result stored by MouseClick or MouseIn; it stays undefined until one of them runs.
	/// </summary>
	public ReachableType reachableType;

	/// <summary>
	/// Seeds reachableType with undefined so the field has a defined value before any hover or
	/// click evaluates the building.
	/// </summary>
	public Building()
	{
		this.reachableType = Building.ReachableType.undefined;
	}

	/// <summary>
	/// Must run before anything that reads colliders or Anchor, because ColliderCenter, InfoPos,
	/// SelectPos and ConnectedPoint depend on the values set here.
	/// </summary>
	public virtual void Awake()
	{
		// The "_colliders" child holds the clickable shapes; SetColliders also wires their
		// dragable callbacks to this building.
		SetColliders(transform.FindChild("_colliders"));
		// A missing "_anchor" child leaves the anchor at the building's own pivot.
		UnityEngine.Transform anchor = this.transform.FindChild("_anchor");
		if (!anchor)
			this._anchor = new UnityEngine.Vector3(((float)(0)), ((float)(0)), ((float)(0)));
		else
			this._anchor = anchor.localPosition;
		// Captures whatever level is set at wake time as the cap; when that is 0, LevelMax falls
		// back to MaxAccessLevels.
		this._levelmax = Level;
	}

	/// <summary>
	/// Makes the children of root the active collider set. The old set's parent is hidden and root
	/// is shown. Each child with a collider is collected and given a dragable (newly added ones are
	/// frozen). The dragable's click, press, drag and hover events are routed to this building. The
	/// array of collected colliders replaces colliders.
	/// </summary>
	public virtual void SetColliders(UnityEngine.Transform root)
	{
		if (!root)
			MonoBehaviour.print("can't set colliders");
		// The early return stops a repeated call with the same root from hiding and re-wiring the
		// set it already uses.
		if (colliders != null && colliders.Length > 0)
		{
			if (colliders[0].transform.parent == root)
				return;
			// Only the parent of the first collider is hidden, so this assumes the previous set
			// shares one parent, as a set built by this method does.
			colliders[0].transform.parent.active = false;
		}
		root.active = true;
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		// Enumerating a Transform yields its direct children only, so colliders deeper in the
		// hierarchy are not collected.
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(root);
		while (enumerator.MoveNext())
		{
			object obj;
			if ((obj = enumerator.Current) is UnityEngine.Transform);
			else
				obj = (object)Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(UnityEngine.Transform));
			UnityEngine.Transform transform = (UnityEngine.Transform)obj;
			// Children without a collider get no dragable and are left out of colliders.
			if (!transform.collider)
				continue;
			array.Add(transform.collider);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, transform);
			dragable dragable = (dragable)transform.GetComponent(typeof(dragable));
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, transform);
			if (!dragable)
			{
				// An added dragable starts frozen, while a dragable that already existed keeps its
				// own freezed setting.
				dragable = (dragable)transform.gameObject.AddComponent(typeof(dragable));
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, transform);
				dragable.freezed = true;
			}
			// The handlers are replaced rather than added to, so after this call each dragable
			// reports only to this building.
			dragable.OnClick = new apr(this.MouseClick);
			dragable.OnDown = new apr(this.MouseDown);
			dragable.OnDragBegin = apt.Adapt(new apq(this.DragBegin));
			dragable.OnDrag = apv.Adapt(new apu(this.Drag));
			dragable.OnDragEnd = apt.Adapt(new apq(this.DragEnd));
			dragable.OnIn = new apr(this.MouseIn);
			dragable.OnOut = new apr(this.MouseOut);
			// Dragging is allowed only while the editor is in building-edit mode, and the value is
			// fixed at the moment of this call, not re-read later.
			dragable.dragDisable = !(EditorController.EditMode &&
				EditorController.EditBuildings);
		}
		// Converts the UnityScript list to a typed array; with no collider-bearing children the
		// array is empty.
		this.colliders = (UnityEngine.Collider[])array.ToBuiltin(typeof(UnityEngine.Collider));
	}

	/// <summary>
	/// Disables every collider gathered by SetColliders without deactivating their game objects.
	/// </summary>
	public virtual void Deactivate()
	{
		for (int i = 0; i < this.colliders.Length; i++)
			this.colliders[i].enabled = false;
	}

	public virtual void Start()
	{
	}

	public virtual void ChangePosition()
	{
	}

	/// <summary>
	/// The setter acts only on a real change, so UIAnim never receives two adds or two removes in a
	/// row from this property.
	/// </summary>
	public virtual bool Message
	{
		get
		{
			return this._message;
		}
		set
		{
			if (value == this._message)
				return;
			this._message = value;
			if (this._message)
				UIAnim.instance.MessageAdd(this);
			else
				UIAnim.instance.MessageDel(this);
		}
	}

	public virtual void Initialize()
	{
	}

	public virtual void LateInitialize()
	{
	}

	public virtual void PlayWorkerVoiceOver()
	{
	}

	/// <summary>
	/// Random.value lies in [0, 1], so value * 2 + 1 truncates to 1 or 2 (3 only at exactly 1). For
	/// example, 0.7 gives 2.4, then 2, and plays "aerin_voice2".
	/// </summary>
	public virtual void PlayAerinVoiceOver()
	{
		int index = ((int)((UnityEngine.Random.value * 2) + 1));
		bgMusic.inst.play(Boo.Lang.Runtime.RuntimeServices.op_Addition("aerin_voice", index.ToString()));
	}

	public virtual void PlayGryphonnVoiceOver()
	{
		bgMusic.inst.play("gryphon_voice1");
	}

	public virtual void PlayMirtessaVoiceOver()
	{
		// Same scheme with three variants: 0.5 gives 2.5, then 2, and plays "mortessa_voice2"; a
		// value of exactly 1 would give 4.
		int index = ((int)((UnityEngine.Random.value * 3) + 1));
		bgMusic.inst.play(Boo.Lang.Runtime.RuntimeServices.op_Addition("mortessa_voice", index.ToString()));
	}

	public virtual void Select()
	{
	}

	public virtual void Deselect()
	{
	}

	/// <summary>
	/// Refreshes the optional repair and upgrade icons under "icons/". Repair is offered only at
	/// level 0. Upgrade needs a level above 0 and below LevelMax, plus enough resources. Either one
	/// also needs no unit on its way and the building not already queued in the unit stack.
	/// </summary>
	public virtual void UpdateIcon()
	{
		UnityEngine.Transform repairIcon = this.transform.FindChild("icons/icon_repair");
		if (repairIcon)
		{
			icon_repair_anim icon_repair_anim = (icon_repair_anim)repairIcon.GetComponent(typeof(icon_repair_anim));
			// The checks are chained so that each later controller query runs only while the
			// earlier conditions still hold.
			bool canRepair = Level == 0;
			if (canRepair)
			{
				canRepair = WaitingFor == null;
			}
			if (canRepair)
			{
				canRepair = !UnitsController.instance.IsBuildingInStack(this);
			}
			icon_repair_anim.CanRepair(canRepair);
			((icon_repair_anim)repairIcon.GetComponent(typeof(icon_repair_anim))).EnaughResources(BuildingsController.instance.IsEnoughResourcesForUpgrade(this));
			// Icons are re-laid out after each one changes, so the layout reflects the new
			// visibility.
			iUI.instance.IconRearrange(this);
		}
		UnityEngine.Transform upgradeIcon = this.transform.FindChild("icons/icon_upgrade");
		if (upgradeIcon)
		{
			icon_upgrade_anim icon_upgrade_anim = (icon_upgrade_anim)upgradeIcon.GetComponent(typeof(icon_upgrade_anim));
			// Example: Level 2, LevelMax 3, enough resources, WaitingFor null and not stacked
			// gives CanUpgrade(true); at Level 3 the Level < LevelMax step turns it false.
			bool canUpgrade = Level > 0;
			if (canUpgrade)
			{
				canUpgrade = BuildingsController.instance.IsEnoughResourcesForUpgrade(this);
			}
			if (canUpgrade)
			{
				canUpgrade = Level < LevelMax;
			}
			if (canUpgrade)
			{
				canUpgrade = WaitingFor == null;
			}
			if (canUpgrade)
			{
				canUpgrade = !UnitsController.instance.IsBuildingInStack(this);
			}
			icon_upgrade_anim.CanUpgrade(canUpgrade);
			iUI.instance.IconRearrange(this);
		}
	}

	/// <summary>
	/// Shows a countdown icon above the building for progress p, where p &gt;= 1 removes it. The
	/// icon is created from iUI's prefab when missing, so the first call after a removal starts a
	/// fresh one.
	/// </summary>
	public virtual void UpdateProgress(float p)
	{
		UnityEngine.Transform icons = this.transform.FindChild("icons");
		// The building itself is mirrored with scale x = -1 when inverted, so giving the icons
		// holder x = -1 cancels that and keeps icons readable.
		if (Inverted)
		{
			int scaleX = -1;
			UnityEngine.Vector3 localScale = icons.localScale;
			localScale.x = ((float)(scaleX));
			icons.localScale = localScale;
		}
		UnityEngine.Transform timeIcon = null;
		timeIcon = icons.FindChild("icon_time");
		if (!timeIcon)
		{
			timeIcon = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(((UnityEngine.Object)iUI.instance.icon_time))).transform;
			// The name lets later calls find and reuse this instance instead of spawning another.
			timeIcon.name = "icon_time";
			timeIcon.parent = icons;
		}
		// Projects the collider centre through the main camera, moves it 100 pixels up, and
		// converts back through the UI camera. A centre at screen (400, 300) puts the icon at UI
		// screen (400, 400).
		UnityEngine.Vector3 vector = UnityEngine.Camera.main.WorldToScreenPoint(ColliderCenter) + new UnityEngine.Vector3(((float)(0)), ((float)(100)), ((float)(0)));
		timeIcon.position = iUI.instance.camUI.ScreenToWorldPoint(vector);
		icon_time_anim icon_time_anim = (icon_time_anim)timeIcon.GetComponent(typeof(icon_time_anim));
		// The icon's own Destroy handles removal; the next call with p < 1 creates a new icon.
		if (p >= 1)
			icon_time_anim.Destroy();
		else
			icon_time_anim.SetProgress(p);
	}

	/// <summary>
	/// Same lifecycle as UpdateProgress for a build bar, but the bar sits at the icons holder's
	/// origin with no camera projection, and it is removed with Object.Destroy once p reaches 1.
	/// </summary>
	public virtual void UpdateBuildProgress(float p)
	{
		UnityEngine.Transform icons = this.transform.FindChild("icons");
		UnityEngine.Transform progressIcon = null;
		progressIcon = icons.FindChild("icon_progress");
		if (!progressIcon)
		{
			progressIcon = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(((UnityEngine.Object)iUI.instance.icon_progress))).transform;
			progressIcon.name = "icon_progress";
			progressIcon.parent = icons;
			progressIcon.localPosition = new UnityEngine.Vector3(((float)(0)), ((float)(0)), ((float)(0)));
		}
		icon_progress_anim icon_progress_anim = (icon_progress_anim)progressIcon.GetComponent(typeof(icon_progress_anim));
		if (p >= 1)
			UnityEngine.Object.Destroy(((UnityEngine.Object)progressIcon.gameObject));
		else
			icon_progress_anim.SetProgress(p);
	}

	/// <summary>
	/// Returns the world centre of the collider named "c1", or of the first collider when none has
	/// that name; with no colliders it returns the origin. UpdateProgress anchors the timer icon to
	/// it.
	/// </summary>
	public virtual UnityEngine.Vector3 ColliderCenter
	{
		get
		{
			if (colliders.Length == 0)
				return UnityEngine.Vector3.zero; else {
				{
					for (int i = 0; i < colliders.Length; i++)
					{
						if (((UnityEngine.Object)colliders[i]).name == "c1")
							return colliders [i].bounds.center;
					}
				}
				return colliders[0].bounds.center;
			}
		}
	}

	/// <summary>
	/// Mirrors the building horizontally and keeps its anchor on the same world x. The new x is old
	/// x - anchor.x * 2 * newScaleX. Example: anchor.x 10 at x 100 (anchor at 110); inverting gives
	/// scale -1 and x 120, and 120 - 10 is again 110.
	/// </summary>
	public virtual bool Inverted
	{
		get
		{
			return this._inverted;
		}
		set
		{
			if (this._inverted == value)
				return;
			this._inverted = value;
			// The x scale is forced to exactly -1 or 1, so any other x scale magnitude is lost
			// when the flag changes.
			int scaleX = ((int)((this._inverted)?-1:1));
			UnityEngine.Vector3 localScale = transform.localScale;
			localScale.x = ((float)(scaleX));
			transform.localScale = localScale;
			float positionX = transform.position.x - this.Anchor.x * 2 * transform.localScale.x;
			UnityEngine.Vector3 position = transform.position;
			position.x = ((float)(positionX));
			transform.position = position;
			// Subclass hook that runs after the flip and the position correction.
			this.UpdateInverted();
		}
	}

	public virtual void UpdateInverted()
	{
	}

	/// <summary>
	/// Stores the flag and, when enabling, finds "ModelHolder" once. It puts the shadow under the
	/// model and then re-applies the stored angle and distance, so the model, colliders, icons and
	/// shadow are repositioned together. Turning the flag off keeps the found holder.
	/// </summary>
	public virtual bool Model3d
	{
		get
		{
			return this._model3d;
		}
		set
		{
			this._model3d = value;
			if (this._model3d && (! this._ob3d))
				this._ob3d = transform.FindChild("ModelHolder");
			// The shadow is a sibling of ModelHolder, found through the holder's parent.
			UnityEngine.Transform shadow = this._ob3d.parent.FindChild("shadow");
			if (shadow)
			{
				// The shadow copies the model's local x and y but stays at local z -5.
				shadow.localPosition = new UnityEngine.Vector3(this._ob3d.localPosition.x, this._ob3d.localPosition.y, ((float)(-5)));
				// NeutralCatapult shadows are pinned to world z -250 instead.
				if (this as NeutralCatapult)
				{
					int depth = ((int)(-250));
					UnityEngine.Vector3 position = shadow.position;
					position.z = ((float)(depth));
					shadow.position = position;
				}
			}
			// Assigning the stored values re-runs their setters, which recompute every dependent
			// position from the current model holder.
			this.Angle3d = this._angle3d;
			this.Distance3d = this._distance3d;
		}
	}

	public virtual UnityEngine.Transform Object3d
	{
		get
		{
			return this._ob3d;
		}
	}

	/// <summary>
	/// The getter reports 0 while there is no model holder. The setter turns the model to the given
	/// yaw and places it on a circle of radius Distance3d with x = -sin(a) * d and y = -cos(a) * d.
	/// Colliders, icons and shadow then follow it.
	/// </summary>
	public virtual float Angle3d
	{
		get
		{
			if (! this._ob3d)
				return ((float)(0));
			return this._angle3d;
		}
		set
		{
			if (! this._ob3d)
				return;
			this._angle3d = value;
			UnityEngine.Quaternion localRotation = this._ob3d.localRotation;
			UnityEngine.Vector3 eulerAngles = localRotation.eulerAngles;
			eulerAngles.y = ((float)(this._angle3d));
			localRotation.eulerAngles = eulerAngles;
			this._ob3d.localRotation = localRotation;
			// Example: a = 0 and d = 10 gives (0, -10); a = 90 and d = 10 gives (-10, about 0).
			// The angle is converted from degrees to radians first.
			this._ob3d.localPosition = new UnityEngine.Vector3((UnityEngine.Mathf.Sin(this._angle3d * UnityEngine.Mathf.PI / 180f) * -this._distance3d), (UnityEngine.Mathf.Cos(this._angle3d * UnityEngine.Mathf.PI / 180f) * -this._distance3d), ((float)(0)));
			// NeutralCatapult models are pinned to world z -250 after the local placement.
			if (this as NeutralCatapult)
			{
				int depth = ((int)(-250));
				UnityEngine.Vector3 position = this._ob3d.position;
				position.z = ((float)(depth));
				this._ob3d.position = position;
			}
			// Moving the "_colliders" holder to the model's offset keeps the clickable area on the
			// displaced model.
			this._ob3d.parent.FindChild("_colliders").localPosition = this._ob3d.localPosition;
			UnityEngine.Transform icons = this._ob3d.parent.FindChild("icons");
			UnityEngine.Vector3 coord = UnityEngine.Vector3.zero;
			if (icons)
			{
				// Places the icons 20 screen pixels below the top of the info collider, measured
				// through the UI camera.
				coord = iUI.instance.camUI.WorldToScreenPoint(InfoPos) - new UnityEngine.Vector3(((float)(0)), ((float)(20)), ((float)(0)));
				icons.position = iUI.instance.camUI.ScreenToWorldPoint(coord);
			}
			UnityEngine.Transform shadow = this._ob3d.parent.FindChild("shadow");
			if (shadow)
			{
				shadow.localPosition = new UnityEngine.Vector3(this._ob3d.localPosition.x, this._ob3d.localPosition.y, ((float)(-5)));
				if (this as NeutralCatapult)
				{
					int shadowDepth = ((int)(-250));
					UnityEngine.Vector3 position = shadow.position;
					position.z = ((float)(shadowDepth));
					shadow.position = position;
				}
			}
		}
	}

	/// <summary>
	/// Same placement as Angle3d but for a new radius with the stored angle. The shadow follows at
	/// local z -5, and no catapult depth is applied to it here.
	/// </summary>
	public virtual int Distance3d
	{
		get
		{
			if (! this._ob3d)
				return 0;
			return this._distance3d;
		}
		set
		{
			if (! this._ob3d)
				return;
			this._distance3d = value;
			this._ob3d.localPosition = new UnityEngine.Vector3((UnityEngine.Mathf.Sin(this._angle3d * UnityEngine.Mathf.PI / 180f) * -this._distance3d), (UnityEngine.Mathf.Cos(this._angle3d * UnityEngine.Mathf.PI / 180f) * -this._distance3d), ((float)(0)));
			if (this as NeutralCatapult)
			{
				int depth = ((int)(-250));
				UnityEngine.Vector3 position = this._ob3d.position;
				position.z = ((float)(depth));
				this._ob3d.position = position;
			}
			this._ob3d.parent.FindChild("_colliders").localPosition = this._ob3d.localPosition;
			UnityEngine.Transform icons = this._ob3d.parent.FindChild("icons");
			UnityEngine.Vector3 coord = UnityEngine.Vector3.zero;
			if (icons)
			{
				coord = iUI.instance.camUI.WorldToScreenPoint(InfoPos) - new UnityEngine.Vector3(((float)(0)), ((float)(20)), ((float)(0)));
				icons.position = iUI.instance.camUI.ScreenToWorldPoint(coord);
			}
			UnityEngine.Transform shadow = this._ob3d.parent.FindChild("shadow");
			if (shadow)
				shadow.localPosition = new UnityEngine.Vector3(this._ob3d.localPosition.x, this._ob3d.localPosition.y, ((float)(-5)));
		}
	}

	public virtual UnityEngine.Transform[] ObjectLevels
	{
		get
		{
			return this._objectLevels;
		}
		set
		{
			this._objectLevels = value;
		}
	}

	/// <summary>
	/// Ignores the same value and any value above LevelMax. Otherwise it stores the level and runs
	/// the refresh chain in order: UpdateLevelState, UpdateImage, UpdateSelect, then UpdateIcon.
	/// Example: with LevelMax 3, setting 4 is ignored, while setting 2 from 1 runs the whole chain.
	/// </summary>
	public virtual int Level
	{
		get
		{
			return this._level;
		}
		set
		{
			if (this._level == value)
				return;
			if (value > LevelMax)
				return;
			this._level = value;
			this.UpdateLevelState();
			this.UpdateImage();
			this.UpdateSelect();
			this.UpdateIcon();
			// NeutralPit and Griffin also re-run ChangePosition after a level change.
			if (this as NeutralPit || this as Griffin)
				ChangePosition();
		}
	}

	/// <summary>
	/// For MainBuilding, Sawmill, Farm, Mine, Well, NeutralPit and BlockerAnimal, or while no
	/// explicit cap is stored, the cap is the largest access level. Example: a Farm with access
	/// levels {0, 1, 3} reports 3 whatever _levelmax holds.
	/// </summary>
	public virtual int LevelMax
	{
		get
		{
			return ((this as MainBuilding || this as Sawmill || this as Farm || this as Mine || this as Well || this as NeutralPit || this as BlockerAnimal || this._levelmax == 0) ? this.MaxAccessLevels : this._levelmax);
		}
		set
		{
			if (this._levelmax == value)
				return;
			// A cap below the current level is rejected, so Level never ends up above a newly set
			// cap through this setter.
			if (value < Level)
				return;
			this._levelmax = value;
			this.UpdateIcon();
		}
	}

	/// <summary>
	/// Unit heading to this building. A change refreshes the hover selection so the UI reflects the
	/// busy or free state at once.
	/// </summary>
	public virtual Unit WaitingFor
	{
		get
		{
			return this._waitingFor;
		}
		set
		{
			if (value == this._waitingFor)
				return;
			this._waitingFor = value;
			this.UpdateSelect();
		}
	}

	public virtual void UpdateState()
	{
	}

	public virtual UnityEngine.Vector3 Anchor
	{
		get
		{
			return this._anchor;
		}
	}

	public virtual int[] AccessLevels
	{
		get
		{
			return this._accessLevels;
		}
		set
		{
			this._accessLevels = value;
		}
	}

	/// <summary>
	/// Returns the smallest entry, or 0 for a null or empty array. Example: {2, 0, 3} gives 0.
	/// </summary>
	public virtual int MinAccessLevels
	{
		get
		{
			int min;
			if (this._accessLevels == null)
				return ((int)(0));
			if (this._accessLevels.Length == 0)
				return ((int)(0));
			min = this._accessLevels[0];
			{
				for (int i = 0; i < this._accessLevels.Length; i++)
				{
					if (this._accessLevels[i] < min)
						min = this._accessLevels[i];
				}
			}
			return min;
		}
	}

	/// <summary>
	/// Returns the largest entry, or 0 for a null or empty array. Example: {2, 0, 3} gives 3;
	/// UpdateImage and LevelMax both use it.
	/// </summary>
	public virtual int MaxAccessLevels
	{
		get
		{
			int max;
			if (this._accessLevels == null)
				return ((int)(0));
			if (this._accessLevels.Length == 0)
				return ((int)(0));
			max = this._accessLevels[0];
			{
				for (int i = 0; i < this._accessLevels.Length; i++)
				{
					if (this._accessLevels[i] > max)
						max = this._accessLevels[i];
				}
			}
			return max;
		}
	}

	/// <summary>
	/// Runs after each level change. Once the level is loaded it plays the bulk animation,
	/// completion sound and score. It always raises the "&lt;Type&gt;:LEVEL:&lt;n&gt;" task event
	/// and, when every building of the type shares the level, the ":ALL" event. Finally it rebuilds
	/// the hero marker icon.
	/// </summary>
	public virtual void UpdateLevelState()
	{
		// Sound, score and bulk animation wait until iUI reports the level loaded; the task events
		// and the hero marker further down run either way.
		if (iUI.instance.LevelLoaded)
		{
			if (Level != 0)
			{
				// Only non-zero levels of these production and hero-place types get the bulk
				// animation, started as a coroutine with a 0.5 argument.
				if (this as MainBuilding || this as Well || this as Farm || this as Sawmill || this as Mine || this as Griffin || this as MirtessaPlace)
				{
					StartCoroutine_Auto(BuildingsController.instance.AnimBulk(this, ((float)(0.5f))));
				}
			}
			// Reaching exactly level 1 on one of these types scores 150. For example, a Well going
			// from 0 to 1 earns 150, while a MainBuilding at level 1 matches neither list and
			// earns nothing.
			if (Level == 1 && this as Well || (Level == 1 && this as Farm || (Level == 1 && this as Sawmill || (Level == 1 && this as Mine || (Level == 1 && this as NeutralPit || (Level == 1 && this as Griffin || (Level == 1 && this as NeutralNest || (Level == 1 && this as MirtessaPlace || (Level == 1 && this as NeutralLighthouse || Level == 1 && this as NeutralDruidsAltar || Level == 1 && this as NeutralPond || Level == 1 && this as NeutralDam || Level == 1 && this as NeutralDam2 || Level == 1 && this as NeutralWellLava)))))))))
			{
				bgMusic.inst.playforce("building_complete");
				iUI.instance.AddScore(150);
			} else if (Level > 1 && this as MainBuilding || (Level > 1 && this as Well || (Level > 1 && this as Farm || (Level > 1 && this as Sawmill || Level > 1 && this as Mine))))
			{
				bgMusic.inst.playforce("building_complete");
				iUI.instance.AddScore(200);
			}
		}
		// The type's string form is used, so a type without a namespace yields keys such as
		// "Farm:LEVEL:2". A task marker is removed only when the task system accepts the event.
		if (Tasks.instance.CheckEvent(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.GetType(), ":LEVEL:"), Level.ToString())))
		{
			icon_task_anim icon_task_anim = (icon_task_anim)this.GetComponentInChildren(typeof(icon_task_anim));
			if (icon_task_anim)
				StartCoroutine_Auto(icon_task_anim.Delete());
		}
		// FindObjectsOfType returns active objects of this runtime type, including derived types.
		UnityEngine.Object[] buildings = UnityEngine.Object.FindObjectsOfType(this.GetType());
		// Any NeutralDruidsAltar, including a derived one, is compared against every
		// NeutralDruidsAltar instead of only its own runtime type.
		if (this as NeutralDruidsAltar)
			buildings = (NeutralDruidsAltar[])UnityEngine.Object.FindObjectsOfType(typeof(NeutralDruidsAltar));
		// Starts true and is cleared by any building at another level; the list includes this
		// building, so a lone instance always counts as "all".
		bool sameLevel = true;
		{
			for (int i = 0; i < buildings.Length; i++)
			{
				if (((Building)buildings[i]).Level != Level)
					sameLevel = false;
			}
		}
		if (sameLevel)
			if (this as NeutralDruidsAltar)
			{
				// An accepted "NeutralDruidsAltar:LEVEL:<n>:ALL" event starts cutscene "L14";
				// other types only report their ":ALL" event.
				if (Tasks.instance.CheckEvent(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("NeutralDruidsAltar:LEVEL:", Level.ToString()), ":ALL")))
					Cutscenes.instance.Play("L14");
			} else
				Tasks.instance.CheckEvent(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.GetType(), ":LEVEL:"), Level.ToString()), ":ALL"));
		UnityEngine.Transform icons = this.transform.FindChild("icons");
		icon_pers_anim icon_pers_anim = null;
		UnityEngine.Transform persIcon = null;
		// Any existing hero marker is removed first so the new one below reflects the current
		// level.
		if (icons && icons.FindChild("icon_pers"))
			UnityEngine.Object.Destroy(((UnityEngine.Object)icons.FindChild("icon_pers").gameObject));
		// At most one marker is created, with Aerin checked first. Aerin's sits at local z 155,
		// while the gryphon's and Mirtessa's sit at -85.
		if (BuildingsController.instance.ForAerin(this))
		{
			persIcon = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(((UnityEngine.Object)iUI.instance.icon_pers))).transform;
			persIcon.parent = icons;
			persIcon.name = "icon_pers";
			persIcon.localPosition = new UnityEngine.Vector3(((float)(0)), ((float)(0)), ((float)(155)));
			icon_pers_anim = (icon_pers_anim)persIcon.GetComponent(typeof(icon_pers_anim));
			icon_pers_anim.SetAerin();
			icon_pers_anim.SetTargetIcon();
		} else if (BuildingsController.instance.ForGryphon(this))
		{
			persIcon = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(((UnityEngine.Object)iUI.instance.icon_pers))).transform;
			persIcon.parent = icons;
			persIcon.name = "icon_pers";
			persIcon.localPosition = new UnityEngine.Vector3(((float)(0)), ((float)(0)), ((float)(-85)));
			icon_pers_anim = (icon_pers_anim)persIcon.GetComponent(typeof(icon_pers_anim));
			icon_pers_anim.SetGryphon();
			icon_pers_anim.SetTargetIcon();
		} else if (BuildingsController.instance.ForMirtessa(this))
		{
			persIcon = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(((UnityEngine.Object)iUI.instance.icon_pers))).transform;
			persIcon.parent = icons;
			persIcon.name = "icon_pers";
			persIcon.localPosition = new UnityEngine.Vector3(((float)(0)), ((float)(0)), ((float)(-85)));
			icon_pers_anim = (icon_pers_anim)persIcon.GetComponent(typeof(icon_pers_anim));
			icon_pers_anim.SetMirtessa();
			icon_pers_anim.SetTargetIcon();
		}
	}

	/// <summary>
	/// Called when a worker arrives. If the worker is the one awaited, the "icon_check" marker set
	/// by MouseClick is removed, and the arrival sound and effect play only when that marker
	/// existed.
	/// </summary>
	public virtual void WorkerReached(Worker worker)
	{
		if (WaitingFor == worker)
		{
			UnityEngine.Transform check = this.transform.FindChild("icon_check");
			if (check)
			{
				((icon_check_anim)check.GetComponent(typeof(icon_check_anim))).Destroy();
				this.PlayReachedSound(worker);
			}
		}
		// Re-evaluates the hover state when the cursor is on this building, so selection and
		// cursor reflect the arrival.
		if (iUI.instance.CursorOver == this)
			this.MouseIn(gameObject);
	}

	/// <summary>
	/// Re-runs the hover logic only when the cursor is on this building, and then resets the
	/// waypoint path display.
	/// </summary>
	public virtual void UpdateSelect()
	{
		if (iUI.instance.CursorOver == this)
		{
			this.MouseIn(gameObject);
			WayPointsController.instance.ResetPath();
		}
	}

	/// <summary>
	/// Coroutine run when a worker finishes. It stops the arrival particle effect, awards score by
	/// type, plays the blocker-removal sound, and raises the ":DELETE" and, for the last instance,
	/// ":DELETE:ALL" task events. It then sends a "worker_finished" cinema command and waits until
	/// the cinema stops playing.
	/// </summary>
	public virtual System.Collections.IEnumerator WorkerFinished(Worker worker)
	{
		UnityEngine.ParticleSystem fx = null;
		// Effects created by PlayReachedSound under the waypoint are found by name. The repair
		// effect is checked first, and only one of the two is removed.
		if (ConnectedPoint.transform.FindChild("fx_repair"))
		{
			fx = (UnityEngine.ParticleSystem)(ConnectedPoint.transform.FindChild("fx_repair").GetComponent(typeof(UnityEngine.ParticleSystem)));
			fx.Stop();
			// Stopping first and destroying two seconds later lets particles already emitted play
			// out.
			UnityEngine.Object.Destroy(((UnityEngine.Object)fx.gameObject), ((float)(2)));
		} else if (ConnectedPoint.transform.FindChild("fx_deleteblocker"))
		{
			fx = (UnityEngine.ParticleSystem)(ConnectedPoint.transform.FindChild("fx_deleteblocker").GetComponent(typeof(UnityEngine.ParticleSystem)));
			fx.Stop();
			UnityEngine.Object.Destroy(((UnityEngine.Object)fx.gameObject), ((float)(2)));
		}
		// The first matching type wins: for example RTree scores 40, BlockerBigStone 150 and
		// TreeOfLife 300; types not listed score nothing.
		if (this as RTree || this as RFood || this as RCrystall || this as RWater || this as Renewable || this as Warehouse || this as FishingPlace || this as MineLarge || this as WaterTower || this as RandomResource)
			iUI.instance.AddScore(40);
		else if (this as BlockerBulkStone || this as BlockerBulkSticks || this as BlockerBigCrystall)
			iUI.instance.AddScore(80);
		else if (this as BlockerPit || this as BlockerFire || this as BlockerMarsh)
			iUI.instance.AddScore(50);
		else if (this as BlockerStone || this as BlockerBridge || this as NeutralIceCube || this as NeutralIceWaterfall || this as NeutralRoots || this as NeutralSnowball || this as NeutralDarkCrystall || this as NeutralGeyser)
			iUI.instance.AddScore(100);
		else if (this as BlockerBigStone)
			iUI.instance.AddScore(150);
		else if (this as TreeOfLife)
			iUI.instance.AddScore(300);
		// Every IBlocker also plays the blocker-removal sound, independent of its score tier.
		if (this is IBlocker)
			bgMusic.inst.play("end_blocker_remove");
		if (Tasks.instance.CheckEvent(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.GetType(), ":DELETE")))
		{
			icon_task_anim icon_task_anim = (icon_task_anim)this.GetComponentInChildren(typeof(icon_task_anim));
			if (icon_task_anim)
				StartCoroutine_Auto(icon_task_anim.Delete());
		}
		// A count of 1 means this object is the last active instance of its type. The && stops
		// CheckEvent from running for any other count.
		if (UnityEngine.Object.FindObjectsOfType(this.GetType()).Length - 1 == 0 && Tasks.instance.CheckEvent(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.GetType(), ":DELETE:ALL")))
		{
		}
		string cmd = null;
		// Example: an RTree at level 0 on waypoint 12 sends "worker_finished:RTree:0:12".
		cmd = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("worker_finished:", this.GetType()), ":"), Level.ToString()), ":"), this.ConnectedPoint.index.ToString());
		CinemaController.instance.Show(cmd);
		{
			// Yields once per frame while the cinema plays, so a caller waiting on this coroutine
			// resumes only after it ends.
			for (; CinemaController.instance.IsPlaying;)
				yield return null;
		}
	}

	/// <summary>
	/// Called when Mirtessa arrives. It clears her hero marker if she serves this building, removes
	/// the check mark when she was the awaited unit, and runs the arrival sound step.
	/// </summary>
	public virtual void MirtessaReached()
	{
		if (BuildingsController.instance.ForMirtessa(this))
		{
			UnityEngine.Transform icons = this.transform.FindChild("icons");
			if (icons && icons.FindChild("icon_pers"))
				UnityEngine.Object.Destroy(((UnityEngine.Object)icons.FindChild("icon_pers").gameObject));
		}
		Mirtessa mirtessa = UnitsController.instance.MyMirtessa;
		if (WaitingFor == mirtessa)
		{
			UnityEngine.Transform check = this.transform.FindChild("icon_check");
			if (check)
				((icon_check_anim)check.GetComponent(typeof(icon_check_anim))).Destroy();
		}
		this.PlayReachedSound(UnitsController.instance.MyMirtessa);
	}

	/// <summary>
	/// Gryphon counterpart of MirtessaReached: it clears the gryphon marker, removes the check mark
	/// when the gryphon was awaited, and runs the arrival sound step.
	/// </summary>
	public virtual void GryphonReached()
	{
		if (BuildingsController.instance.ForGryphon(this))
		{
			UnityEngine.Transform icons = this.transform.FindChild("icons");
			if (icons && icons.FindChild("icon_pers"))
				UnityEngine.Object.Destroy(((UnityEngine.Object)icons.FindChild("icon_pers").gameObject));
		}
		Gryphon gryphon = UnitsController.instance.MyGryphon;
		if (WaitingFor == gryphon)
		{
			UnityEngine.Transform check = this.transform.FindChild("icon_check");
			if (check)
				((icon_check_anim)check.GetComponent(typeof(icon_check_anim))).Destroy();
		}
		this.PlayReachedSound(UnitsController.instance.MyGryphon);
	}

	/// <summary>
	/// Ends Mirtessa's job and raises the delete task events. She then either takes the next
	/// building queued for her or walks back to her place.
	/// </summary>
	public virtual void MirtessaFinished()
	{
		Mirtessa mirtessa = UnitsController.instance.MyMirtessa;
		// She must be Idle before the queued click, or TryReach would treat her Heal, Walk or
		// Pickup state as busy.
		mirtessa.CurrentState = Mirtessa.UnitState.Idle;
		if (Tasks.instance.CheckEvent(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.GetType(), ":DELETE")))
		{
			icon_task_anim icon_task_anim = (icon_task_anim)this.GetComponentInChildren(typeof(icon_task_anim));
			if (icon_task_anim)
				StartCoroutine_Auto(icon_task_anim.Delete());
		}
		if (UnityEngine.Object.FindObjectsOfType(this.GetType()).Length - 1 == 0)
			Tasks.instance.CheckEvent(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.GetType(), ":DELETE:ALL"));
		Building next = UnitsController.instance.buildingStackGet_mirtessa();
		if (next)
		{
			// The null object marks a queued click, so click-only sounds and balloons are skipped.
			// Because the building is removed from the stack only afterwards, TryReach and
			// MouseClick still see it as queued and do not charge its resources again.
			next.MouseClick(null);
			UnitsController.instance.buildingStackDel(next);
		} else
		{
			mirtessa.CurrentState = Mirtessa.UnitState.GoBack;
			mirtessa.Run(BuildingsController.instance.GetMirtessaPlace());
		}
	}

	/// <summary>
	/// Ends a gryphon attack. It scores monsters by kind, returns the gryphon to Idle, removes the
	/// target (a NeutralRedDragon is kept), raises the delete task events, takes the next queued
	/// building or flies home, and checks the hero achievements.
	/// </summary>
	public virtual void GryphonFinished()
	{
		BlockerMonster monster = this as BlockerMonster;
		// Trolls, ghosts, cave trolls and pirates score 80. Yetis, NeutralOgr and
		// BlockerBigMonster score 150; since && binds tighter than ||, the ogre and big-monster
		// tests do not need monster to be set.
		if (monster && (monster.CurrentMonsterType == BlockerMonster.MonsterType.Troll || monster.CurrentMonsterType == BlockerMonster.MonsterType.Ghost || monster.CurrentMonsterType == BlockerMonster.MonsterType.CaveTroll || monster.CurrentMonsterType == BlockerMonster.MonsterType.Pirate))
			iUI.instance.AddScore(80);
		else if (monster && monster.CurrentMonsterType == BlockerMonster.MonsterType.Yeti || this as NeutralOgr || this as BlockerBigMonster)
			iUI.instance.AddScore(150);
		Gryphon gryphon = UnitsController.instance.MyGryphon;
		// Setting Idle before the queued click keeps TryReach from reporting busy for Attack,
		// AttackIdle or Fly.
		gryphon.CurrentState = Gryphon.UnitState.Idle;
		// An exact type comparison, so only the NeutralRedDragon class itself is spared deletion.
		if (this.GetType() != typeof(NeutralRedDragon))
			BuildingsController.instance.Delete(this);
		if (Tasks.instance.CheckEvent(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.GetType(), ":DELETE")))
		{
			icon_task_anim icon_task_anim = (icon_task_anim)this.GetComponentInChildren(typeof(icon_task_anim));
			if (icon_task_anim)
				StartCoroutine_Auto(icon_task_anim.Delete());
		}
		if (UnityEngine.Object.FindObjectsOfType(this.GetType()).Length - 1 == 0)
			Tasks.instance.CheckEvent(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.GetType(), ":DELETE:ALL"));
		Building next = UnitsController.instance.buildingStackGet_gryphon();
		if (next)
		{
			next.MouseClick(null);
			UnitsController.instance.buildingStackDel(next);
		} else
		{
			gryphon.CurrentState = Gryphon.UnitState.GoBack;
			gryphon.Run(BuildingsController.instance.GetGryphonPlace());
		}
		Achievements.instance.CheckHero();
	}

	/// <summary>
	/// Called when Aerin arrives. It clears the message flag, awards 300 at once for BlockerRoots,
	/// removes the check mark when she was awaited, clears her hero marker if she serves this
	/// building, and runs the arrival sound step.
	/// </summary>
	public virtual void AerinReached()
	{
		if (Message)
			Message = false;
		if (this as BlockerRoots)
			iUI.instance.AddScore(300);
		Aerin aerin = UnitsController.instance.MyAerin;
		if (WaitingFor == aerin)
		{
			UnityEngine.Transform check = this.transform.FindChild("icon_check");
			if (check)
				((icon_check_anim)check.GetComponent(typeof(icon_check_anim))).Destroy();
		}
		if (BuildingsController.instance.ForAerin(this))
		{
			UnityEngine.Transform icons = this.transform.FindChild("icons");
			if (icons && icons.FindChild("icon_pers"))
				UnityEngine.Object.Destroy(((UnityEngine.Object)icons.FindChild("icon_pers").gameObject));
		}
		this.PlayReachedSound(aerin);
	}

	/// <summary>
	/// Ends Aerin's job. It scores story objects, returns her to Idle, starts the next building
	/// queued for her or sends her back to the main building, and then clears WaitingFor.
	/// </summary>
	public virtual void AerinFinished()
	{
		if (this as NeutralHangryWolf)
			iUI.instance.AddScore(100);
		else if (this as ItemEgg || this as ItemHandle || this as ItemKey || this as ItemPotion)
			iUI.instance.AddScore(1500);
		else if (this as NeutralRedDragon)
			iUI.instance.AddScore(1000);
		else if (this as NeutralMortess)
			iUI.instance.AddScore(1500);
		else if (this as NeutralParents && Level == 2)
			iUI.instance.AddScore(700);
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Idle;
		Building next = UnitsController.instance.buildingStackGet_aerin();
		if (next)
		{
			// As for the other heroes, the queued building is clicked while still stacked, so its
			// resources are not taken again.
			next.MouseClick(null);
			UnitsController.instance.buildingStackDel(next);
		} else
		{
			aerin.CurrentState = Aerin.UnitState.GoBack;
			aerin.Run(BuildingsController.instance.GetMainBuilding());
		}
		// Clearing WaitingFor last refreshes this building's hover state after the hand-off above.
		WaitingFor = null;
	}

	/// <summary>
	/// Hides level visuals 0 through MaxAccessLevels and then shows the one at Level. Example:
	/// access levels {0, 1, 2} at Level 1 hide entries 0 to 2 and re-show entry 1. The array must
	/// cover those indices, and null entries are skipped.
	/// </summary>
	public virtual void UpdateImage()
	{
		if (this._objectLevels == null)
			return;
		for (int i = 0; i < MaxAccessLevels + 1; i++)
		{
			if (this._objectLevels[i])
				this._objectLevels[i].active = false;
		}
		if (this._objectLevels[Level])
			this._objectLevels[Level].active = true;
	}

	/// <summary>
	/// Setting a waypoint moves the building so that its anchor lies on it. x is waypoint.x -
	/// anchor.x * scale.x and y is waypoint.y - anchor.y. Example: waypoint (200, 50) with anchor
	/// (10, 5) gives (190, 45), or x 210 when inverted. Null only clears the link.
	/// </summary>
	public virtual WayPoint ConnectedPoint
	{
		get
		{
			return this.connectedPoint;
		}
		set
		{
			this.connectedPoint = value;
			if (this.connectedPoint)
			{
				float positionX = this.connectedPoint.transform.position.x - this._anchor.x * transform.localScale.x;
				UnityEngine.Vector3 position = transform.position;
				position.x = ((float)(positionX));
				transform.position = position;
				float positionY = this.connectedPoint.transform.position.y - this._anchor.y;
				position = transform.position;
				position.y = ((float)(positionY));
				transform.position = position;
				// For the main building, every worker and Aerin are placed on its waypoint, and
				// their current position is set to it.
				if (this as MainBuilding)
				{
					Worker[] workers = UnitsController.instance.Workers;
					for (int i = 0; i < workers.Length; i++)
					{
						workers[i].currentPosition = this.ConnectedPoint;
						workers[i].transform.position = ConnectedPoint.transform.position;
					}
					if (UnitsController.instance.MyAerin)
					{
						UnitsController.instance.MyAerin.currentPosition = this.ConnectedPoint;
						UnitsController.instance.MyAerin.transform.position = ConnectedPoint.transform.position;
					}
				}
			}
		}
	}

	/// <summary>
	/// Top centre of the info box collider: the box bounds' centre raised by its y extent. The loop
	/// stops at the collider named "c1"; when there is none it ends on the last collider, unlike
	/// ColliderCenter, which falls back to the first. Angle3d uses this to place the icons.
	/// </summary>
	public virtual UnityEngine.Vector3 InfoPos
	{
		get
		{
			UnityEngine.BoxCollider boxCollider = (UnityEngine.BoxCollider)colliders[0];
			System.Collections.IEnumerator enumerator = colliders.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object obj;
				if ((obj = enumerator.Current) is UnityEngine.BoxCollider);
				else
					obj = (object)Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(UnityEngine.BoxCollider));
				boxCollider = (UnityEngine.BoxCollider)obj;
				if (((UnityEngine.Object)boxCollider).name == "c1")
				{
					break;
				}
			}
			return boxCollider.bounds.center + new UnityEngine.Vector3(0, boxCollider.extents.y, ((float)(0)));
		}
	}

	/// <summary>
	/// Bounds of the collider named "c0", or of the first collider otherwise; MouseClick centres
	/// the check mark on it.
	/// </summary>
	public virtual UnityEngine.Bounds SelectPos
	{
		get
		{
			UnityEngine.Bounds bounds = colliders[0].bounds;
			for (int i = 0; i < colliders.Length; i++)
			{
				if (((UnityEngine.Object)colliders[i]).name == "c0")
					return colliders[i].bounds;
			}
			return bounds;
		}
	}

	/// <summary>
	/// Builds the localized title shown for the object. Blockers, generators, resources, storages
	/// and postaments are tested first by interface. Then come the main building, a long list of
	/// types titled "&lt;TypeName&gt;_header", and a few level-dependent special cases. Items, and
	/// anything reaching the end, get an empty string.
	/// </summary>
	public virtual string GetHeader()
	{
		string txt = string.Empty;
		// Within this branch the ifs do not use else, so when several tests match, the last
		// matching assignment decides the key.
		if (this is IBlocker)
		{
			if (this as BlockerPit)
				txt = "BlockerPit";
			if (this as BlockerBridge && Level == 0)
				txt = "BlockerBridge";
			if (this as BlockerStone)
				txt = "BlockerStone";
			if (this as BlockerBigStone)
				txt = "BlockerBigStone";
			if (this as BlockerBigStone2)
				txt = "BlockerBigStone";
			if (this as BlockerFire)
				txt = "BlockerFire";
			if (this as BlockerBulkStone)
				txt = "BlockerBulkStone";
			if (this as BlockerBulkSticks)
				txt = "BlockerBulkSticks";
			if (this as BlockerBigCrystall)
				txt = "BlockerBigCrystall";
			if (this as BlockerAnimal)
				txt = "BlockerAnimal";
			if (this as BlockerGhostKing) txt = "BlockerGhostKing";
			if (this as BlockerMarsh && Level == 0)
				txt = "BlockerMarsh";
			if (this as BlockerRoots && Level == 0)
				txt = "BlockerRoots";
			if (this as TreeOfLife)
				txt = "TreeOfLife_header";
			if (this as Griffin)
				txt = "Griffin_header";
			if (this as NeutralOgr)
				txt = "NeutralOgr_header";
			if (this as BlockerGnom)
				txt = "BlockerGnom_header";
			if (this as BlockerGnomKing)
				txt = "BlockerGnomKing_header";
			if (this as BlockerTroll)
				txt = "BlockerTroll_header";
			if (this as BlockerDarkRoot) txt = "BlockerDarkRoot_header";
			if (this as BlockerBigShell)
				txt = "blockerbigshell_header";
			if (this as BlockerBubble)
				txt = "blockerbubble_header";
			BlockerMonster bm = this as BlockerMonster;
			if (bm)
			{
				// Monsters default to "BlockerMonster"; Venus, CaveTroll, Bandit, Knight and
				// Pirate replace it with their own key.
				txt = "BlockerMonster";
				if (bm.CurrentMonsterType == BlockerMonster.MonsterType.Venus)
					txt = "BlockerMonsterVenus";
				if (bm.CurrentMonsterType == BlockerMonster.MonsterType.CaveTroll) txt = "BlockerMonsterCaveTroll";
				if (bm.CurrentMonsterType == BlockerMonster.MonsterType.Bandit)
					txt = "BlockerMonsterBandit";
				if (bm.CurrentMonsterType == BlockerMonster.MonsterType.Knight)
					txt = "BlockerMonsterKnight";
				if (bm.CurrentMonsterType == BlockerMonster.MonsterType.Pirate) txt = "BlockerMonsterPirate";
			}
			BlockerBigMonster bigMonster = this as BlockerBigMonster;
			// Big monsters return at once with the short type name plus the monster type's enum
			// name and "_header".
			if (bigMonster) return LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, ((System.Enum)bigMonster.CurrentMonsterType).ToString()), "_header"));
			if (this as BlockerAnt2)
				txt = "BlockerAnt2_header";
			// A blocker that matched no test gets an empty title rather than a lookup of an empty
			// key.
			return (txt != string.Empty) ? LanguageManager_js.GetText(txt) : string.Empty;
		} else if (this is IResourceGenerator)
		{
			if (this as Sawmill)
				txt = "Sawmill_header";
			if (this as Farm)
				txt = "Farm_header";
			if (this as Mine)
				txt = "Mine_header";
			if (this as Well)
				txt = "Well_header";
			// Example: a Farm at level 2 reads as the Farm title, ": ", the "Level" text and " 2";
			// at level 0 the "IsBroken" text replaces the level.
			string s = Boo.Lang.Runtime.RuntimeServices.op_Addition(LanguageManager_js.GetText(txt), ": ");
			s = Boo.Lang.Runtime.RuntimeServices.op_Addition(s, ((Level != 0) ? Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(LanguageManager_js.GetText("Level"), " "), Level.ToString()) : LanguageManager_js.GetText("IsBroken")));
			return s;
		} else if (this is IResource)
		{
			if (this as RTree) txt = "Resource_Tree"; if (this as RFood) txt = "Resource_Food"; if (this as RCrystall)
				txt = "Resource_Crystall"; if (this as RWater) txt = "Resource_Water"; if (this as RandomResource) txt = "Resource_Random"; return LanguageManager_js.GetText(txt);
		} else if (this is IResourceStorage)
		{
			if (this as Warehouse) txt = "Warehouse"; if (this as FishingPlace) txt = "FishingPlace";
			if (this as MineLarge) txt = "MineLarge";
			if (this as WaterTower) txt = "WaterTower";
			return LanguageManager_js.GetText(txt);
		} else if (this is IResourcePostament)
			return LanguageManager_js.GetText("Renewable");
		else if (this as MainBuilding)
			return Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(LanguageManager_js.GetText("MainBuilding_header"), " ("), Level), ")");
		else if (this as Market || (this as NeutralPit && BuildingsController.instance.GetGryphonPlace().GetType() == typeof(NeutralPit) || this as NeutralStickKeeper || this as NeutralLighthouse || this as NeutralDruidsAltar || this as NeutralStoneGiant || this as NeutralIceCube || this as NeutralHangryWolf || this as NeutralNest || this as NeutralSnowball || this as NeutralMill || this as NeutralAirBalloon || this as NeutralDam || this as NeutralDam2 || this as NeutralGeyser && Level == 0 || this as NeutralIceWaterfall || this as NeutralPond || this as NeutralRoots || this as NeutralShip || this as NeutralCitizen || this as NeutralOgr || this as NeutralDarkCrystall || this as NeutralWellLava || this as NeutralChains || this as NeutralRedDragon || this as NeutralParents || this as NeutralMortess || this as ItemEgg || this as ItemHandle || this as ItemPotion || this as ItemKey || this as NeutralScarecrow || this as ItemGrass || this as Item_Scarecrow_Rag || this as Item_Scarecrow_Rake || this as NeutralIcePlato || this as NeutralJungleAltar || this as NeutralCleanAltar || this as NeutralWagonEmpty || this as NeutralLamp || this as NeutralStone || this as NeutralHangryOgr || this as NeutralKotelok || this as NeutralYetiHouse || this as NeutralYeti2 || this as NeutralStatue || this as NeutralJarovnya || this as NeutralTavern || this as NeutralLoza || this as ItemLuten || this as ItemHorn || this as ItemGateKey || this as Item_Leaf || this as NeutralWagon || this as NeutralWagonPlace || this as NeutralCatapult || this as NeutralStalagmit || this as BlockerMole || this as ItemCrystall || this as NeutralGate || this as NeutralGate2 || this as NeutralBigWeed || this as NeutralLiana || this as NeutralSnail || this as NeutralSnailPlace && Level == 0 || this as NeutralPromenad && Level == 0 || this as NeutralSmallTreeAnt || this as NeutralFlower || this as NeutralMushrooms || this as NeutralLianaCage || this as NeutralLeaf || this as NeutralTreeAntHand || this as NeutralPylon || this as MirtessaPlace || this as ItemStaff1 || this as ItemStaff2 || this as ItemStaff3 || this as ItemSpiderWeb || this as ItemStuddedBush || this as NeutralFlowerBush || this as NeutralBoat || this as NeutralChamberGates || this as NeutralMagicGates || this as NeutralMagicCasket || this as NeutralBigIvy || this as NeutralPort || this as NeutralSteamMachine || this as BlockerAnt || this as BlockerAnt2 || this as NeutralDuke8 || this as NeutralShackles || this as BlockerDarkRoot || this as NeutralBigFlowerBush || this as NeutralTrollHouse || this as NeutralKotelokTroll || this as ItemGrassTroll || this as BlockerOmar || this as NeutralOmarPlace || this as ItemSeaweed || this as NeutralShell || this as ItemSharpCorall || this as ItemPearl || this as NeutralMermaindHome || this as NeutralWaterMill || this as NeutralSewer || this as NeutralIndustrialPipe || this as NeutralFactory || this as NeutralDirtyMeadow || this as NeutralDirtyPond || this as NeutralSulfur || this as NeutralVolcano || this as ItemBlacksmithHummer || this as NeutralMine || this as NeutralAquarium || this as NeutralAquariumPlace || this as NeutralAltarCrystall || this as ItemAltarCrystall || this as NeutralTrollKing || this as NeutralTrollAltar || this as NeutralTrollShaman || this as NeutralLavaPump || this as NeutralBigTree || this as NeutralTower || this as NeutralCastleGate || this as NeutralZeppelin || this as ItemZeppelinVint || this as NeutralTwistedRoots || this as NeutralGryphon || this as NeutralHardRoots || this as NeutralGriffins || this as NeutralColumn || this as NeutralFlyShip || this as MirtessaPlace2 || this as NeutralSmallCrystall || this as MechaMonstro || this as NeutralMechanoHardRoots || this as NeutralSmith || this as NeutralWaterCatapult || this as NeutralDutch || this as NeutralBlackHead || this as BlockerSulfur || this as NeutralCrakenAltarEmpty || this as NeutralCrakenAltar || this as NeutralCrakenAltarPlace || this as NeutralCrystalPlace || this as NeutralCannon1 || this as NeutralCannon2 || this as NeutralCannonBullets || this as NeutralDamb1 || this as NeutralDamb2 || this as NeutralCraken || this as NeutralSmallCrystall || this as NeutralL01ceRaft || this as ItemL01ceSail || this as ItemL01ceRope || this as ItemL01ceMarsh || this as NeutralL03ceLever || this as NeutralL04cePit || this as NeutralL04ceGate || this as NeutralL05cePiratHouse || this as NeutralL06ceTavern || this as NeutralL06ceCube || this as ItemL06ceBush || this as NeutralL07ceShip || this as NeutralL07ceFire || this as NeutralL07ceSnop))
			return LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_header"));
		else if (this as ItemGlasses_g1 || this as ItemGlasses_g2)
			return LanguageManager_js.GetText("ItemGlassLens_header");
		else if (this as ItemGlasses_op)
			return LanguageManager_js.GetText("ItemGlassOp_header");
		else if (this as NeutralSnow)
		{
			// NeutralSnow uses a "Stone" title at level 1 as a stone blocker. As an avalanche it
			// gets the "Lavina" title only while "Broken/snow" is active, and otherwise falls
			// through to the empty result. Plain snow uses its normal title.
			if ((this as NeutralSnow).stoneblocker && Level == 1)
				return LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Stone_header"));
			if ((this as NeutralSnow).lavina)
			{
				if (transform.FindChild("Broken/snow").active)
					return LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Lavina_header"));
			} else
				return LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_header"));
		} else if (this as NeutralSnop) return ((Level != 0) ? LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_header")) : LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Place_header")));
		else if (this as NeutralBigCrystal) return ((Level != 0) ? LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_header")) : LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_lvl0_header")));
		else if (this as NeutralPit && BuildingsController.instance.GetGryphonPlace().GetType() != typeof(NeutralPit))
			return string.Empty;
		else if (this is IItem)
			return string.Empty;
		// txt is set only in branches that return, so this line yields an empty string.
		return (txt != string.Empty) ? txt : string.Empty;
	}

	/// <summary>
	/// Builds the localized description, usually with a cost or yield filled in. Most types pick
	/// between "&lt;Type&gt;_info", which carries the upgrade cost, and "&lt;Type&gt;Fixed_info" by
	/// level. The level thresholds differ per group: 0, below 2, below 3, exactly 3 or at least 4.
	/// </summary>
	public virtual string GetInfoText()
	{
		string txt = string.Empty;
		if (this is IBlocker)
			return (this as BlockerGnom || this as BlockerGnomKing || this as BlockerTroll) ? GetTextBlocker(this) : ((this as BlockerBulkStone || this as BlockerBulkSticks || this as BlockerBigCrystall) ? GetTextHardBlocker(this) : ((this as BlockerAnt) ? LanguageManager_js.GetText("BlockerAnt_info") : (this as BlockerAnt2 ? LanguageManager_js.GetText("BlockerAnt2_info") : (this as BlockerGhostKing ? LanguageManager_js.GetText("BlockerGhostKing_info") : GetTextBlocker(this)))));
		else if (this is IResourceGenerator)
		{
			IResourceGenerator mine = this as IResourceGenerator;
			if (this as Sawmill)
				txt = "Sawmill_info";
			if (this as Farm)
				txt = "Farm_info";
			if (this as Mine)
				txt = "Mine_info";
			if (this as Well)
				txt = "Well_info";
			// Generators show the upgrade or repair cost plus the current yield through
			// GetText(string, int).
			return GetText(txt, mine.ResourceForGet());
		} else if (this is IResource)
		{
			IResource resource = this as IResource;
			// Resource slots are ordered trees, foods, crystals, waters. Example: an RFood with
			// ResourceGet() {0, 5, 0, 0} shows 5.
			if (this as RTree)
				txt = LanguageManager_js.GetText("Tree_info").Replace("%d", ((resource.ResourceGet()[0]).ToString()));
			if (this as RFood)
				txt = LanguageManager_js.GetText("Food_info").Replace("%d", ((resource.ResourceGet()[1]).ToString()));
			if (this as RCrystall)
				txt = LanguageManager_js.GetText("Crystall_info").Replace("%d", ((resource.ResourceGet()[2]).ToString()));
			if (this as RWater)
				txt = LanguageManager_js.GetText("Water_info").Replace("%d", ((resource.ResourceGet()[3]).ToString()));
			return txt;
		} else if (this is IResourceStorage)
		{
			IResourceStorage storage = this as IResourceStorage;
			if (this as Warehouse)
				txt = "Warehouse_info";
			else if (this as FishingPlace)
				txt = "FishingPlace_info";
			else if (this as MineLarge)
				txt = "MineLarge_info";
			else if (this as WaterTower)
				txt = "WaterTower_info";
			// Storages fill %d1 with the amount per pickup and %d2 with the amount held.
			return ((LanguageManager_js.GetText(txt).Replace("%d1", storage.ResourceForGet().ToString())).Replace("%d2", storage.GetAmount().ToString()));
		} else if (this as Market) return GetTextMarket(((Market)this));
		else if (this is IResourcePostament) return GetTextRenewable(((IResourcePostament)this));
		else if (this as MainBuilding) return ((Level >= LevelMax) ? LanguageManager_js.GetText("MainBuilding_info") : GetText("MainBuilding_info2", BuildingsController.instance.GetBuildingCost(this)));
		else if (this as NeutralPit)
		{
			NeutralPit np = this as NeutralPit;
			// Level 0 shows the first entry of NeedToUpgrade, level 1 the fixed text and higher
			// levels the healed text.
			return (np.Level != 0) ? ((np.Level != 1) ? LanguageManager_js.GetText("NeutralPitHealed_info") : LanguageManager_js.GetText("NeutralPitFixed_info")) : (LanguageManager_js.GetText("NeutralPit_info").Replace("%d", np.NeedToUpgrade()[0].ToString()));
		} else if (this as NeutralStickKeeper)
		{
			NeutralStickKeeper sk = this as NeutralStickKeeper;
			// The pickup requirement shown is slot 2 of NeedToPickup.
			return (sk.Level != 0) ? LanguageManager_js.GetText("NeutralStickKeeperUsed_info") : LanguageManager_js.GetText("NeutralStickKeeper_info").Replace("%d", sk.NeedToPickup()[2].ToString());
		} else if (this as NeutralLighthouse) return (Level == 3 ? LanguageManager_js.GetText("NeutralLighthouseFixed_info") : GetText("NeutralLighthouse_info", ((NeutralLighthouse)this).NeedToUpgrade()));
		else if (this as NeutralDruidsAltar) return (Level != 0 ? LanguageManager_js.GetText("NeutralDruidsAltarFixed_info") : GetText("NeutralDruidsAltar_info", ((NeutralDruidsAltar)this).NeedToUpgrade()));
		else if (this as NeutralStoneGiant)
		{
			NeutralStoneGiant sg = this as NeutralStoneGiant;
			return sg.Level != 0 ? LanguageManager_js.GetText("NeutralStoneGiantUsed_info") : GetText("NeutralStoneGiant_info", ((NeutralStoneGiant)this).NeedToUpgrade());
		} else if (this as NeutralIceCube) return GetText("NeutralIceCube_info", ((NeutralIceCube)this).NeedToUpgrade());
		else if (this as NeutralHangryWolf) return (Level != 0 ? LanguageManager_js.GetText("NeutralHangryWolfFixed_info") : GetText("NeutralHangryWolf_info", ((NeutralHangryWolf)this).NeedToUpgrade()));
		else if (this as NeutralNest) return (Level != 0 ? ((Level >= 4) ? LanguageManager_js.GetText("NeutralNestFixed_info") : LanguageManager_js.GetText("NeutralNestEgg_info")) : GetText("NeutralNest_info", ((NeutralNest)this).NeedToUpgrade()));
		else if (this as NeutralSnowball) return GetText("NeutralSnowball_info", ((NeutralSnowball)this).NeedToUpgrade());
		else if (this as NeutralMill) return (Level != 0 ? LanguageManager_js.GetText("NeutralMillFixed_info") : GetText("NeutralMill_info", ((NeutralMill)this).NeedToUpgrade()));
		else if (this as NeutralIceWaterfall) return GetText("NeutralIceWaterfall_info", ((NeutralIceWaterfall)this).NeedToUpgrade());
		else if (this as NeutralAirBalloon) return (Level != 0 ? LanguageManager_js.GetText("NeutralAirBalloonFixed_info") : GetText("NeutralAirBalloon_info", ((NeutralAirBalloon)this).NeedToUpgrade()));
		else if (this as NeutralPond) return (Level == 3 ? LanguageManager_js.GetText("NeutralPondFixed_info") : GetText("NeutralPond_info", ((NeutralPond)this).NeedToUpgrade()));
		else if (this as NeutralDam) return (Level == 3 ? LanguageManager_js.GetText("NeutralDamFixed_info") : GetText("NeutralDam_info", ((NeutralDam)this).NeedToUpgrade()));
		else if (this as NeutralDam2) return (Level == 3 ? LanguageManager_js.GetText("NeutralDam2Fixed_info") : GetText("NeutralDam2_info", ((NeutralDam2)this).NeedToUpgrade()));
		else if (this as NeutralGeyser && Level == 0) return GetText("NeutralGeyser_info", ((NeutralGeyser)this).NeedToUpgrade());
		else if (this as NeutralRoots) return GetText("NeutralRoots_info", ((NeutralRoots)this).NeedToUpgrade());
		else if (this as NeutralShip) return (Level != 0 ? LanguageManager_js.GetText("NeutralShipFixed_info") : GetText("NeutralShip_info", ((NeutralShip)this).NeedToUpgrade()));
		else if (this as NeutralIcePlato) return (Level != 0 ? LanguageManager_js.GetText("NeutralIcePlatoFixed_info") : GetText("NeutralIcePlato_info", ((NeutralIcePlato)this).NeedToUpgrade()));
		else if (this as NeutralCitizen) return (Level != 0 ? ((Level != 1) ? LanguageManager_js.GetText("NeutralCitizenFixed_info") : GetText("NeutralCitizen_info", ((NeutralCitizen)this).NeedToUpgrade())) : GetText("NeutralCitizenFixed_heal", ((NeutralCitizen)this).NeedToUpgrade()));
		else if (this as NeutralOgr) return GetText("NeutralOgr_info", ((NeutralOgr)this).NeedToRemove());
		else if (this as NeutralDarkCrystall) return GetText("NeutralDarkCrystall_info", ((NeutralDarkCrystall)this).NeedToUpgrade());
		else if (this as NeutralWellLava) return (Level == 3 ? LanguageManager_js.GetText("NeutralWellLavaFixed_info") : GetText("NeutralWellLava_info", ((NeutralWellLava)this).NeedToUpgrade()));
		else if (this as NeutralChains) return (Level != 0 ? LanguageManager_js.GetText("NeutralChainsFixed_info") : (!Inventory.instance.Get("handle") ? LanguageManager_js.GetText("NeutralChainsKey_info") : GetText("NeutralChains_info", ((NeutralChains)this).NeedToUpgrade())));
		else if (this as BlockerAnt) return (Level != 0 ? LanguageManager_js.GetText("BlockerAntFixed_info") : GetText("BlockerAnt_info", ((BlockerAnt)this).NeedToUpgrade()));
		else if (this as NeutralRedDragon) return GetText("NeutralRedDragon_info", ((NeutralRedDragon)this).NeedToUpgrade());
		else if (this as NeutralParents) return GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("NeutralParents", Level.ToString()), "_info"), ((NeutralParents)this).NeedToUpgrade());
		else if (this as NeutralMortess) return GetText("NeutralMortess_info", ((NeutralMortess)this).NeedToUpgrade());
		else if (this as ItemEgg) return GetText("ItemEgg_info", ((ItemEgg)this).NeedToUpgrade());
		else if (this as ItemPotion) return LanguageManager_js.GetText("ItemPotion_info");
		else if (this as ItemHandle) return LanguageManager_js.GetText("ItemHandle_info");
		else if (this as ItemKey) return LanguageManager_js.GetText("ItemKey_info");
		else if (this as ItemGrass || this as Item_Scarecrow_Pumpkin || this as Item_Scarecrow_Rag || this as Item_Scarecrow_Rake) return LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"));
		else if (this as NeutralJungleAltar) return (Level != 0 ? LanguageManager_js.GetText("NeutralJungleAltarFixed_info") : GetText("NeutralJungleAltar_info", (this as INeutral).NeedToUpgrade()));
		else if (this as NeutralCleanAltar) return (Level != 0 ? LanguageManager_js.GetText("NeutralCleanAltarFixed_info") : GetText("NeutralCleanAltar_info", (this as INeutral).NeedToUpgrade()));
		else if (this as NeutralCatapult || this as NeutralSteamMachine || this as NeutralCannon2) return (Level != 0 ? LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Fixed_info")) : GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), (this as INeutral).NeedToUpgrade()));
		else if (this as NeutralWagonEmpty) return (Level >= 3 ? LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Fixed_info")) : GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), (this as INeutral).NeedToUpgrade()));
		else if (this as NeutralCannonBullets)
		{
			NeutralCannonBullets ncb = this as NeutralCannonBullets;
			// Nothing is shown once no balls remain; otherwise %d is the remaining count.
			return ((ncb.balls <= 0) ? string.Empty : LanguageManager_js.GetText("NeutralCannonBullets_info").Replace("%d", ncb.balls.ToString()));
		} else if (this as NeutralKotelok || this as NeutralYetiHouse || this as NeutralStatue || this as NeutralBigWeed || this as NeutralPromenad || this as NeutralSmallTreeAnt || this as NeutralFlower || this as NeutralMushrooms || this as NeutralTreeAntHand || this as NeutralShackles || this as NeutralFlowerBush || this as NeutralChamberGates || this as NeutralMagicGates || this as NeutralBigIvy || this as NeutralBoat || this as NeutralBigFlowerBush || this as NeutralTrollHouse || this as MirtessaPlace || this as NeutralTrollAltar || this as NeutralLavaPump || this as NeutralBigTree || this as NeutralTower || this as NeutralCastleGate || this as NeutralTwistedRoots || this as NeutralGryphon || this as NeutralHardRoots || this as NeutralGriffins || this as NeutralColumn || this as BlockerOmar || this as NeutralMermaindHome || this as NeutralWaterMill || this as NeutralSewer || this as NeutralIndustrialPipe || this as NeutralFactory || this as NeutralMine || this as NeutralMechanoHardRoots || this as NeutralSulfur || this as BlockerSulfur || this as NeutralL01ceRaft || this as NeutralL03ceLever || this as NeutralL04ceGate || this as NeutralL05cePiratHouse || this as NeutralL06ceTavern || this as NeutralL07ceShip || this as NeutralL07ceSnop || this as NeutralCannon1 || this as NeutralZeppelin || this as NeutralSmallCrystall) return ((Level == 0) ? GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), ((INeutral)this).NeedToUpgrade()) : LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Fixed_info")));
		else if (this as NeutralLoza || this as NeutralLiana || this as NeutralLianaCage || this as NeutralLeaf || this as NeutralGate2 || this as NeutralDuke8 || this as NeutralDirtyMeadow || this as NeutralDamb1 || this as NeutralDamb2 || this as NeutralDirtyPond || this as NeutralCrakenAltarEmpty) return (Level < 3 ? GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), ((INeutral)this).NeedToUpgrade()) : LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Fixed_info")));
		else if (this as NeutralPylon || this as NeutralWaterCatapult || this as NeutralBigCrystal) return (Level < 2 ? GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), ((INeutral)this).NeedToUpgrade()) : LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Fixed_info")));
		else if (this as NeutralSnop) return (Level == 0 ? GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), ((INeutral)this).NeedToUpgrade()) : ((Level == 1) ? LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Fire_info")) : LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Fixed_info"))));
		else if (this as NeutralShell) return (Level == 0 ? LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Fixed_info")) : ((Level == 1) ? GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), ((INeutral)this).NeedToUpgrade()) : string.Empty));
		else if (this as NeutralBoat && Level == 1) return LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "NeedSail_info"));
		else if (this as MechaMonstro && Level == 1) return GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), ((INeutral)this).NeedToUpgrade());
		else if (this as NeutralDutch && Level == 1) return GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), ((INeutral)this).NeedToUpgrade());
		else if (this as NeutralKotelokTroll || this as NeutralAltarCrystall || this as NeutralL06ceCube) return ((Level == 0) ? GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "_info"), ((INeutral)this).NeedToUpgrade()) : ((Level == 1) ? LanguageManager_js.GetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(((System.Reflection.MemberInfo)this.GetType()).Name, "Fixed_info")) : string.Empty));
		else if (this as NeutralSnow && (this as NeutralSnow).lavina && transform.FindChild("Broken/snow").active) return GetText("NeutralLavina_info", ((NeutralSnow)this).NeedToUpgrade());
		else if (this is IItem) return string.Empty;
		// txt is set only in branches that return, so falling through yields an empty string.
		return (txt != string.Empty) ? txt : string.Empty;
	}

	/// <summary>
	/// Below the cap, the building cost is listed and placed at %s in the "Upgrade" text, or in
	/// "Repair" at level 0. Above level 0, s is appended with %d set to r. Example: cost {20, 0, 5,
	/// 0} and r 4 at level 1 of 3 give an upgrade line with 20 trees and 5 crystals, then the yield
	/// line with 4.
	/// </summary>
	public virtual string GetText(string s, int r)
	{
		string txt = string.Empty;
		{
			if (Level < LevelMax)
			{
				string cost = string.Empty;
				string[] res_s = new string[] { "Resource_trees", "Resource_foods", "Resource_crystalls", "Resource_waters" };
				int[] rr = BuildingsController.instance.GetBuildingCost(this);
				// Without a cost entry the whole text is empty, including the yield line.
				if (rr == null) return string.Empty;
				{
					// Exactly four cost slots are read, and zero entries are skipped; a comma is
					// inserted only after the first listed entry.
					for (int i = 0; i < 4; i++)
						if (rr[i] > 0) cost = Boo.Lang.Runtime.RuntimeServices.op_Addition(cost, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition((cost != string.Empty) ? ", " : string.Empty, (rr[i]).ToString()), " "), LanguageManager_js.GetText(res_s[i])));
				}
				txt = (Level != 0) ? LanguageManager_js.GetText("Upgrade") : LanguageManager_js.GetText("Repair");
				txt = txt.Replace("%s", cost);
			}
			// At max level there is no cost line, so the yield text stands alone without a leading
			// line break.
			if (Level != 0) txt = Boo.Lang.Runtime.RuntimeServices.op_Addition(txt, Boo.Lang.Runtime.RuntimeServices.op_Addition((txt != string.Empty) ? System.Environment.NewLine : string.Empty, ((LanguageManager_js.GetText(s)).Replace("%d", (r.ToString())))));
		}
		return txt;
	}

	/// <summary>
	/// Lists the non-zero amounts of the four resource slots and puts them at %s of the text for
	/// key s. Unlike the int overload it applies no level or cap checks.
	/// </summary>
	public virtual string GetText(string s, int[] rr)
	{
		string txt = string.Empty;
		string cost = string.Empty;
		string[] res_s = new string[] { "Resource_trees", "Resource_foods", "Resource_crystalls", "Resource_waters" };
		{
			for (int i = 0; i < 4; i++)
				if (rr[i] > 0) cost = Boo.Lang.Runtime.RuntimeServices.op_Addition(cost, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition((cost != string.Empty) ? ", " : string.Empty, (rr[i]).ToString()), " "), LanguageManager_js.GetText(res_s[i])));
		}
		txt = LanguageManager_js.GetText(s).Replace("%s", cost);
		return txt;
	}

	/// <summary>
	/// Returns null for objects that are not IBlocker. It picks a key from the blocker kind and
	/// level and fills %s with the non-zero removal costs. Example: NeedToRemove {0, 10, 0, 2}
	/// becomes "10 &lt;foods&gt;, 2 &lt;waters&gt;".
	/// </summary>
	public virtual string GetTextBlocker(Building b)
	{
		IBlocker bb = b as IBlocker;
		if (bb == null)
		{
			Debug.Log("Попытка сформировать текст блокера у объекта, который таковым не является");
			return null;
		}
		string st = "Blocker_info";
		if (b as BlockerBridge)
			st = "BlockerBridge_info";
		if (b as BlockerMonster)
			st = "BlockerMonster_info";
		// The TreeOfLife, Griffin and BlockerAnimal tests come after the bridge and monster tests,
		// so for those types they decide the key.
		if (b as TreeOfLife)
			st = ((b as TreeOfLife).Lenta) ? "LifeTree_lenta" : ((b.Level == 0) ? "LifeTree_info" : "LifeTree_fixed");
		else if (b as Griffin)
			st = (b.Level == 0) ? "Griffin_info" : null;
		else if (b as BlockerAnimal)
			st = (b.Level == 0) ? "BlockerAnimal_info" : "BlockerAnimal_fixed";
		string s = LanguageManager_js.GetText(st);
		string[] ss = new string[] { "Resource_trees", "Resource_foods", "Resource_crystalls", "Resource_waters" };
		string txt = string.Empty;
		{
			for (int i = 0; i < 4; i++)
			{
				// NeedToRemove is called once per slot, four times in all.
				int r = bb.NeedToRemove()[i];
				if (r > 0) txt = Boo.Lang.Runtime.RuntimeServices.op_Addition(txt, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition((txt != string.Empty) ? ", " : string.Empty, r.ToString()), " "), LanguageManager_js.GetText(ss[i])));
			}
		}
		return (s.Replace("%s", txt));
	}

	/// <summary>
	/// Returns null for objects that are not IResource. Otherwise it puts the blocker's removal
	/// text first, then a line with the resources it yields, so bulk blockers show both cost and
	/// reward.
	/// </summary>
	public virtual string GetTextHardBlocker(Building b)
	{
		IResource bb = b as IResource;
		if (bb == null)
		{
			Debug.Log("Попытка сформировать текст блокера у объекта, который таковым не является");
			return null;
		}
		string s = LanguageManager_js.GetText("Resource_info");
		string[] ss = new string[] { "Resource_trees", "Resource_foods", "Resource_crystalls", "Resource_waters" };
		string txt = string.Empty;
		{
			for (int i = 0; i < 4; i++)
			{
				int r = bb.ResourceGet()[i];
				if (r > 0) txt = Boo.Lang.Runtime.RuntimeServices.op_Addition(txt, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition((txt != string.Empty) ? ", " : string.Empty, (r.ToString())), " "), LanguageManager_js.GetText(ss[i])));
			}
		}
		s = (s.Replace("%s", txt));
		return Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(GetTextBlocker(b), "\n"), s);
	}

	/// <summary>
	/// Fills %d with the amount per pickup and appends the name of the resource type, where 0 to 3
	/// index trees, foods, crystals and waters.
	/// </summary>
	public virtual string GetTextRenewable(IResourcePostament b)
	{
		string[] ss = new string[] { "Resource_trees", "Resource_foods", "Resource_crystalls", "Resource_waters" };
		string txt = null;
		txt = LanguageManager_js.GetText("Renewable_info");
		txt = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(txt.Replace("%d", (b.ResourceForGet().ToString())), " "), LanguageManager_js.GetText(ss[b.GetResourceType()]));
		return txt;
	}

	/// <summary>
	/// %res1 is always crystals (slot 2) and %res2 is the market's own resource type.
	/// </summary>
	public virtual string GetTextMarket(Market b)
	{
		string[] ss = new string[] { "Resource_trees", "Resource_foods", "Resource_crystalls", "Resource_waters" };
		string txt = null;
		txt = LanguageManager_js.GetText("Market_info");
		txt = txt.Replace("%res1", LanguageManager_js.GetText(ss[2]));
		txt = txt.Replace("%res2", LanguageManager_js.GetText(ss[b.GetResourceType()]));
		return txt;
	}

	public virtual void WaitASec(Worker worker)
	{
		worker.WaitASec();
	}

	public virtual bool animbulk
	{
		get
		{
			return this._animbulk;
		}
		set
		{
			this._animbulk = value;
		}
	}

	/// <summary>
	/// A change moves the building to local z = -order; for example, order 5 gives local z -5.
	/// Setting the current value leaves the position alone.
	/// </summary>
	public virtual int Order
	{
		get
		{
			return this._order;
		}
		set
		{
			if (this._order == value)
				return;
			this._order = value;
			int depth = ((int)(-this._order));
			UnityEngine.Vector3 localPosition = transform.localPosition;
			localPosition.z = ((float)(depth));
			transform.localPosition = localPosition;
		}
	}

	/// <summary>
	/// In building-edit mode, draws each collider's bounds as a rectangle with both diagonals, red
	/// when this building is selected in the editor and yellow otherwise.
	/// </summary>
	public virtual void OnDrawGizmos()
	{
		// Skips drawing when the current camera's culling mask lacks this object's layer bit; for
		// example, layer 8 needs bit 256.
		if ((UnityEngine.Camera.current.cullingMask & (1 << gameObject.layer)) == ((int)(0)))
			return;
		if (EditorController.EditMode && EditorController.EditBuildings)
		{
			{
				for (int i = 0; i < this.colliders.Length; i++)
				{
					UnityEngine.Bounds bounds = this.colliders[i].bounds;
					UnityEngine.Color color = UnityEngine.Color.yellow;
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(EditorController.instance.selectedObject, this))
						color = UnityEngine.Color.red;
					UnityEngine.Gizmos.color = ((UnityEngine.Color)(color));
					// The derived corners use z 0, while bounds.min and bounds.max keep their own
					// z.
					UnityEngine.Gizmos.DrawLine(bounds.min, new UnityEngine.Vector3(bounds.min.x, bounds.max.y, ((float)(0))));
					UnityEngine.Gizmos.DrawLine(bounds.min, new UnityEngine.Vector3(bounds.max.x, bounds.min.y, ((float)(0))));
					UnityEngine.Gizmos.DrawLine(new UnityEngine.Vector3(bounds.min.x, bounds.max.y, ((float)(0))), bounds.max);
					UnityEngine.Gizmos.DrawLine(new UnityEngine.Vector3(bounds.max.x, bounds.min.y, ((float)(0))), bounds.max);
					UnityEngine.Gizmos.DrawLine(bounds.min, bounds.max);
					UnityEngine.Gizmos.DrawLine(new UnityEngine.Vector3(bounds.max.x, bounds.min.y, ((float)(0))), new UnityEngine.Vector3(bounds.min.x, bounds.max.y, ((float)(0))));
				}
			}
		}
	}

	/// <summary>
	/// Decides whether and how a click can be served, setting CursorState along the way. General
	/// checks come first: happy animation, a unit already on its way, an empty postament, an empty
	/// storage, or a cleared blocker. Then the building is handled by the unit type that serves it:
	/// Mirtessa, the gryphon, Aerin (only if she exists) and workers. A building no unit serves
	/// stays notaccessable.
	/// </summary>
	public virtual Building.ReachableType TryReach()
	{
		CursorState = cursor.CursorState.arrow;
		Building.ReachableType ret = Building.ReachableType.notaccessable;
		if (UnitsController.instance.AnimHappy)
			return ret;
		// A building already in the unit stack has been paid for, so the resource checks below
		// accept it through "|| inUpStack".
		bool inUpStack = UnitsController.instance.IsBuildingInStack(this);
		Aerin aerin = UnitsController.instance.MyAerin;
		Mirtessa mirtessa = UnitsController.instance.MyMirtessa;
		Gryphon gryphon = UnitsController.instance.MyGryphon;
		if (WaitingFor) return Building.ReachableType.noworkers;
		if (this is IResourcePostament && !(this as IResourcePostament).ResourceAvailable()) return Building.ReachableType.noresouces;
		if (this is IResourceStorage && (Level == 0)) return Building.ReachableType.notready;
		// A blocker with a non-zero level is already cleared unless it is queued.
		if ((this is IBlocker) && !inUpStack && Level != 0) return Building.ReachableType.notready;
		if (BuildingsController.instance.ForMirtessa(this))
		{
			CursorState = cursor.CursorState.mirtessa;
			// With Mirtessa present: MirtessaPlace2 gives nomirtessa, no path gives nopath, a
			// BlockerAnimal with no free grass gives notready, a shortage gives noresouces, Heal,
			// Walk or Pickup gives buisy, and otherwise reachable. Without her, an unqueued
			// building gives nomirtessa and a queued one gives buisy. Example: 2 grass with
			// grassBlocked 2 gives notready.
			return mirtessa ? ((BuildingsController.instance.GetMirtessaPlace() as MirtessaPlace2) ? Building.ReachableType.nomirtessa : (UnitsController.instance.CanRun(this, typeof(Mirtessa)) ? ((this as BlockerAnimal && Inventory.instance.GetCount("grass") - mirtessa.grassBlocked == 0) ? Building.ReachableType.notready : ((BuildingsController.instance.IsEnoughResourcesForUpgrade(this) || inUpStack) ? ((mirtessa.CurrentState == Mirtessa.UnitState.Heal || mirtessa.CurrentState == Mirtessa.UnitState.Walk || mirtessa.CurrentState == Mirtessa.UnitState.Pickup) ? Building.ReachableType.buisy : Building.ReachableType.reachable) : Building.ReachableType.noresouces)) : Building.ReachableType.nopath)) : (!UnitsController.instance.IsBuildingInStack(this) ? Building.ReachableType.nomirtessa : ((mirtessa && mirtessa.CurrentState == Mirtessa.UnitState.Idle) ? Building.ReachableType.reachable : Building.ReachableType.buisy));
		}
		if (BuildingsController.instance.ForGryphon(this))
		{
			CursorState = cursor.CursorState.gryphon;
			// The nomirtessa value also reports a missing gryphon.
			if (!gryphon)	return Building.ReachableType.nomirtessa;
			Building gp = BuildingsController.instance.GetGryphonPlace();
			// The gryphon place must be exactly a Griffin at level 1. A Griffin at level 0 gives
			// noplacereadygryphon and anything else nomirtessa; the empty statement lets the ready
			// case continue.
			if (gp && (gp.GetType() == typeof(Griffin)) && gp.Level == 1);
			else if (gp && (gp.GetType() == typeof(Griffin)) && gp.Level == 0)
				return Building.ReachableType.noplacereadygryphon;
			else
				return Building.ReachableType.nomirtessa;
			// No path gives nomirtessa, a shortage gives noresouces, Attack, AttackIdle or Fly
			// gives buisy, and otherwise reachable.
			return UnitsController.instance.CanRun(this, typeof(Gryphon)) ? ((BuildingsController.instance.IsEnoughResourcesForUpgrade(this) || inUpStack) ? ((gryphon.CurrentState == Gryphon.UnitState.Attack || gryphon.CurrentState == Gryphon.UnitState.AttackIdle || gryphon.CurrentState == Gryphon.UnitState.Fly) ? Building.ReachableType.buisy : Building.ReachableType.reachable) : Building.ReachableType.noresouces) : Building.ReachableType.nomirtessa;
		}
		// Aerin's checks run only when she exists; an Aerin building without her falls to the
		// worker test below.
		if (BuildingsController.instance.ForAerin(this) && aerin) {
			CursorState = cursor.CursorState.aerin;
			// The inventory checks that follow each return nomirtessa when Aerin lacks the
			// required item, which MouseIn shows as selection mode 2.
			if (!UnitsController.instance.CanRun(this, typeof(Aerin))) return Building.ReachableType.nomirtessa;
			if (this as NeutralStalagmit && (this as NeutralStalagmit).CrystallPicked) return Building.ReachableType.notready;
			if (this as NeutralStalagmit && !Inventory.instance.Get("hummer") && Level == 0) return Building.ReachableType.nomirtessa;
			if (this as NeutralScarecrow && 
				!Inventory.instance.Get("scarecrow_pumpkin") && !Inventory.instance.Get("scarecrow_rag") && !Inventory.instance.Get("scarecrow_rake"))
				return Building.ReachableType.nomirtessa;
			if (this as BlockerMole && !Inventory.instance.Get("glasses")) return Building.ReachableType.nomirtessa;
			if (this as NeutralLighthouse && !Inventory.instance.Get("crystall")) return Building.ReachableType.nomirtessa;
			if (this as BlockerGnom && !Inventory.instance.Get("luten")) return Building.ReachableType.nomirtessa;
			if (this as NeutralSnop && (!Inventory.instance.Get("fakel") || !Inventory.instance.Get("tea"))) return Building.ReachableType.nomirtessa;
			if (this as NeutralSnailPlace && !Inventory.instance.Get("leaf")) return Building.ReachableType.nomirtessa;
			if (this as NeutralOmarPlace && !Inventory.instance.Get("seaweed")) return Building.ReachableType.nomirtessa;
			if (this as NeutralZeppelin && !Inventory.instance.Get("zeppelinvint")) return Building.ReachableType.nomirtessa;
			if (this as NeutralBlackHead && !Inventory.instance.Get("pearl")) return Building.ReachableType.nomirtessa;
			if (this as NeutralShell && (Level == 0) && !Inventory.instance.Get("sharpcorall")) return Building.ReachableType.nomirtessa;
			if (this as NeutralSnail) {
				if ((this as NeutralSnail).state == 1) return Building.ReachableType.notready;
				if (!(this as NeutralSnail).win) return Building.ReachableType.nomirtessa;
			}
			if (this as BlockerOmar)
			{
				if ((this as BlockerOmar).state == 1) return Building.ReachableType.notready;
				if (!(this as BlockerOmar).win) return Building.ReachableType.nomirtessa;
			}
			if (this as NeutralYeti2) {
				// The yeti house is searched under this object's parent; at level 1 the house
				// itself must already be repaired.
				NeutralYetiHouse yetiHouse = (NeutralYetiHouse)(transform.parent).GetComponentInChildren(typeof(NeutralYetiHouse));
				if (!yetiHouse) return Building.ReachableType.nomirtessa;
				if ((Level == 1) && (yetiHouse as Building).Level == 0) return Building.ReachableType.nomirtessa;
			}
			// At least two chains are required.
			if (this as ItemPosoh5 && (this as ItemPosoh5).chains < 2) return Building.ReachableType.nomirtessa;
			if (this as NeutralHangryWolf && !Inventory.instance.Get("lava")) return Building.ReachableType.nomirtessa;
			if (this as NeutralChains && !Inventory.instance.Get("handle")) return Building.ReachableType.nomirtessa;
			if (this as NeutralNest && !Inventory.instance.Get("egg")) return Building.ReachableType.nomirtessa;
			if (this as NeutralPit && !Inventory.instance.Get("potion")) return Building.ReachableType.nomirtessa;
			if (this as TreeOfLife_place && !Inventory.instance.Get("seed")) return Building.ReachableType.nomirtessa;
			if (this as NeutralParents) {
				if (!Inventory.instance.Get("potion2")) return Building.ReachableType.nomirtessa;
				if (!Inventory.instance.Get("key")) return Building.ReachableType.nomirtessa;
			} 
			// The tavern is the reverse case: it refuses once "tea" is held.
			if (this as NeutralTavern && Inventory.instance.Get("tea")) return Building.ReachableType.nomirtessa;
			if (this as NeutralBoat && !Inventory.instance.Get("sail")) return Building.ReachableType.nomirtessa;
			if (this as NeutralKotelokTroll && (Level == 1) && !Inventory.instance.Get("grasstroll")) return Building.ReachableType.nomirtessa;
			if (this as NeutralAltarCrystall && !Inventory.instance.Get("altarcrystall")) return Building.ReachableType.nomirtessa;
			if (this as NeutralCrakenAltarEmpty && !Inventory.instance.Get("amulet")) return Building.ReachableType.nomirtessa;
			// At level 0 the gate needs "gatekey". While any BlockerMonster remains under the same
			// parent it stays refused, and its cutscene is shown when showcutscene is false.
			if (this as NeutralGate && (this as Building).Level == 0) {
				if (!Inventory.instance.Get("gatekey")) return Building.ReachableType.nomirtessa;
				if ((this as Building).transform.parent.GetComponentsInChildren(typeof(BlockerMonster)).Length > 0) {
					if (!(this as NeutralGate).showcutscene)
						(this as NeutralGate).ShowCutScene();
					return Building.ReachableType.nomirtessa;
				}				
			}
			if (this as NeutralSmith) {
				// At level 0 the smith needs "blacksmithhummer"; at level 1 it needs "ore".
				if ((this as Building).Level == 0)
					if (!Inventory.instance.Get("blacksmithhummer") || (!Inventory.instance.Get("blacksmithhummer") && !Inventory.instance.Get("ore"))) return Building.ReachableType.nomirtessa;
				if ((this as Building).Level == 1)
					if (!Inventory.instance.Get("ore")) return Building.ReachableType.nomirtessa;
			}				
			if (this as NeutralL01ceRaft && !Inventory.instance.Get("L01ceEquipment")) return Building.ReachableType.nomirtessa;
			if (this as NeutralL06ceCube && !Inventory.instance.Get("L06ceBerries")) return Building.ReachableType.nomirtessa;
			if (this as NeutralL07ceSnop && !Inventory.instance.Get("fakel")) return Building.ReachableType.nomirtessa;
			// A shortage gives noresouces, except that a NeutralCitizen before Aerin's first pass
			// reports buisy. With resources, Pickup, Walk, Work or Speak gives buisy and otherwise
			// reachable.
			return ((BuildingsController.instance.IsEnoughResourcesForUpgrade(this) || inUpStack) ? ((aerin.CurrentState == Aerin.UnitState.Pickup || aerin.CurrentState == Aerin.UnitState.Walk || aerin.CurrentState == Aerin.UnitState.Work || aerin.CurrentState == Aerin.UnitState.Speak) ? Building.ReachableType.buisy : Building.ReachableType.reachable) : ((this as NeutralCitizen && !(this as NeutralCitizen).FirstAerinPass) ? Building.ReachableType.buisy : Building.ReachableType.noresouces));
		} else if (BuildingsController.instance.ForWorker(this)) {
			// An avalanche snow whose "Broken/snow" child is inactive is not yet ready, and a
			// stone-blocker snow at level 1 is refused.
			if ((this as NeutralSnow) && (this as NeutralSnow).lavina && !transform.FindChild("Broken/snow").active) return Building.ReachableType.buisy;
			if ((this as NeutralSnow) && (this as NeutralSnow).stoneblocker && Level == 1) return Building.ReachableType.nomirtessa;
			if (!UnitsController.instance.CanRun(this, typeof(Worker))) return Building.ReachableType.nomirtessa;
			// Gatherable resources and cannon bullets show the hand cursor, while everything else
			// for workers shows the hammer.
			if ((this as RTree || this as RFood || this as RCrystall || this as RWater || this as Renewable || this as RandomResource || this as NeutralCannonBullets)) CursorState = cursor.CursorState.hand;
			else CursorState = cursor.CursorState.hammer;
			// Bullets cannot be picked up once four or more are held.
			if ((this as NeutralCannonBullets) && (Inventory.instance.GetCount("cannonbullet") >= 4))
				return Building.ReachableType.nomirtessa;
			if (this as NeutralCannon2) {
				// Cannon2 needs a bullet not yet promised to another job, unless it is queued.
				// Example: 3 bullets with bulletsBlocked 3 leaves 0 and is refused.
				if ((Inventory.instance.GetCount("cannonbullet") - NeutralCannonBullets.bulletsBlocked) == 0 && !inUpStack)
					return Building.ReachableType.nomirtessa;
			} else if (this as NeutralCannonBullets) {
				// Bullet pickup is allowed only while some NeutralCannon2 is still at level 0.
				bool ok = true;
				Building[] blds = BuildingsController.instance.Buildings;
				for (int i = 0; i < blds.Length; i++)
					if ((blds[i] as NeutralCannon2) && (blds[i].Level == 0)) {
						ok = false;
						break;
					}
				if (ok)
					return Building.ReachableType.nomirtessa;
			}
			// Gatherables, postaments and storages skip the upgrade-cost check; everything else
			// needs resources or a queued place.
			if ((this as RFood || this as RTree || this as RWater || this as RCrystall || this is IResourcePostament || this is IResourceStorage || this as RandomResource)) {
			} else if (!BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack)
				return Building.ReachableType.noresouces;
			Worker worker = UnitsController.instance.GetFreeWorker();
			// No free worker gives noworkers, which MouseClick answers by queuing the building.
			return (worker) ? Building.ReachableType.reachable : Building.ReachableType.noworkers;
		}
		return ret;
	}

	/// <summary>
	/// ob is the clicked object for real clicks and null for clicks replayed from the unit stack,
	/// which suppresses the click sounds, balloons and logs. The method calls TryReach, gives
	/// feedback, and then sends the matching unit or queues the building.
	/// </summary>
	public virtual void MouseClick(UnityEngine.GameObject ob)
	{
		// Clicks are ignored in the editor and while a dialogue, cutscene or cinema is playing.
		if (EditorController.EditMode) return;
		if (Dialogue.instance.IsShown()) return;
		if (Cutscenes.instance.IsPlaying) return;
		if (CinemaController.instance.IsPlaying) return;

		NeutralAnimal na = this as NeutralAnimal;
		// Animals and humans only play a click animation and are never dispatched.
		if (na)
		{
			na.ClickAnim();
			return;
		}

		NeutralHuman nh = this as NeutralHuman;
		if (nh)
		{
			nh.ClickAnim();
			return;
		}

		reachableType = TryReach();
		bool inUpStack = UnitsController.instance.IsBuildingInStack(this);
		// On a failure the building's own sound plays when it has one. Otherwise the error sound
		// plays, and resources, blockers and postaments also get the bulk animation.
		if (reachableType == Building.ReachableType.nopath
			|| reachableType == Building.ReachableType.noresouces
			|| reachableType == Building.ReachableType.notready) {
			if (!PlayBuildingSound()) {
				bgMusic.inst.playforce("block_error");
				if (this is IResource || this is IBlocker || this is IResourcePostament) BuildingsController.instance.AnimBulk(this);
			}
		} else {
			// A fresh reachable click stays silent here because the unit voice plays later; other
			// outcomes play the building sound for real clicks only.
			if (reachableType == Building.ReachableType.reachable && !inUpStack) { }
			else if (ob) PlayBuildingSound();
			if (iUI.instance.SelectedBuilding == this) StartCoroutine_Auto(iUI.instance.SelectAnim(null));
		}
		if (reachableType == Building.ReachableType.buisy) return;
		
		// Reachable placement objects run their own coroutine instead of sending a unit.
		if (reachableType == Building.ReachableType.reachable && this as NeutralWagonPlace) {
			StartCoroutine_Auto((this as NeutralWagonPlace).Run());
		} else if (reachableType == Building.ReachableType.reachable && this as NeutralAquariumPlace) {
			StartCoroutine_Auto((this as NeutralAquariumPlace).Run());
		} else if (reachableType == Building.ReachableType.reachable && this as NeutralCrakenAltarPlace) {
			StartCoroutine_Auto((this as NeutralCrakenAltarPlace).Run());
		} else {
			// BlockerGhostKing and NeutralYeti are never dispatched from a click.
			if (this as BlockerGhostKing) return;
			if (this as NeutralYeti) return;
			Aerin aerin = UnitsController.instance.MyAerin;
			Mirtessa mirtessa = UnitsController.instance.MyMirtessa;
			bool repeat = false;
			Transform cc = null;
			// Only a real click raises the "not enough resources" balloon.
			if (reachableType == Building.ReachableType.noresouces) {
				if (ob) iUI.instance.ShowBaloon(iUI.MessageType.notenaughresources, true);
			} else if (BuildingsController.instance.ForGryphon(this)) {
				// A nogryphon result queues the building. When reachable and the gryphon accepts
				// the run, a new, unqueued request plays the voice and pays the cost; any other
				// result stops.
				if (reachableType == Building.ReachableType.nogryphon) {
					UnitsController.instance.buildingStackAdd(this);
				} else if (reachableType == Building.ReachableType.reachable) {
					if (UnitsController.instance.MyGryphon.Run(this) && !inUpStack) {
						PlayGryphonnVoiceOver();
						BuildingsController.instance.TakeResourcesForUpgrade(this);
					}
				} else return;
			} else {
                // Aerin buildings are queued on noaerin. When reachable and she accepts, her voice
                // plays, a check mark is placed, and the cost is paid unless the building was
                // queued or is a NeutralCitizen before her first pass.
                if (BuildingsController.instance.ForAerin(this)) {
                    if (reachableType == Building.ReachableType.noaerin) {
                        UnitsController.instance.buildingStackAdd(this);
                    } else if (reachableType == Building.ReachableType.reachable) {
                        if (aerin.Run(this)) {
                            PlayAerinVoiceOver();
                            cc = transform.FindChild("icon_check");
                            if (!cc) {
                                // The check mark is created once, centred on SelectPos at world z
                                // -210; the Reached methods remove it when the awaited unit
                                // arrives.
                                cc = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(iUI.instance.icon_check)).transform;
                                cc.name = "icon_check";
                                cc.parent = transform;
                                cc.position = this.SelectPos.center;
                                int depth = -210;
                                Vector3 position = cc.position;
                                position.z = depth;
                                cc.position = position;
                            }                            
                            if (!inUpStack) {
                                if (this as NeutralCitizen && !(this as NeutralCitizen).FirstAerinPass) {
                                } else
                                    BuildingsController.instance.TakeResourcesForUpgrade(this);
                            }                            
                        } else Debug.Log("Аэрин не смогла1 : " + reachableType);
                    } else {
                        return;
                    }
                } else if (this as CEMorph) {
                    // CEMorph and CEBook clicks go to CEController and dispatch no unit.
                    CEController.instance.MorphClick((CEMorph)this);
                } else if (this as CEBook) {
                    CEController.instance.BookClick((CEBook)this);
                } else if (BuildingsController.instance.ForMirtessa(this)) {
                    // TryReach gives nomirtessa when she is absent and the building is not queued,
                    // so such clicks are queued for her.
                    if (reachableType == Building.ReachableType.nomirtessa) {
                        UnitsController.instance.buildingStackAdd(this);
                    } else if (reachableType == Building.ReachableType.reachable) {
                        if (mirtessa.Run(this) && !inUpStack) {
                            // Reserving grass for a BlockerAnimal matches the grass minus
                            // grassBlocked check in TryReach, so two animals cannot claim the same
                            // grass.
                            if (this as BlockerAnimal) mirtessa.grassBlocked++;
                            PlayMirtessaVoiceOver();
                            cc = transform.FindChild("icon_check");
                            if (!cc) {
                                cc = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(iUI.instance.icon_check)).transform;
                                cc.name = "icon_check";
                                cc.parent = transform;
                                cc.position = this.SelectPos.center;
                                int depth = -210;
                                Vector3 position = cc.position;
                                position.z = depth;
                                cc.position = position;
                            }
                            BuildingsController.instance.TakeResourcesForUpgrade(this);
                        }
                    } else {
                        return;
                    }
                } else {
                    // repeat controls whether the upgrade cost is taken, and is set only when the
                    // building is affordable and not queued. Types left out of the lists below,
                    // gatherable resources for instance, never pay; this matches TryReach skipping
                    // their resource check.
                    Worker worker = UnitsController.instance.GetFreeWorker();
                    if (ob) Debug.Log(reachableType);
                    if (BuildingsController.instance.ForWorker(this)) {
                        MainBuilding mb;
                        if (mb = this as MainBuilding) {
                            // The main building and generators stop at level 3 or above; below
                            // that, paying depends on resources.
                            if (Level < 3) {
                                if(BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                            } else return;
                        }
                        if (this is IResourcePostament && !(this as IResourcePostament).ResourceAvailable()) return;
                        if (this is IResourceGenerator) {
                            if (Level < 3) {
                                if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack)
                                    repeat = true;
                            } else return;
                        }
                        if (this is IResourceStorage && Level == 0) {
                            Debug.Log("Это хранилище опустошено");
                        } else if (worker && (worker.targetPosition == ConnectedPoint) && !mb) {
                            Debug.Log("Он и так бежит сюда");
                        } else {
                            TreeOfLife tfl = this as TreeOfLife;
                            if (tfl && tfl.Level != 0) {
                                Debug.Log("Дерево восстановлено!");
                            } else {
                                if (this is IBlocker) {
                                    // Only blockers at level 0 can be worked on; a cleared blocker
                                    // stops here.
                                    if (Level == 0) {
                                        if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                    } else {
                                        Debug.Log("С этим блокером все в порядке (возможно это мост)");
                                        return;
                                    }
                                }
                                if (this as BlockerAnt) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as Griffin) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralPit) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralLighthouse) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralDam) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralDam2) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralDruidsAltar) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as Market) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralCitizen) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralWagonEmpty) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as MirtessaPlace) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralSnop) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralSnow) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralYetiHouse) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralStatue) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralPromenad) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                }
                                // This starts a second if-chain independent of the one above; both
                                // only set repeat to the same value, so matching one test in each
                                // is harmless.
                                if (this as NeutralBoat) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralChamberGates) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralTrollHouse) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralKotelokTroll) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralTower) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralCastleGate) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralGriffins) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralColumn) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralAltarCrystall) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralWaterMill) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralMermaindHome) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralMostovaya) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralSewer) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralIndustrialPipe) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralFactory) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralDirtyMeadow) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralDirtyPond) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralMine) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralBigCrystal) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralSmallCrystall) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralWaterCatapult) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralMechanoHardRoots) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralDutch) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralCannon1) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralCrakenAltarEmpty) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralL01ceRaft) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralDamb1) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralDamb2) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralL04ceGate) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralL05cePiratHouse) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralL06ceTavern) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralL06ceCube) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralL07ceShip) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralL07ceSnop) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as NeutralGryphonKing) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as BlockerSulfur) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                } else if (this as BlockerBigBridge) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                }if (this as NeutralZeppelin) {
                                    if (BuildingsController.instance.IsEnoughResourcesForUpgrade(this) && !inUpStack) repeat = true;
                                }
                                if (worker) {
                                    // Even with a free worker, only a reachable result sends him.
                                    if (reachableType != Building.ReachableType.reachable) return;
                                    if (worker.Run(this, true)) {
                                        // A new Cannon2 order reserves one bullet, the counterpart
                                        // of the bulletsBlocked check in TryReach.
                                        if (this as NeutralCannon2 && !inUpStack) NeutralCannonBullets.bulletsBlocked++;
                                        PlayWorkerVoiceOver();
                                        if (repeat) BuildingsController.instance.TakeResourcesForUpgrade(this);
                                        // The check mark is shown only when the worker is running
                                        // out or returning without an item.
                                        if (worker.CurrentState == Worker.UnitState.Run || worker.CurrentState == Worker.UnitState.GoBackWithoutItem) {
                                            cc = transform.FindChild("icon_check");
                                            if (!cc) {
                                                cc = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(iUI.instance.icon_check)).transform;
                                                cc.name = "icon_check";
                                                cc.parent = transform;
                                                cc.position = this.SelectPos.center;
                                                int depth = -210;
                                                Vector3 position = cc.position;
                                                position.z = depth;
                                                cc.position = position;
                                            }
                                        }                                        
                                        BuildingsController.instance.UpdateIcons();
                                    } else Debug.Log("рабочий не смог");
                                } else if (reachableType == Building.ReachableType.noworkers) {
                                    // With no worker free, the building is queued and replayed
                                    // later with a null click object.
                                    UnitsController.instance.buildingStackAdd(this);
                                }
                            }
                        }
                    }
                }
            }
		}
	}

    /// <summary>
    /// Chooses a sound by exact runtime type, so subclasses do not match. Production buildings and
    /// the griffin sound only at their cap, and several monster kinds have no sound. Returns
    /// whether a sound played; false makes MouseClick play the error sound.
    /// </summary>
    public virtual bool PlayBuildingSound()
    {
        string na = string.Empty;
        System.Type type = this.GetType();
        bool isMax = (Level == LevelMax);
        if (isMax && type == typeof(MainBuilding)) na = "tawnhall";
        else if (isMax && type == typeof(Sawmill)) na = "sawmill";
        else if (isMax && type == typeof(Farm)) na = "farm";
        else if (isMax && type == typeof(Mine)) na = "mine";
        else if (isMax && type == typeof(Well)) na = "well";
        else if (isMax && type == typeof(NeutralWellLava)) na = "welllava";
        else if (isMax && type == typeof(Griffin)) na = "griffin";
        else if (type == typeof(TreeOfLife)) if (Level == 0) na = "treeoflife_dead"; else na = "treeoflife_live";
        else if (type == typeof(FishingPlace)) na = "fishing";
        else if (type == typeof(Warehouse)) na = "warehouse";
        else if (type == typeof(MineLarge)) na = "minelarge";
        else if (type == typeof(WaterTower)) na = "watertower";
        else if (type == typeof(BlockerMonster))
        {
            if ((this as BlockerMonster).CurrentMonsterType == BlockerMonster.MonsterType.Troll)
                na = "troll";
            else if ((this as BlockerMonster).CurrentMonsterType == BlockerMonster.MonsterType.Ghost)
                na = "ghost";
            else if ((this as BlockerMonster).CurrentMonsterType == BlockerMonster.MonsterType.Yeti)
                na = "yeti";
            else if ((this as BlockerMonster).CurrentMonsterType == BlockerMonster.MonsterType.CaveTroll) na = "troll";
            else if ((this as BlockerMonster).CurrentMonsterType == BlockerMonster.MonsterType.Pirate)
                na = "pirate";
        }
        else if (type == typeof(NeutralOgr))
            na = "ogre";
        else if (type == typeof(BlockerAnimal))
            na = "wolf";
        else if (type == typeof(NeutralRedDragon))
            na = "dragonroar";
        else if (type == typeof(MirtessaPlace))
            na = "mirtessa_house";
        else if (type == typeof(Market))
            na = "market";
        // Example: a Farm at LevelMax plays "farm" and returns true; below the cap nothing plays
        // and false is returned.
        if (na != string.Empty) bgMusic.inst.play(na);
        return na != string.Empty;
    }

/// <summary>
/// Only Worker arrivals pick an effect, by exact runtime type: "repair", "worker_logging" or
/// "worker_water". The first two also spawn a particle effect under the connected waypoint, which
/// WorkerFinished later stops by name. NeutralDruidsAltar appears in the repair list first, so it
/// gets repair.
/// </summary>
public virtual void PlayReachedSound(Unit u)
{
	string ss = string.Empty;
	System.Type type = this.GetType();
	if ((u as Worker)) {
        if (type == typeof(MirtessaPlace) || type == typeof(NeutralBoat) || type == typeof(MainBuilding) || 
            type == typeof(Farm) || type == typeof(Mine) || type == typeof(Well) || type == typeof(Sawmill) || type == typeof(Griffin)
            || type == typeof(NeutralDruidsAltar) || type == typeof(NeutralLighthouse) || type == typeof(NeutralPit))
            ss = "repair";
        else if (type == typeof(BlockerBigCrystall) || type == typeof(BlockerBigStone) || type == typeof(BlockerBigStone2) ||
        type == typeof(BlockerBridge) || type == typeof(BlockerBulkSticks) || type == typeof(BlockerBulkStone) || type == typeof(BlockerMarsh)
        || type == typeof(BlockerPit) || type == typeof(BlockerStone) || type == typeof(NeutralDam) || type == typeof(NeutralDam2) || type == typeof(NeutralDruidsAltar1)
        || type == typeof(NeutralDruidsAltar2) || type == typeof(NeutralDruidsAltar3) || type == typeof(NeutralParents) || type == typeof(NeutralCitizen))
            ss = "worker_logging";
        else if (type == typeof(BlockerFire) || type == typeof(TreeOfLife))
            ss = "worker_water";
    }
    GameObject ob = null;
    if (ss == "repair") {
        ob = (GameObject)GameObject.Instantiate(BuildingsController.instance.fx_repair_particle);
        ob.name = "fx_repair";
        ob.transform.parent = ConnectedPoint.transform;
        // The effect sits at the waypoint's origin, 50 units back on local z.
        ob.transform.localPosition = Vector3.zero + new Vector3(0, 0, -50);
        ((ParticleSystem)ob.GetComponent(typeof(ParticleSystem))).Play();
    } else if (ss == "worker_logging") {
        ob = (GameObject)GameObject.Instantiate(BuildingsController.instance.fx_delete_block_particle);
        ob.name = "fx_deleteblocker";
        ob.transform.parent = ConnectedPoint.transform;
        ob.transform.localPosition = Vector3.zero + new Vector3(0, 0, -50);
        ((ParticleSystem)ob.GetComponent(typeof(ParticleSystem))).Play();
    }
    if (ss != string.Empty) bgMusic.inst.playforce(ss);
}

/// <summary>
/// A mouse press opens the editor parameter window, but only in edit mode.
/// </summary>
public virtual void MouseDown(UnityEngine.GameObject ob)
{
	if (!EditorController.EditMode)
		return;
	EditorController.instance.OpenParamWindow(this);
}

public virtual void DragBegin()
{
	if (!((EditorController.EditMode && EditorController.EditBuildings)))
		return;
	// Marks this building as the one being dragged in the editor; DragEnd clears it.
	EditorController.instance.ActiveBuilding = this;
}

/// <summary>
/// Ignored outside building-edit mode. A building linked to a waypoint only re-runs ChangePosition.
/// Otherwise the anchor follows the mouse rounded to whole units: mouse (103.6, 48.2) with anchor
/// (10, 5) moves the building to (94, 43).
/// </summary>
public virtual void Drag(UnityEngine.Vector2 v)
{
	if (! ((EditorController.EditMode && EditorController.EditBuildings)))
		return;
	if (this.connectedPoint)
		ChangePosition();
	else {
		UnityEngine.Vector2 mouse = cursor.pos_main();
		float xc = UnityEngine.Mathf.RoundToInt(mouse.x) - this._anchor.x;
		UnityEngine.Vector3 position = transform.position;
		position.x = ((float)(xc));
		transform.position = position;
		float yc = UnityEngine.Mathf.RoundToInt(mouse.y) - this._anchor.y;
		position = transform.position;
		position.y = ((float)(yc));
		transform.position = position;
		ChangePosition();
	}
}

public virtual void DragEnd()
{
	if (!((EditorController.EditMode && EditorController.EditBuildings)))
		return;
	EditorController.instance.ActiveBuilding = null;
}

public virtual cursor.CursorState GetCursorState()
{
	// Returns the enum's default value, the member whose value is zero.
	cursor.CursorState ret = default(cursor.CursorState);
	return ret;
}

public virtual void MouseIn(UnityEngine.GameObject ob)
{
    // Real hover entry; animation of the selection is requested.
    MouseIn(ob, true);
}

/// <summary>
/// Updates the hover selection, cursor and highlight from a fresh TryReach result. Nothing happens
/// while a dialogue, cutscene or cinema is playing.
/// </summary>
public virtual void MouseIn(UnityEngine.GameObject ob, bool animSelect)
{
    if (Dialogue.instance.IsShown()) return;
    if (Cutscenes.instance.IsPlaying) return;
    if (CinemaController.instance.IsPlaying) return;
    Building cursorOver = iUI.instance.CursorOver;
    // CursorOver points at this building only for the TryReach call and is restored afterwards, so
    // any callee that reads it sees this building as hovered.
    iUI.instance.CursorOver = this;
    reachableType = TryReach();
    iUI.instance.CursorOver = cursorOver;
    if (reachableType != Building.ReachableType.notaccessable && reachableType != Building.ReachableType.buisy) {
        // Reachable gives mode 1. Outcomes that wait for a worker or hero give mode 2. noresouces,
        // notready, nopath and noplacereadygryphon keep mode 0, and notaccessable or busy deselect
        // with -1.
        int mode = 0;
        if (reachableType == Building.ReachableType.noworkers) mode = 2;
        if (reachableType == Building.ReachableType.noaerin) mode = 2;
        if (reachableType == Building.ReachableType.nomirtessa) mode = 2;
        if (reachableType == Building.ReachableType.nogryphon) mode = 2;
        if (reachableType == Building.ReachableType.reachable) mode = 1;
        iUI.instance.Select(this, mode);
        cursor.instance.ActiveCursor = CursorState; 
    }else iUI.instance.Select(this, -1);
    // Buildings that can be acted on get the highlight, and the core production buildings get it
    // even when not accessible.
    if (reachableType != Building.ReachableType.notaccessable || this as MainBuilding || this as Farm || this as Sawmill || this as Mine || this as Well)
        UIAnim.instance.ShowBuildingsHL(this);
}

public virtual void MouseOut(UnityEngine.GameObject ob)
{
	// The cursor goes back to the arrow first, even when a dialogue or cinema blocks the rest of
	// the hover teardown.
	cursor.instance.ActiveCursor = cursor.CursorState.arrow;
	if (Dialogue.instance.IsShown()) return;
    if (CinemaController.instance.IsPlaying) return;
	iUI.instance.Deselect();
	iUI.instance.HideInfo();
	UIAnim.instance.HideBuildingsHL(this);
}
}
