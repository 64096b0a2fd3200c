/*
 * Wraps SoundManager for background music: Awake publishes the component through the static inst,
 * and Start caches SoundManager.instance. The play, stop and volume methods pass sound names on to
 * that manager. The manager is fetched only in Start, so calls made before Start reach a null
 * manager; play, playforce and stop then do nothing, and the other methods do not check.
 */
using System;

[Serializable]
public class bgMusic : UnityEngine.MonoBehaviour
{
	[NonSerialized]
	public static bgMusic inst;

	public  LevSound[] bgAudio;
	public  SoundManager soundManager;

	public virtual void Awake()
	{
		bgMusic.inst = this;
	}

	public virtual void Start()
	{
		this.soundManager = SoundManager.instance;
	}

	/// <summary>
	/// Linear search of bgAudio that returns the first entry whose SoundName matches exactly; with
	/// no match it logs an error and returns null, so callers must check the result.
	/// </summary>
	public virtual LevSound getSndByName( string sndName )
	{
		UnityEngine.MonoBehaviour.print( "get mus" );
		LevSound[] sounds = this.bgAudio;
		for( int i = 0; i < sounds.Length; i++ )
			if( sounds[i].SoundName == sndName )
				return sounds[i];
		UnityEngine.Debug.LogError( "*** Звук не найден: " + sndName );

		return null;
	}

	public virtual void play( string sndName )
	{
		if((bool)this.soundManager) this.soundManager.Play( sndName );
	}

	public virtual void playforce( string sndName )
	{
		if((bool)this.soundManager) this.soundManager.PlayForce( sndName );
	}

	public virtual void play( string sndName, bool loop )
	{
		if((bool)this.soundManager) this.soundManager.Play( sndName, loop );
	}

	public virtual void stop( string sndName )
	{
		if((bool)this.soundManager) this.soundManager.Stop( sndName );
	}

	public virtual void stopImmediate( string sndName )
	{
		this.soundManager.Stop( sndName, false );
	}

	public virtual void setvolume( string sndName, int volume )
	{
		this.soundManager.SetVolume( sndName, volume );
	}

	/// <summary>
	/// A non-string argument is coerced to a string by the Boo runtime before the lookup.
	/// </summary>
	public virtual int getvolume( object sndName )
	{
		SoundManager a= this.soundManager;
		object b= sndName;
		if(!(sndName is String))b=Boo.Lang.Runtime.RuntimeServices.Coerce(b, typeof(String));
		return a.GetVolume((String)b);
	}

	public virtual void stopAll()
	{
		this.soundManager.StopAll();
	}

	public virtual void setVol( string sndName, float vol )
	{
	}

	public virtual void setVolMus()
	{
		this.soundManager.ResetVolume();
	}

	public virtual  bool isLoaded( string sndName )
	{
		return  this.soundManager.getSound( sndName ).state == 2;
	}

	public bgMusic() {}
}
