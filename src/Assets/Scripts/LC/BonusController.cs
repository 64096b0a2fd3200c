/*
 * Bonuses is a plain array rebuilt on each Add or Del. Its order fixes the icon names: Bonuses[i]
 * owns the child bon<i+1>, and BonusClick parses that name back to the index. UpdateTimer, driven
 * by the game's update, counts running effects down, fills the bar and unlocks bonuses; BonusClick
 * spends one. A bonus only moves forward, from waiting to available to used, and its timer is
 * above 0 while its effect runs. Other code, such as Generator, asks IsActiveBonus about running
 * effects, and UpdateIcons redraws after each change.
 */
using UnityEngine;
using System.Collections;

// The bonus bar (root/bonus_panel): BonusTime fills it up to BonusTimeLimit; a bonus becomes available when the bar
// reaches its Pos (percent), a click on its icon ("bon<N>") starts its effect.
[System.Serializable]
public class BonusController : MonoBehaviour {
	
	public enum BonusType {speed = 1, freeze, worker, incpickup, renew, incgenerate};
	
	[System.Serializable]
	public class Bonus {
		public BonusType Type;
		/// <summary>
		/// This is the percent of BonusTimeLimit at which the bonus unlocks; it is also where its
		/// icon sits along the bar.
		/// </summary>
		public int Pos;
		public bool available = false;
		public bool used = false;
		/// <summary>
		/// These are the seconds of effect left; any value above 0 counts as running.
		/// </summary>
		public float timer = 0;
		
		public Bonus (BonusType type, int pos) {
			Type = type;
			Pos = pos;
		}
	}
	
	[System.NonSerialized]
	public static BonusController instance;
	
	public Bonus[] Bonuses = new Bonus[0];
	/// <summary>
	/// This is the level time needed to fill the bar; at 0 or below, the bar is drawn empty.
	/// </summary>
	public int BonusTimeLimit = 60;
	// the speed bonus was used: the tutorial about it (Tutorial.ShowL01_4) is not needed any more
	public bool tutorialSpeedUp = false;
	
	private float _bonusTime = 0;
	// how long an effect lasts (s)
	private const float BonusDuration = 20;
	
	public virtual void Awake () {
		instance = this;
	}
	
	public virtual float BonusTime {
		get { return _bonusTime; }
		set {
			// An unchanged value skips the redraw. Otherwise the fill is resized, so 30 of 60 on a
			// 200-wide back gives a fill 100 wide.
			if (_bonusTime == value)return;
			_bonusTime = value;
			Transform fill = iUI.instance.transform.FindChild("root/bonus_panel/back/fill");
			tk2dSlicedSprite bar = (tk2dSlicedSprite)fill.GetComponent(typeof(tk2dSlicedSprite));
			float width = ((tk2dSlicedSprite)fill.parent.GetComponent(typeof(tk2dSlicedSprite))).dimensions.x;
			float part = BonusTimeLimit > 0 ? Mathf.Clamp(_bonusTime / BonusTimeLimit, 0, 1) : 0;
			bar.dimensions = new Vector2(width * part, bar.dimensions.y);
		}
	}
	
