/*
 * Runs one level's state: a countdown timer with two star thresholds, four capped resource
 * counters with starting values, background images read from streaming assets, and an endless
 * water animation. Awake stores the static instance and looks up the timer, star and divider UI;
 * Start then sets a 300-second limit and zero time, so those lookups must already hold before any
 * UI-touching property is set. UpdateTimer advances LevelTime on each call, which redraws the bar,
 * pulses and fades stars, and calls GameController's Lose once the limit is reached. Resource
 * setters clamp to a max, refresh the panel text and notify building icons and task events, while
 * Reset clears backgrounds, stars and collected counts between levels.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelController : MonoBehaviour
{

	/// <summary>
	/// Set true at the start of LoadBackgroundImage and back to false at each of its return points.
	/// </summary>
	public bool loadingBackgroundImages = false;

	/// <summary>
	/// A star starts active, turns pulse when UpdateTimer sees its threshold within 5 seconds, and
	/// becomes inactive once AnimStarPulse has shrunk and hidden it.
	/// </summary>
	public enum StarState
	{
		active,
		pulse,
		fly,
		inactive
	}
	/// <summary>
	/// Mode itself is an int; the code compares it directly: 1 hides stars and stops the timer, 2
	/// runs time at normal speed, 3 or more uses the pro time limit.
	/// </summary>
	public enum Modes { play = 0, relax = 1, normal = 2, pro = 3 }

	public WayPoint WayOut;

	[System.NonSerialized()]
	public static LevelController instance;
	public Transform Map;
	private string _levelName = string.Empty;
	private int _levelTimeLimit;
	private int _levelTimeLimit_pro;
	/// <summary>
	/// Stays -1 until Start sets it to 0.
	/// </summary>
	private float _levelTime =  -1;
	private tk2dSlicedSprite timeFill;
	private Transform timeFillCover;
	
	/// <summary>
	/// These three arrays have four slots, indexed through Economics.tree(), crystall(), food() and
	/// water().
	/// </summary>
	private int[] _initresources;
	private int[] _resources;
	private int[] _maxresources;

	/// <summary>
	/// Percentages of the time limit still remaining when a star is lost: with 50, the third star
	/// goes once half the time has passed.
	/// </summary>
	private int _stars3 = 50;
	private int _stars2 = 25;
	private LevelController.StarState _stars3state = LevelController.StarState.active;
	private LevelController.StarState _stars2state = LevelController.StarState.active;
	/// <summary>
	/// Holds the last DelResources request, or the per-slot shortfall when that request failed.
	/// </summary>
	private int[] _needmore;
	private string backgroundImage = string.Empty;
	
	/// <summary>
	/// Speeds are animation cycles per real second; alphas are the peak opacity each layer reaches
	/// mid-cycle.
	/// </summary>
	public float
		water_caustic_speed = 0.1f,
		water_waves_speed = 0.1f,
		water_caustic_alpha = 0.1f,
		water_waves_alpha = 0.07f;
		
	/// <summary>
	/// Offsets in local units from which each water layer slides back to the origin during one
	/// cycle.
	/// </summary>
	public float
		water_caustic_dx = 10,
		water_caustic_dy = 10,
		water_waves_dx = 20,
		water_waves_dy = 20;
	
	private Transform 
		star1,star2,
		divider1,divider2,divider3;
		
	private bool hurryup = false;
		
	public string ambientSound;
	public string musicSound;
	public int[] CollectedResources;
	
	public progressbar timer;
	
	/// <summary>
	/// Stars still held by time, counting down 3, 2, 1 so each threshold's colour fade fires only
	/// once.
	/// </summary>
	private int timeStars = 3;

	public void Awake()
	{
		instance = this;
		
		// Every path looked up here must exist, since the results are used without null checks
		// throughout the class.
		Transform timer_panel = GameObject.Find("/UI/root").transform.FindChild("timer_panel/back");
		timeFill = (tk2dSlicedSprite)timer_panel.FindChild("fill").GetComponent(typeof(tk2dSlicedSprite));
		timeFillCover = timer_panel.FindChild("fill/top").transform;
		star1 = timer_panel.FindChild("star_position_1/frame/back");
		star2 = timer_panel.FindChild("star_position_2/frame/back");
		
		// Climbs from back through timer_panel to root, then goes down into resources_panel/timer.
		timer_panel = timer_panel.parent.parent.FindChild("resources_panel/timer");
		
		timer = (progressbar)timer_panel.FindChild("time").GetComponent(typeof(progressbar));
		divider1 = timer_panel.FindChild("dividers/d1");
		divider2 = timer_panel.FindChild("dividers/d2");
		divider3 = timer_panel.FindChild("dividers/d3");
		
		this._resources = new int[4];
		this._maxresources = new int[4];
		this._initresources = new int[4];
		this._needmore = new int[4];
		
	}

	public void Start()
	{
		// The LevelTimeLimit setter writes the normal limit only; setting LevelTime to 0 draws a
		// full bar, and UpdateTimer ignores a zero time, so the countdown only starts once
		// LevelTime is nonzero.
		LevelTimeLimit = 300;
		LevelTime=0;
		active = false;
	}

	public void OnEnable()
	{
		// Deactivating the object stops its coroutines, so each enable starts a fresh water loop.
		StartCoroutine( this.WaterAnim() );
	}



	/// <summary>
	/// Shows the controller and returns the time bar to white, undoing any AnimFadeColor tint.
	/// </summary>
	public void Open()
	{
		active = true;
		
		var tr = iUI.instance.transform.FindChild("root/resources_panel/timer/time");
		(tr.GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite).color = Color.white;
	}

	public void Close()
	{
		active = false;
	}

	/// <summary>
	/// Destroys the loaded background objects and their sprite collections, hides all Map children,
	/// then nulls the references and clears backgroundImage so setting the same name again reloads
	/// it.
	/// </summary>
	public void Reset()
	{
		if (background)
			Destroy(background);
		if (backgroundSpriteCollection)
			Destroy(backgroundSpriteCollection);

		// Hides every child of Map, including the water group and any level-specific art.
		foreach (Transform tr in transform.FindChild("Map"))
		{
			tr.gameObject.active = false;
		}
		
		if (backgroundWater)
			Destroy(backgroundWater);
		if (backgroundWaterSpriteCollection)
			Destroy(backgroundWaterSpriteCollection);

		backgroundImage = string.Empty;
		background = null;
		backgroundSpriteCollection = null;

		backgroundWater = null;
		backgroundWaterSpriteCollection = null;
		
		hurryup=false;
		
		// Star frames may have been shrunk to zero and hidden by AnimStarPulse, so both are shown
		// again at full scale.
		star1.parent.gameObject.active=true;
		star1.parent.localScale=new Vector3(1,1,1);
		star2.parent.gameObject.active=true;
		star2.parent.localScale=new Vector3(1,1,1);
		this.Stars2state = LevelController.StarState.active;
		this.Stars3state = LevelController.StarState.active;
		
		// A fresh array of four zeros.
		this.CollectedResources = new int[4];
		
		this.timeStars = 3;
		
		var timeTr = iUI.instance.transform.FindChild("root/resources_panel/timer/time");
		(timeTr.GetComponent(typeof(tk2dBaseSprite)) as tk2dBaseSprite).color = Color.white;
	
		// Restores full opacity on the castle sprite and hides the named per-level effect objects.
		SpriteRenderer sr = (transform.FindChild("Map/level8/castle").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer);
		Color c = sr.color;
		c.a = 1;
		sr.color = c;
		
		transform.FindChild("Map/level8/Duke_magic_effect_parent").active = false;
		transform.FindChild("Map/level22/neutralflyship").active = false;
		transform.FindChild("Map/level40/1").active = false;
		transform.FindChild("Map/level40/2").active = false;
		transform.FindChild("Map/level40/3").active = false;
		transform.FindChild("Map/level40/4").active = false;
		transform.FindChild("Map/level40/5").active = false;
		
	}

	/// <summary>
	/// Called repeatedly to advance the level clock; returns early while time is zero, in mode 1
	/// and while the freeze bonus is active.
	/// </summary>
	public void UpdateTimer()
	{
		if (LevelTime == 0)
			return;

		// Runs before the mode and freeze checks, so achievements still tick in mode 1 and while
		// time is frozen.
		Achievements.instance.UpdateTimer();

		if (Mode == 1)
			return;

		if (BonusController.instance.IsActiveBonus(BonusController.BonusType.freeze))
		{
			return;
		}

		if (LevelTime < LevelTimeLimit)
		{
			// Outside mode 2 time runs 1.15 times faster: a 300-second limit lasts about 261 real
			// seconds.
			LevelTime += (UnityEngine.Time.deltaTime * (Mode != 2 ? 1.15f : 1));

			float a = 100 - LevelTime / LevelTimeLimit * 100;


			// Threshold time is limit/100*(100-percent): with limit 300 and Stars3 50 it is 150,
			// so pulsing begins at 145; Stars2 25 gives 225. The else means at most one star
			// starts pulsing per call, third star first.
			if (this.Stars3state == LevelController.StarState.active && Mathf.Abs(this.LevelTime - (this.LevelTimeLimit / 100f * (100 - this.Stars3))) < 5)
				this.Stars3state = LevelController.StarState.pulse;
			else
				if (this.Stars2state == LevelController.StarState.active && Mathf.Abs(this.LevelTime - (this.LevelTimeLimit / 100f * (100 - this.Stars2))) < 5)
					this.Stars2state = LevelController.StarState.pulse;
						
			// Once time passes a threshold the bar fades pale red at the third-star mark and full
			// red at the second; testing 2 before 3 keeps both from firing in the same call.
			if (this.timeStars==2 && this.LevelTime - (this.LevelTimeLimit / 100f * (100 - this.Stars2)) > 0)
			{
				timeStars=1;
				this.StartCoroutine(this.AnimFadeColor(new Color(1, 0, 0, 1)));
			}
			else
				if (this.timeStars==3 && this.LevelTime - (this.LevelTimeLimit / 100f * (100 - this.Stars3)) > 0)
				{
					timeStars=2;
					this.StartCoroutine(this.AnimFadeColor(new Color(1, 0.7f, 0.7f, 1)));
				}
				
			// The hurry-up cue plays once per level when under 10 seconds remain; Reset clears the
			// flag.
			if ( LevelTimeLimit-LevelTime < 10 && !hurryup)
			{
				bgMusic.inst.play("hurryup");
				hurryup=true;
			}
		}
		else
		{
			// Clamping makes the bar show empty before the loss is reported.
			LevelTime = LevelTimeLimit;
			bgMusic.inst.play("fillbar");

			GameController.instance.Lose();
		}

	}

	/// <summary>
	/// Stops every sound, then loops the ambient track and the music track, skipping either one set
	/// to an empty string.
	/// </summary>
	public void PlayAmbient()
	{
		bgMusic.inst.stopAll();

		if (ambientSound != string.Empty)
			bgMusic.inst.play(ambientSound, true);

		if (musicSound != string.Empty)
			bgMusic.inst.play(musicSound, true);
	}

	public void StopAmbient()
	{
		bgMusic.inst.stopAll();
	}

	/// <summary>
	/// Stored on iUI; the setter also hides the star frames and dividers in mode 1.
	/// </summary>
	public int Mode
	{
		get
		{
			return iUI.instance.GameMode;
		}
		set
		{
			iUI.instance.GameMode = value;
			
			star1.parent.parent.gameObject.active=(value != 1);
			star2.parent.parent.gameObject.active=(value != 1);
			
			divider1.gameObject.active=(value!=1);
			divider2.gameObject.active=(value!=1);
			divider3.gameObject.active=(value!=1);
		}
	}
	
	/// <summary>
	/// Reapplies the star and divider visibility for the current mode without writing the mode.
	/// </summary>
	public void ResetMode()
	{
		int m = Mode;
		star1.parent.parent.gameObject.active=(m != 1);
		star2.parent.parent.gameObject.active=(m != 1);
		
		divider1.gameObject.active=(m!=1);
		divider2.gameObject.active=(m!=1);
		divider3.gameObject.active=(m!=1);
	}
	
	/// <summary>
	/// Setting pulse starts a new AnimStarPulse on the first star; UpdateTimer only does so from
	/// active, so one pulse runs per threshold.
	/// </summary>
	public LevelController.StarState Stars3state 
	{
		get
		{
			return this._stars3state;
		}
		set
		{
			this._stars3state = value;

			if (this._stars3state == LevelController.StarState.pulse)
			{
				this.StartCoroutine(this.AnimStarPulse(star1));
			}
		}
	}

	public LevelController.StarState Stars2state 
	{
		get
		{
			return this._stars2state;
		}
		set
		{
			this._stars2state = value;
			
			if (this._stars2state == LevelController.StarState.pulse)
			{
				this.StartCoroutine(this.AnimStarPulse(star2));
			}
		}
	}

	/// <summary>
	/// Moves the star marker: y = -25 - (1 - v/100) * 300, so 100 gives -25, 50 gives -175 and 0
	/// gives -325. The divider turns v/100*360 degrees, 180 for 50.
	/// </summary>
	public int Stars3 
	{
		get
		{
			return this._stars3;
		}
		set
		{
			this._stars3 = value;
			float y = -25 - (1 - value / (float)100) * 300;
			Vector3 v = iUI.instance.transform.FindChild("root/timer_panel/back/star_position_1").localPosition;
			v.y = y;
			iUI.instance.transform.FindChild("root/timer_panel/back/star_position_1").localPosition = v;
			
			y = value/100f*360f;
			v = divider1.localEulerAngles;
			v.z = y;
			divider1.localEulerAngles = v;
		}
	}

	public int Stars2
	{
		get
		{
			return this._stars2;
		}
		set
		{
			this._stars2 = value;
			float y = -25 - (1 - value / (float)100) * 300;
			Vector3 v = iUI.instance.transform.FindChild("root/timer_panel/back/star_position_2").localPosition;
			v.y = y;
			iUI.instance.transform.FindChild("root/timer_panel/back/star_position_2").localPosition = v;

			y = value/100f*360f;
			v = divider2.localEulerAngles;
			v.z = y;
			divider2.localEulerAngles = v;
		}
	}

	/// <summary>
	/// The lerp factor grows by half of deltaTime per frame, so the fade takes about two seconds
	/// and eases in because it lerps from the current colour. It stops early, without the sound,
	/// when AnimHappy is set.
	/// </summary>
	public IEnumerator AnimFadeColor(Color c)
	{
		tk2dBaseSprite spr = (iUI.instance.transform.FindChild("root/resources_panel/timer/time").GetComponent<tk2dBaseSprite>());
		float tmr = 0;
		while (tmr < 1)
		{
			tmr += UnityEngine.Time.deltaTime/2;
			spr.color = Color.Lerp(spr.color, c, tmr);
			if (UnitsController.instance.AnimHappy)
				yield break;
			yield return null;
		}
		
		bgMusic.inst.play("loststar");
	}

	/// <summary>
	/// Pulses for 5 seconds: sin of (t*5 mod pi) stays between 0 and 1, so the scale swings between
	/// 1 and 1.2 about every 0.63 seconds. It then plays the lost-star sound, shrinks the star to
	/// zero over half a second and hides it.
	/// </summary>
	public IEnumerator AnimStarPulse(Transform star)
	{
		float tmr = 0;
		while (tmr < 5)
		{
			tmr += UnityEngine.Time.deltaTime;
			float scale = 1 + UnityEngine.Mathf.Sin(tmr*5%UnityEngine.Mathf.PI)*0.2f;
			star.parent.localScale = new Vector3(scale, scale, 1);
			if (UnitsController.instance.AnimHappy)
			{
				break;
			}
			yield return null;
		}
		// An interrupted pulse restores the scale and leaves the state at pulse.
		if (UnitsController.instance.AnimHappy)
		{
			star.parent.localScale = new Vector3(1,1,1);
			yield break;
		}
		
		tmr = 0;
		
		bgMusic.inst.play("loststar");
		
		while (tmr < 1)
		{
			tmr += UnityEngine.Time.deltaTime*2;
			star.parent.localScale = new Vector3(1-tmr, 1-tmr, 1);
			yield return null;
		}
		star.parent.gameObject.active=false;
		// Writes the backing fields so that the setters do not start another pulse.
		if(star == star1)
			this._stars3state = LevelController.StarState.inactive;
		if(star == star2)
			this._stars2state = LevelController.StarState.inactive;
	}

	public string LevelName
	{
		get
		{
			return this._levelName;
		}
		set
		{
			this._levelName = value;
		}
	}

	/// <summary>
	/// Reads the pro limit in mode 3 and above, but writes only the normal limit; zero is stored as
	/// 300.
	/// </summary>
	public int LevelTimeLimit
	{
		get
		{
			return this.Mode >= 3 ? this._levelTimeLimit_pro : this._levelTimeLimit;
		}
		set
		{
			if (value != 0)
				this._levelTimeLimit = value;
			else
				this._levelTimeLimit = 300;
		}
	}

	/// <summary>
	/// Unlike LevelTimeLimit, this setter stores zero as given.
	/// </summary>
	public int LevelTimeLimitNorm
	{
		get
		{
			return this._levelTimeLimit;
		}
		set
		{
			this._levelTimeLimit = value;
		}
	}

	public int LevelTimeLimitPro
	{
		get
		{
			return this._levelTimeLimit_pro;
		}
		set
		{
			if (value != 0)
				this._levelTimeLimit_pro = value;
			else
				this._levelTimeLimit_pro = 300;
		}
	}

	/// <summary>
	/// Setting the time redraws both the progress bar and the vertical fill.
	/// </summary>
	public float LevelTime
	{
		get
		{
			return this._levelTime;
		}
		set
		{
			this._levelTime = value;

			// Guards the divisions below, for example in pro mode while the pro limit is still 0.
			if (this.LevelTimeLimit == 0)
				return;
			
			// Modes above 1 show the percentage of time left; modes 0 and 1 always show a full
			// bar.
			if (Mode>1)
				timer.Progress = 100 - (this._levelTime/(float)this.LevelTimeLimit * 100);
			else
				timer.Progress = 100;

			int m = 15;
			int n = 300;
			int diap = n-m;
			// Fill height is 300 - 285 * time/limit: 300 at zero, 157.5 at half, 15 at the limit.
			float timefill = n-diap*(this._levelTime/(float)this.LevelTimeLimit);
			
			Vector2 v = timeFill.dimensions;
			v.y=timefill;
			timeFill.dimensions = v;
			
			// The cover sprite sits 5 units above the top of the fill.
			float timefillcover = (timeFill.dimensions.y+5);
			Vector3 v2 = timeFillCover.localPosition;
			v2.y=timefillcover;
			timeFillCover.localPosition = v2;
			
			n = 270;
			
			return;
		}
	}

	/// <summary>
	/// Reloads only when the name changes.
	/// </summary>
	public string BackgroundImage
	{
		get
		{
			return this.backgroundImage;
		}
		set
		{
			if (value != this.backgroundImage)
			{
				this.backgroundImage = value;

				this.LoadBackgroundImage(this.backgroundImage);
			}
		}
	}

	/// <summary>
	/// A max of 0 leaves the matching resource uncapped.
	/// </summary>
	public int treeResourceMax
	{
		get
		{
			return this._maxresources[Economics.tree()];
		}
		set
		{
			this._maxresources[Economics.tree()] = value;
		}
	}

	public int crystallResourceMax 
	{
		get
		{
			return this._maxresources[Economics.crystall()];
		}
		set
		{
			this._maxresources[Economics.crystall()] = value;
		}
	}

	public int foodResourceMax 
	{
		get
		{
			return this._maxresources[Economics.food()];
		}
		set
		{
			this._maxresources[Economics.food()] = value;
		}
	}

	public int waterResourceMax 
	{
		get
		{
			return this._maxresources[Economics.water()];
		}
		set
		{
			this._maxresources[Economics.water()] = value;
		}
	}

	public int[] allResources
	{
		get
		{
			return this._resources;
		}
	}

	/// <summary>
	/// Values above a positive max are clamped and an unchanged value returns early, so no UI
	/// update or event fires; values below zero are stored as given. The task event carries the new
	/// total.
	/// </summary>
	public int treeResource
	{
		get
		{
			return this._resources[Economics.tree()];
		}
		set
		{
			if (this.treeResourceMax > 0 && value > this.treeResourceMax)
				value = this.treeResourceMax;
			if (this._resources[Economics.tree()] == value)
				return;
			this._resources[Economics.tree()] = value;
			tk2dTextMesh t = (iUI.instance.transform.FindChild("root/resources_panel/back/tree/num").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
			t.text=value.ToString();
			t.Commit();
			
			BuildingsController.instance.UpdateIcons();
			Tasks.instance.CheckEvent("RTree:COLLECT:"+this._resources[Economics.tree()]);
		}
	}

	public int crystallResource 
	{
		get
		{
			return this._resources[Economics.crystall()];
		}
		set
		{
			if (this.crystallResourceMax > 0 && value > this.crystallResourceMax)
				value = this.crystallResourceMax;
			if (this._resources[Economics.crystall()] == value)
				return;
			this._resources[Economics.crystall()] = value;
			tk2dTextMesh t = (iUI.instance.transform.FindChild("root/resources_panel/back/crystall/num").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
			t.text=value.ToString();
			t.Commit();
			
			BuildingsController.instance.UpdateIcons();
			Tasks.instance.CheckEvent("RCrystall:COLLECT:"+this._resources[Economics.crystall()]);
			
			// During tutorial step ShowL01_4, reaching 12 crystals moves the tutorial on.
			if (Tutorial.instance.show)
			if (Tutorial.instance.current=="ShowL01_4")
			if (this._resources[Economics.crystall()]>=12)
				Tutorial.instance.ShowL01_5();
		}
	}

	public int foodResource 
	{
		get
		{
			return this._resources[Economics.food()];
		}
		set
		{
			if (this.foodResourceMax > 0 && value > this.foodResourceMax)
				value = this.foodResourceMax;
			if (this._resources[Economics.food()] == value)
				return;
			this._resources[Economics.food()] = value;
			tk2dTextMesh t = (iUI.instance.transform.FindChild("root/resources_panel/back/food/num").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
			t.text=value.ToString();
			t.Commit();
			
			BuildingsController.instance.UpdateIcons();
			Tasks.instance.CheckEvent("RFood:COLLECT:"+this._resources[Economics.food()]);
			
			// Only on level L01, food reaching exactly 3 moves the tutorial on from step 3 or 4.
			if (Tutorial.instance.show && instance.LevelName == "L01")
			if (Tutorial.instance.current=="ShowL01_4" || Tutorial.instance.current=="ShowL01_3")
			if (this._resources[Economics.food()]==3)
					Tutorial.instance.ShowL01_5();
		}
	}

	public int waterResource 
	{
		get
		{
			return this._resources[Economics.water()];
		}
		set
		{
			if (this.waterResourceMax > 0 && value > this.waterResourceMax)
				value = this.waterResourceMax;
			if (this._resources[Economics.water()] == value)
				return;
			this._resources[Economics.water()] = value;
			tk2dTextMesh t = (iUI.instance.transform.FindChild("root/resources_panel/back/water/num").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh);
			t.text=value.ToString();
			t.Commit();
			
			BuildingsController.instance.UpdateIcons();
			Tasks.instance.CheckEvent("RWater:COLLECT:"+this._resources[Economics.water()]);
		}
	}

	/// <summary>
	/// The initial values are only stored here; SetInitResourceValues copies them into the live
	/// counters.
	/// </summary>
	public int initTreeResource
	{
		get
		{
			return this._initresources[Economics.tree()];
		}
		set
		{
			this._initresources[Economics.tree()] = value;
			BuildingsController.instance.UpdateIcons();
		}
	}

	public int initCrystallResource
	{
		get
		{
			return this._initresources[Economics.crystall()];
		}
		set
		{
			this._initresources[Economics.crystall()] = value;
			BuildingsController.instance.UpdateIcons();
		}
	}

	public int initFoodResource 
	{
		get
		{
			return this._initresources[Economics.food()];
		}
		set
		{
			this._initresources[Economics.food()] = value;
			BuildingsController.instance.UpdateIcons();
		}
	}

	public int initWaterResource 
	{
		get
		{
			return this._initresources[Economics.water()];
		}
		set
		{
			this._initresources[Economics.water()] = value;
			BuildingsController.instance.UpdateIcons();
		}
	}

	/// <summary>
	/// Goes through the live setters, so clamping, UI text and task events all apply, except for
	/// values already equal.
	/// </summary>
	public void SetInitResourceValues()
	{
		treeResource = initTreeResource;
		crystallResource = initCrystallResource;
		foodResource = initFoodResource;
		waterResource = initWaterResource;
	}

	/// <summary>
	/// The input order is tree, food, crystall, water, which is fixed and not tied to the Economics
	/// indices; any other length is logged and ignored.
	/// </summary>
	public void AddResources(int[] resources)
	{
		if (resources.Length != 4)
		{
			UnityEngine.Debug.Log("Не правильное количество переданных ресурсов.");
		}
		else
		{
			this.treeResource = this.treeResource + resources[0];
			this.foodResource = this.foodResource + resources[1];
			this.crystallResource = this.crystallResource + resources[2];
			this.waterResource = this.waterResource + resources[3];
		}
	}

	/// <summary>
	/// All or nothing: it subtracts only when every slot has enough. On failure NeedMore holds
	/// request minus stock per slot, e.g. 8 tree against 5 gives 3, and slots that had enough go
	/// zero or negative.
	/// </summary>
	public bool DelResources(int[] resources)
	{
		if (resources.Length != 4)
		{
			UnityEngine.Debug.Log("Не правильное количество переданных ресурсов.");
			return false;
		}
		else
		{
			this._needmore = (int[])resources.Clone();
			if (this.treeResource >= resources[0] && this.foodResource >= resources[1] && this.crystallResource >= resources[2] && this.waterResource >= resources[3])
			{
				this.treeResource = this.treeResource - resources[0];
				this.foodResource = this.foodResource - resources[1];
				this.crystallResource = this.crystallResource - resources[2];
				this.waterResource = this.waterResource - resources[3];
				return true;
			}
			else
			{
				this._needmore[0] = resources[0] - this.treeResource;
				this._needmore[1] = resources[1] - this.foodResource;
				this._needmore[2] = resources[2] - this.crystallResource;
				this._needmore[3] = resources[3] - this.waterResource;
				return false;
			}
		}
	}

	public int[] NeedMore
	{
		get
		{
			return this._needmore;
		}
	}

	// Backgrounds
	GameObject background;
	/// <summary>
	/// The tk2d sprite collection objects are created along with each sprite and destroyed
	/// alongside it.
	/// </summary>
	GameObject backgroundSpriteCollection;
	Texture2D backgroundTexture;

	GameObject backgroundWater;
	GameObject backgroundWaterSpriteCollection;
	Texture2D backgroundWaterTexture;

	/// <summary>
	/// Used for the texture size, the sprite rectangle, and half of it as the centre anchor.
	/// </summary>
	private Vector2 backgroundSize = new Vector2(1366, 768);

	/// <summary>
	/// Destroys the old sprites and textures, shows only the Map child named after the file, and
	/// frees unused assets before reading the new PNG. It then adds a second layer from the _water
	/// file, or the _sky file if that is absent.
	/// </summary>
	void LoadBackgroundImage(string filename)
	{
		loadingBackgroundImages = true;

		if (background)
		{
			Destroy(background.renderer.material.mainTexture);
			Destroy(background);
		}
		if (backgroundSpriteCollection)
			Destroy(backgroundSpriteCollection);

		Transform map = transform.FindChild("Map");
		foreach(Transform tr in map)
		{
			tr.gameObject.active = (tr.name == filename);
		}

		if (backgroundWater)
		{
			Destroy(backgroundWater.renderer.material.mainTexture);
			Destroy(backgroundWater);
		}
		if (backgroundWaterSpriteCollection)
			Destroy(backgroundWaterSpriteCollection);
		
		UnityEngine.Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		Texture2D newTexture = null;
		
		WWW www = null;
		System.IO.FileStream fileStream = null;
		System.IO.BinaryReader binaryReader = null;
		byte[] bytes = null;
		try
		{
			fileStream = new System.IO.FileStream(UnityEngine.Application.streamingAssetsPath + "/Backgrounds/" + filename + ".png", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

			binaryReader = new System.IO.BinaryReader(fileStream);
			// Reads at most 10,000,000 bytes; LoadImage then resizes the texture to the PNG's own
			// size.
			bytes = binaryReader.ReadBytes((int)10000000);
			
			newTexture = new Texture2D((int)backgroundSize.x, (int)backgroundSize.y);
			newTexture.LoadImage(bytes);
		}
		catch (System.Exception)
		{
			loadingBackgroundImages = false;
			return;
		}
		
		GameObject backgroundSprite = tk2dSprite.CreateFromTexture(newTexture, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, backgroundSize.x, backgroundSize.y), backgroundSize / 2);
		backgroundSprite.transform.parent = map;
		backgroundSprite.transform.localPosition = new Vector3(0, 0, 0);
		backgroundSprite.name = "Background";
		backgroundSprite.AddComponent(typeof(BoxCollider));
		
		// Only in the editor scene are clicks on the background forwarded.
		if (EditorController.instance)
		{
			(backgroundSprite.AddComponent(typeof(clickable)) as clickable).OnClick = _ => EditorController.instance.backgroundClick();
		}
		
		background = backgroundSprite;
		backgroundSpriteCollection = ((backgroundSprite.GetComponent(typeof(tk2dSprite)) as tk2dBaseSprite).Collection as tk2dSpriteCollectionData).gameObject;
		
		
		//Load water;
		bool load_water=false, load_sky=false;
		try
		{
			fileStream = new System.IO.FileStream(UnityEngine.Application.streamingAssetsPath + "/Backgrounds/" + filename + "_water.png", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			
			binaryReader = new System.IO.BinaryReader(fileStream);
			bytes = binaryReader.ReadBytes((int)10000000);
			
			newTexture = new Texture2D((int)backgroundSize.x, (int)backgroundSize.y);
			newTexture.LoadImage(bytes);
			load_water=true;
		}
		catch (System.Exception)
		{
		}
		// The sky image is tried only when no water image loaded.
		if (!load_water)
		{
			try
			{
				fileStream = new System.IO.FileStream(UnityEngine.Application.streamingAssetsPath + "/Backgrounds/" + filename + "_sky.png", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				
				binaryReader = new System.IO.BinaryReader(fileStream);
				bytes = binaryReader.ReadBytes((int)10000000);
				
				newTexture = new Texture2D((int)backgroundSize.x, (int)backgroundSize.y);
				newTexture.LoadImage(bytes);
				load_sky=true;
			}
			catch (System.Exception)
			{
			}
		}
		
		if (!load_water && !load_sky)
		{
			loadingBackgroundImages = false;
			return;
		}
		
		// The water group is shown only for a water overlay; a sky overlay still fills
		// backgroundWater, so IsWater is true for either.
		transform.FindChild("Map/water").active = load_water;
		
		backgroundSprite = tk2dSprite.CreateFromTexture(newTexture, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, backgroundSize.x, backgroundSize.y), backgroundSize / 2);
		backgroundSprite.transform.parent = map;
		// Placed at z 30, against 0 for the main background.
		backgroundSprite.transform.localPosition = new Vector3(0, 0, 30);
		backgroundSprite.name = "Background_water";
		
		backgroundWater = backgroundSprite;
		backgroundWaterSpriteCollection = ((backgroundSprite.GetComponent(typeof(tk2dSprite)) as tk2dBaseSprite).Collection as tk2dSpriteCollectionData).gameObject;
	
		loadingBackgroundImages = false;		
	}

	public bool IsWater
	{
		get
		{
			return backgroundWater != null;
		}
	}

	//Water
	public IEnumerator WaterAnim()
	{
		tk2dTiledSprite
			c11 = transform.FindChild("Map/water/caustic11").GetComponent<tk2dTiledSprite>() as tk2dTiledSprite,
			c12 = transform.FindChild("Map/water/caustic12").GetComponent<tk2dTiledSprite>() as tk2dTiledSprite,
			c21 = transform.FindChild("Map/water/caustic21").GetComponent<tk2dTiledSprite>() as tk2dTiledSprite,
			c22 = transform.FindChild("Map/water/caustic22").GetComponent<tk2dTiledSprite>() as tk2dTiledSprite;

		while( true )
		{
			// Real time since startup keeps the water moving even when the game's time scale
			// changes.
			float p11 = Time.realtimeSinceStartup * water_caustic_speed%1;
			float p12 = (p11 + 0.5f)%1;
			float p21 = Time.realtimeSinceStartup * water_waves_speed%1;
			float p22 = (p21 + 0.5f)%1;

			c11.transform.localPosition = Vector2.Lerp(new Vector2(water_caustic_dx, water_caustic_dy), new Vector2(0, 0), p11);
			c12.transform.localPosition = Vector2.Lerp(new Vector2(water_caustic_dx, water_caustic_dy), new Vector2(0, 0), p12);

			c21.transform.localPosition = Vector2.Lerp(new Vector2(water_waves_dx, water_waves_dy), new Vector2(0, 0), p21);
			c22.transform.localPosition = Vector2.Lerp(new Vector2(water_waves_dx, water_waves_dy), new Vector2(0, 0), p22);

			float
				p1 = p11 >= 0.5f ? (1 - p11) * water_caustic_alpha * 2 : p11 * water_caustic_alpha * 2,
				p2 = p12 >= 0.5f ? (1 - p12) * water_caustic_alpha * 2 : p12 * water_caustic_alpha * 2,
				p3 = p21 >= 0.5f ? (1 - p21) * water_waves_alpha * 2 : p21 * water_waves_alpha * 2,
				p4 = p22 >= 0.5f ? (1 - p22) * water_waves_alpha * 2 : p22 * water_waves_alpha * 2;

			Color c;

			c = c11.color;
			c.a = p1;
			c11.color = c;
			c = c12.color;
			c.a = p2;
			c12.color = c;

			c = c21.color;
			c.a = p3;
			c21.color = c;
			c = c22.color;
			c.a = p4;
			c22.color = c;
			

			// Assigning a Vector2 set z to 0, so each layer's fixed depth is reapplied here.
			c11.transform.localPosition = new Vector3(c11.transform.localPosition.x, c11.transform.localPosition.y, 0.4f);
			c12.transform.localPosition = new Vector3(c12.transform.localPosition.x, c12.transform.localPosition.y, 0.30f);

			c21.transform.localPosition = new Vector3(c21.transform.localPosition.x, c21.transform.localPosition.y, 0.6f);
			c22.transform.localPosition = new Vector3(c22.transform.localPosition.x, c22.transform.localPosition.y, 0.5f);

			yield return null;
		}
	}
}
