/*
 * Implements a dirty meadow that workers clean in stages. WorkerReached sets the worker to wood
 * work and starts a four-second progress timer, after which WorkerFinished raises Level. At Level
 * 3 the building is deleted. Below that, AnimFade cross-fades from the previous level's object to
 * the current one. MeadowType chooses which of three field variants each level object shows.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class NeutralDirtyMeadow : Building, INeutral
{
		
		private		int			_timeToUpgrade;
		private		int			_meadowtype;
	
		public override	void					Start				() {	
			base.Start();
		}
		/// <summary>
		/// The setter activates only the matching field child (field1 to field3 for types 0 to 2)
		/// in Level0 through Level2. Any other value hides all three.
		/// </summary>
		public virtual	int						MeadowType			{	get	{
																			return _meadowtype; }
																	set {
																			_meadowtype								= value;
																			transform.FindChild("Level0/field1").active	= _meadowtype == 0;
																			transform.FindChild("Level1/field1").active	= _meadowtype == 0;
																			transform.FindChild("Level2/field1").active	= _meadowtype == 0;
																			transform.FindChild("Level0/field2").active	= _meadowtype == 1;
																			transform.FindChild("Level1/field2").active	= _meadowtype == 1;
																			transform.FindChild("Level2/field2").active	= _meadowtype == 1;
																			transform.FindChild("Level0/field3").active	= _meadowtype == 2;
																			transform.FindChild("Level1/field3").active	= _meadowtype == 2;
																			transform.FindChild("Level2/field3").active	= _meadowtype == 2;
																	}	}
		public override	void					Initialize			() {										
			AccessLevels 										=		new int[]{ 0,1,2,3};
			Transform	l0										=		transform.FindChild("Level0");
			Transform	l1										=		transform.FindChild("Level1");
			Transform	l2										=		transform.FindChild("Level2");
			// The fourth level entry reuses the Level2 transform, so ObjectLevels has one entry
			// for each of the access levels 0 to 3.
			Transform	l3										=		transform.FindChild("Level2");
			ObjectLevels										=		new Transform[]{	l0, l1, l2, l3 };
			Level												=		0;
			LevelMax											=		MaxAccessLevels;
			_timeToUpgrade										=		4;
		} 
		public override	void					WorkerReached		(Worker worker) {
			base.WorkerReached(worker);
			worker.CurrentState									=		Worker.UnitState.WorkWood;
			StartCoroutine( ReturnAfterWork(worker) );
		}
		public override	IEnumerator				ReturnAfterWork		(Worker worker) {
			float timer 										=		0;
			while ( timer < TimeToUpgrade() ) {	timer 			+=	 	Time.deltaTime;	UpdateProgress(timer/TimeToUpgrade());	yield return null;	}
			StartCoroutine( WorkerFinished(worker) );
		}
		public override	IEnumerator				AnimFade			() {
			// Reads Level-1 and Level, so this must run after Level has been incremented, with
			// Level at least 1.
			int	Level0											=		Level-1;
			int	Level1											=		Level;
			ObjectLevels[Level0].active							=		true;
			Component[] broken									=		ObjectLevels[Level0].GetComponentsInChildren(typeof(tk2dSprite), true);
			Component[] worked									=		ObjectLevels[Level1].GetComponentsInChildren(typeof(tk2dSprite), true);
			Component[] broken_									=		ObjectLevels[Level0].GetComponentsInChildren(typeof(SpriteRenderer), true);
			Component[] worked_									=		ObjectLevels[Level1].GetComponentsInChildren(typeof(SpriteRenderer), true);
			tk2dSprite	spr										=		null;
			SpriteRenderer	spr_								=		null;
			float	timer											=		0;
			// Over one second the old level fades out while the new one fades in. At timer 0.25,
			// the old sprites have alpha 0.75 and the new ones 0.25.
			while ( timer < 1 ) {
																			timer				+= Time.deltaTime;
				foreach ( tk2dSprite sprite in broken ) {					spr					= sprite as tk2dSprite;
																			Color c				= spr.color;	c.a	= 1-timer;	spr.color	= c;	}
				foreach ( tk2dSprite sprite in worked ) {					spr					= sprite as tk2dSprite;
																			Color c				= spr.color;	c.a	= timer;	spr.color	= c;	}
				foreach ( SpriteRenderer sprite in broken_ ) {				spr_				= sprite as SpriteRenderer;
																			Color c				= spr_.color;	c.a	= 1-timer;	spr_.color	= c;	}	
				foreach ( SpriteRenderer sprite in worked_ ) {				spr_				= sprite as SpriteRenderer;
																			Color c				= spr_.color;	c.a	= timer;	spr_.color	= c;	}			
				yield return null;	}
			// The previous level's object is hidden once fully faded, so only the current one
			// remains active.
			ObjectLevels[Level0].active							=		false;
		
		} 	
		/// <summary>
		/// There is no yield in this body, so all of its work runs as soon as it is called, and the
		/// returned empty enumerator does nothing. The base logic is started as its own coroutine.
		/// </summary>
		public override	IEnumerator				WorkerFinished		(Worker worker) 	{	StartCoroutine(base.WorkerFinished(worker));	WaitingFor	=	null;
														 									worker.WaitASec();									Level		++;
														 // The third finished job removes the meadow instead
														 // of fading to another level.
														 if (Level == 3)	{				BuildingsController.instance.Delete(this);			return UnityRuntimeServices.EmptyEnumerator;	}
														 else 			{				StartCoroutine(AnimFade());							return UnityRuntimeServices.EmptyEnumerator;	}	}
		public	override	int							TimeToUpgrade		()					{	return 			 4;	}
		/// <summary>
		/// Cleaning costs 10, 15 and 20 in the fourth resource slot for levels 0, 1 and 2. Any
		/// other level returns an all-zero array.
		/// </summary>
		public	override	int[]						NeedToUpgrade		()					{	switch	( Level ) 	{
																						    case	0:		return	new int[]{ 0, 0, 0,	 	10};
																						    case	1:		return	new int[]{ 0, 0, 0, 	15};
																						    case	2:		return	new int[]{ 0, 0, 0, 	20};
				                                                                                    default:    return	new int[4];	}}
}