	public virtual void Add (BonusType type, int pos) {
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)Bonuses;
		list.Add(new Bonus(type, pos));
		Bonuses = (Bonus[])list.ToBuiltin(typeof(Bonus));
		UpdateIcons();
	}
	
	public virtual void Del (Bonus b) {
		UnityScript.Lang.Array list = (UnityScript.Lang.Array)(System.Array)Bonuses;
		// Remove takes out the given Bonus object, and the rest keep their order, so later icons
		// shift down one name.
		list.Remove(b);
		Bonuses = (Bonus[])list.ToBuiltin(typeof(Bonus));
		UpdateIcons();
	}
	
	public virtual void Clear () {
		Bonuses = new Bonus[0];
		tutorialSpeedUp = false;
		UpdateIcons();
	}
	
	public virtual bool IsActiveBonus (BonusType type) {
		foreach (Bonus b in Bonuses) if (b.Type == type && b.timer > 0)return true;
		return false;
	}
	
	// game time of the level (GameController.Update)
	public virtual void UpdateTimer () {
		// While LevelTime is 0, no effect timer, bar or unlock state changes.
		if (LevelController.instance.LevelTime == 0)return;
		
		bool changed = false;
		foreach (Bonus b in Bonuses){
			if (b.timer <= 0)continue;
			b.timer -= Time.deltaTime;
			// Setting the timer to exactly 0 makes IsActiveBonus and the icon's alpha treat the
			// effect as over.
			if (b.timer <= 0){
				b.timer = 0;
				bgMusic.inst.play("bonusoff");
				changed = true;
			}
		}
		
		// The bar fills at one per second of game time up to the limit and is never lowered here.
		if (BonusTime < BonusTimeLimit)BonusTime = Mathf.Min(BonusTime + Time.deltaTime, BonusTimeLimit);
		
		foreach (Bonus b in Bonuses){
			// With limit 60 and Pos 50, the bonus unlocks once BonusTime reaches 30; bonuses
			// already available or used are skipped.
			if (b.available || b.used || BonusTime < BonusTimeLimit * b.Pos / 100f)continue;
			b.available = true;
			changed = true;
			bgMusic.inst.play("bonusaccessable");
			// ShowL01_4 is called only for the first bonus, on level L01, with the tutorial shown.
			if (b == Bonuses[0] && Tutorial.instance.show && LevelController.instance.LevelName == "L01")Tutorial.instance.ShowL01_4();
		}
		if (changed)UpdateIcons();
	}
	
	// click on a bonus icon
	public virtual void BonusClick (GameObject ob) {
		// An icon named bon3 gives Substring "3" and so Bonuses[2].
		Bonus b = Bonuses[int.Parse(ob.name.Substring(3)) - 1];
		if (!b.available)return;
		b.available = false;
		b.used = true;
		bgMusic.inst.play("bonuson");
		if (b.Type == BonusType.speed)tutorialSpeedUp = true;
		// The renew bonus has no duration: it renews every Renewable at Level 0 at once. All other
		// types run for BonusDuration seconds.
		if (b.Type == BonusType.renew){
			foreach (Renewable r in (Renewable[])FindObjectsOfType(typeof(Renewable))) if (r.Level == 0)r.Renew();
		} else b.timer = BonusDuration;
		UpdateIcons();
	}
	
	// the icons sit on the bar at their Pos: bright when available or working, dim while waiting, faded when used
	public virtual void UpdateIcons () {
		Transform fill = iUI.instance.transform.FindChild("root/bonus_panel/back/fill");
		float width = ((tk2dSlicedSprite)fill.parent.GetComponent(typeof(tk2dSlicedSprite))).dimensions.x;
		for (int i=0;i<Bonuses.Length;i++){
			Transform icon = fill.FindChild("bon"+(i+1));
			icon.active = true;
			// The icon's x is width * Pos / 100, so Pos 25 on a 200-wide bar sits at 50.
			icon.localPosition = new Vector3(width * Bonuses[i].Pos / 100f, 0, -1);
			tk2dSprite spr = (tk2dSprite)icon.GetComponent(typeof(tk2dSprite));
			// The enum name picks the sprite, so freeze uses bonus_freeze.
			spr.SetSprite("bonus_" + Bonuses[i].Type);
			Color c = spr.color;
			c.a = (Bonuses[i].available || Bonuses[i].timer > 0) ? 1 : (Bonuses[i].used ? 0.3f : 0.6f);
			spr.color = c;
			((clickable)icon.GetComponent(typeof(clickable))).OnClick = BonusClick;
		}
		// This hides leftover bonN icons beyond the count, such as the ones left after Del or
		// Clear.
		foreach (Transform t in fill){
			int n;
			if (t.name.StartsWith("bon") && int.TryParse(t.name.Substring(3), out n) && n > Bonuses.Length)t.active = false;
		}
	}
}
