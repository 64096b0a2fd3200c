/*
 * Plays one serialized clip through a GameObject with an AudioSource, created on first use by any
 * Play variant or setVol. Play() keeps the source's current volume, Play(float) sets it directly,
 * and the bool variants and PlayM take it from the config percent that matches SoundType. No
 * variant restarts a source that is already playing. del destroys the object only once playback
 * has ended.
 */
using UnityEngine;

[System.Serializable]
public class LevSound {
    public bool act;
    public string SoundName;
    public AudioClip SoundClip;
    public SoundTypes SoundType;
    public GameObject go;
    public AudioSource src;

    [System.Serializable]
    public enum SoundTypes
    {
        mus,voi,snd
    }//SoundTypes

    public LevSound() {
        act=true;
        SoundName=string.Empty;
        SoundType=SoundTypes.snd;
    }
    public virtual  void  makeGO() {
        Debug.LogWarning("************************");
        Debug.LogWarning("*   play at LevSound   *");
        Debug.LogWarning("************************");
        // The object name includes SoundName, and it is placed at the world origin.
        go=new GameObject("__$_snd_"+SoundName);
        go.transform.position=new Vector3(0,0,0);
        src=(go.AddComponent(typeof(AudioSource)) as AudioSource);
        src.clip=SoundClip;
	}//makeGO

    public virtual  void  Play() {
        if(!go){
		    makeGO();
		}//if
		// Only the loop flag changes here, so the volume stays at whatever the last call set.
		src.loop=false;
        if(!(src.isPlaying)){
		    src.Play();
		}//if
	}
    public virtual  void  Play(float volume) {
        if(!go){
		    makeGO();
		}//if
		this.src.volume=volume;
		src.loop=false;
        if(!(src.isPlaying)){
		    src.Play();
		}//if
	}
    public virtual  void  Play(bool loop) {
        if(!go){
		    makeGO();
		}//if
		setVol();
		src.loop=loop;
        if(!(src.isPlaying)){
		    src.Play();
		}//if
	}
    public virtual  void  PlayM() {
        if(!go){
		    makeGO();
		}//if
		setVol();
		src.loop=false;
        if(!(src.isPlaying)){
		    src.Play();
		}//if
	}
    public virtual  void  PlayM(bool loop) {
        if(!go){
		    makeGO();
		}//if
		setVol();
		src.loop=loop;
        if(!(src.isPlaying)){
		    src.Play();
		}//if
	}
    public virtual  void  stop() {
        if(!src){
		    return;
		}//if
		src.Stop();
	}
    /// <summary>
    /// Divides the config percent by 100, so a value of 75 gives a volume of 0.75; only the branch
    /// matching SoundType assigns.
    /// </summary>
    public virtual  void  setVol() {
        if(!go){
		    makeGO();
		}//if
        if(SoundType==SoundTypes.mus){
		    src.volume=config.volMuz/100f;
		}//if
		if(SoundType==SoundTypes.snd){
		    src.volume=config.volSnd/100f;
		}//if
		if(SoundType==SoundTypes.voi){
		    src.volume=config.volVoi/100f;
 		}//if
	}//setVol
    public virtual  void  del() {
        // Leaves a playing sound alone, and nothing happens when no object was made.
        if(!go||!src||src.isPlaying){
		    return;
		}//if
		Object.Destroy(go);
	}
	
}//LevSound
