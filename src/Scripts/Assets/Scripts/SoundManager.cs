/*
 * Keeps a registry of named sounds read from an XML list, loads their clips from Resources on
 * demand and plays them through a fixed pool of AudioSources on this object. Awake builds the pool
 * and starts LoadXml, which fills the sounds array through Add. Play, PlayForce and PreloadAudio
 * look sounds up by name and, when a clip is missing, run getSoundFromDisk as a coroutine, which
 * can call PlaySound back once the clip is ready. Stopping either stops at once or fades out.
 * While a fade-out runs, the sound sits in isFadingOut so its source counts as neither playing nor
 * free. Effective volume is always the clip's percent times the matching config percent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

[System.Serializable]
public class SoundManager : MonoBehaviour {
    [System.NonSerialized]
    public static SoundManager instance;
    /// <summary>
    /// Used both in the streaming-assets folder name of the XML and in the Resources folder the
    /// clips load from, so both folders share the same suffix.
    /// </summary>
    private string PlatformPath;
    private List<SourcePool> audioSourcePool = new List<SourcePool>();
    /// <summary>
    /// Sounds whose StopFade coroutine is still running; IsPlaying and getSourceFromPool both check
    /// it.
    /// </summary>
    private UnityScript.Lang.Array isFadingOut = new UnityScript.Lang.Array();
    /// <summary>
    /// Read only in Awake, so changing it later does not change how many sources exist.
    /// </summary>
    public int audioPoolSize = 8;
    /// <summary>
    /// Length of both fade-in and fade-out, in the same units as Time2.deltaTime.
    /// </summary>
    public float fadeTime = 2f;
    public SoundClip[] sounds;
    private bool _preloading;

    public virtual void  Awake() {
        instance = this;
        // create audio source pool
        for (int i = 0; i < audioPoolSize; i++) {
            audioSourcePool.Add(new SourcePool((gameObject.AddComponent(typeof(AudioSource)) as AudioSource)));
        }
        PlatformPath = "OGG";
        // start loading the sound xml file
        StartCoroutine_Auto(LoadXml());
    }
    public virtual IEnumerator LoadXml() {
        var xml = new XmlDocument();
        xml.XmlResolver = null;
        // With PlatformPath "OGG" this resolves to streamingAssetsPath + "/SoundsOGG/Sounds.xml".
        var filePath = ((Application.streamingAssetsPath + "/Sounds") + PlatformPath) + "/Sounds.xml";

        // A path containing a scheme is fetched through WWW and parsed from its text; a plain path
        // is loaded from the file system further down instead.
        if (filePath.Contains("://")) {
            var www = new WWW(filePath);
            yield return www;
            xml.LoadXml(www.text);
        }
        // Both branches meet here, so the node walk below runs for either source of XML.
        if (filePath.Contains("://") || System.IO.File.Exists(filePath)) {
            try {
                if (!filePath.Contains("://")) xml.Load(filePath);
                // Declared outside the loop, so a node whose type attribute is none of the three
                // names keeps the type of the node before it, or the default SoundType value for
                // the first node.
                var type = default(SoundType);
                var sounds = xml.SelectSingleNode("Sounds");
                foreach (XmlNode sound in sounds.SelectNodes("sound")) {
                    var nodeType = sound.Attributes.GetNamedItem("type").Value;
                    if (nodeType == "Music") {
                        type = SoundType.Music;
                    }
                    else if (nodeType == "SFX") {
                        type = SoundType.SFX;
                    }
                    else if (nodeType == "Voice") {
                        type = SoundType.Voice;
                    }
                    // Each sound node must carry name, filename, type and volume attributes; the
                    // volume is parsed as a whole-number percent.
                    var soundClip = new SoundClip(sound.Attributes.GetNamedItem("name").Value, sound.Attributes.GetNamedItem("filename").Value, type, UnityScript.Lang.UnityBuiltins.parseInt(sound.Attributes.GetNamedItem("volume").Value));
                    Add(soundClip);
                }
            }
            catch (XmlException err) {
                Debug.LogError(err);
            }
        }
        else {
            Debug.Log("file not exist: " + filePath);
        }
    }
    public virtual  void  Start() {
    }
    public virtual void  Add(SoundClip soundClip) {
        // Grows the array by converting it to a UnityScript Array, appending and converting back,
        // so sounds is replaced by a new array on each call.
        var arr = ((UnityScript.Lang.Array)(Array)sounds);
        {
            arr.Add(soundClip);
            sounds = ((SoundClip[])arr.ToBuiltin(typeof(SoundClip)));
        }
    }
    public virtual  bool  Preloading {
        get { return _preloading; }
    }
    /// <summary>
    /// Polls once per frame until no listed sound is still without a clip in state 0 or 1, starting
    /// a load for each one in state 0; Preloading stays true until then. A name that getSound
    /// cannot find does not hold the loop open, nor does a clip that ended in state 2 without an
    /// AudioClip.
    /// </summary>
    public virtual IEnumerator PreloadAudio(string[] sfx) {
        _preloading = true;
        var loaded = default(bool);
        while (true) {
            loaded = true;
            {
                for (int i = 0; i < sfx.Length; ++i) {
                    var s = sfx[i];
                    var sc = getSound(s);
                    if (sc == null) {
                        loaded = true;
                    }
                    else if ((!sc.clip) && sc.state == 0) {
                        {
                            // No callback is passed, so the clip is only loaded, not played.
                            StartCoroutine_Auto(getSoundFromDisk(sc, false, false, null));
                            loaded = false;
                        }
                    }
                    else if ((!sc.clip) && sc.state == 1) {
                        {
                            loaded = false;
                        }
                    }
                }
            }
            // Reached only when a full pass found nothing still loading or unloaded.
            if (loaded) break;
            yield return null;
        }
        _preloading = false;
    }
    /// <summary>
    /// States 1 and 2 end the coroutine at once, so a clip is loaded at most once. The resource
    /// path drops the last four characters of the filename: "intro.ogg" with PlatformPath "OGG"
    /// becomes "SoundsOGG/intro".
    /// </summary>
    public virtual IEnumerator getSoundFromDisk(SoundClip sc, bool force, bool loop, Action<SoundClip, bool, bool> func) {
        // break if it's already loading
        if (sc.state == 1) yield break;

        // break if its already loaded
        if (sc.state == 2) yield break;

        // set sound clip to loading
        sc.state = 1;

        // load the file
        var url = ((("Sounds" + PlatformPath) + "/") + sc.filename);
        // removes the file extension from the filename
        url = url.Substring(0, url.Length - 4);
        // load the resource
        sc.clip = (Resources.Load(url, typeof(AudioClip)) as AudioClip);
        // A missing resource is still marked finished, so later plays and preloads stop retrying
        // it and the callback never runs.
        if (sc.clip == null) {
            Debug.LogWarning("Sound resource not found: " + url);
            sc.state = 2;
            yield break;
        }
        // wait for file load
        while (!sc.clip.isReadyToPlay) yield return null;
        // Log returns immediately, so this writes nothing.
        Log("load compleete: ", sc.name);
        // set sound clip to loaded
        sc.state = 2;

        // PlaySound passes itself here, so a sound requested before loading starts playing as soon
        // as its clip is ready.
        if (func != null) func(sc, force, loop);
    }
    /// <summary>
    /// Returns the first source that is not playing and is not the source of a sound still fading
    /// out. When every source is busy or reserved it logs and returns null, and PlaySound then
    /// returns without playing.
    /// </summary>
    public virtual  SourcePool getSourceFromPool() {
        foreach (var sPool in audioSourcePool) {
            if (!sPool.audioSource.isPlaying) {
                var inUse = false;
                foreach (var item in isFadingOut) {
                    var s = (SoundClip)item;
                    if (getPlayingSourcePool(s) == sPool) {
                        inUse = true;
                        break;
                    }
                }
                if (inUse) continue;
                return sPool;
            }
        }
        Debug.LogWarning(((("Audio Source Pool passed limit of " + audioPoolSize) + ", stealing sound from first source")));
        return null;
    }
    /// <summary>
    /// A sound that is fading out counts as stopped here, so Play can start it again on another
    /// source during the fade.
    /// </summary>
    public virtual  bool IsPlaying(SoundClip soundClip) {
        if (soundClip == null) return false;
        if (soundClip.clip == null) return false;
        foreach (var sPool in audioSourcePool) {
            if (sPool.soundClip == soundClip && sPool.audioSource.isPlaying && !(axiTools.Contains(isFadingOut, soundClip))) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first pooled source whose assigned clip is this one, whether or not it is
    /// playing, or null when none has it.
    /// </summary>
    public virtual  SourcePool getPlayingSourcePool(SoundClip soundClip) {
        foreach (var sPool in audioSourcePool) {
            if (sPool.soundClip == soundClip) {
                return sPool;
            }
        }
        return null;
    }
    /// <summary>
    /// Linear search by name; with duplicate names the first entry wins, and a miss logs a warning
    /// and returns null.
    /// </summary>
    public virtual  SoundClip getSound(string soundname) {
        {
            for (int i = 0; i < sounds.Length; ++i) {
                var soundClip = sounds[i];
                if (soundClip.name == soundname) {
                    return soundClip;
                }
            }
        }
        Debug.LogWarning(((("Sound with name : < " + soundname) + "> not found")));
        return null;
    }
    public virtual  void Play(string soundname) {
        Play(soundname, false);
    }
    public virtual  void Log(object mess, string soundname) {
        return;
    }
    public virtual  void Play(string soundname, bool loop) {
        var soundClip = getSound(soundname);
        if (soundClip != null) PlaySound(soundClip, false, loop);
    }
    public virtual  void PlayForce(string soundname) {
        var soundClip = getSound(soundname);
        if (soundClip != null) PlaySound(soundClip, true, false);
    }
    /// <summary>
    /// Without force, a sound already playing is not started again. With force, it starts a second
    /// copy on another free source.
    /// </summary>
    public virtual  void PlaySound(SoundClip sc, bool force, bool loop) {
        if (IsPlaying(sc) && !force) return;

        if (sc.clip) {
            var aSource = getSourceFromPool();
            if (aSource == null) return;
            aSource.audioSource.clip = sc.clip;
            aSource.audioSource.loop = loop;
            aSource.soundClip = sc;
            if (sc.type == SoundType.SFX) {
                // Example: clip volume 80 and config.volSnd 50 give 0.8 × 0.5 = 0.4.
                aSource.audioSource.volume = ((sc.volume / 100f) * (config.volSnd / 100f));
            }
            else if (sc.type == SoundType.Voice) {
                aSource.audioSource.volume = ((sc.volume / 100f) * (config.volVoi / 100f));
            }
            else {
                // Any type other than SFX and Voice fades in, so FadeIn sets the source volume on
                // each frame after Play starts.
                StartCoroutine_Auto(FadeIn(aSource));
            }
            aSource.audioSource.Play();
        }
        else {
            // then start loading it
            StartCoroutine_Auto(getSoundFromDisk(sc, force, loop, PlaySound));
        }
    }
    /// <summary>
    /// Fades out every sound IsPlaying reports, so sounds already fading out are not started on a
    /// second fade.
    /// </summary>
    public virtual  void StopAll() {
        {
            for (int i = 0; i < sounds.Length; ++i) {
                var s = sounds[i];
                if (s != null && IsPlaying(s)) {
                    StartCoroutine_Auto(StopFade(s));
                }
            }
        }
    }
    public virtual  void Stop(string soundname) {
        Stop(soundname, true);
    }
    public virtual  void Stop(string soundname, bool fade) {
        var sc = getSound(soundname);
        if (sc != null && IsPlaying(sc)) {
            if (fade) {
                StartCoroutine_Auto(StopFade(sc));
            }
            else {
                StopImmediate(sc);
            }
        }
    }
    /// <summary>
    /// Assumes the sound has a source; Stop reaches it only after IsPlaying returned true.
    /// </summary>
    public virtual  void StopImmediate(SoundClip sc) {
        var sPool = getPlayingSourcePool(sc);
        sPool.audioSource.Stop();
        sPool.audioSource.clip = null;
        sPool.soundClip = null;
    }
    /// <summary>
    /// Lerps from the current volume to zero, then stops the source and unassigns it; only after
    /// that does the sound leave isFadingOut and the source become free again.
    /// </summary>
    public virtual IEnumerator StopFade(SoundClip sc) {
        isFadingOut.Add(sc);
        var sourcePool = getPlayingSourcePool(sc);
        var from = sourcePool.audioSource.volume;
        float tmr = 0;
        while (tmr < fadeTime) {
            tmr += Time2.deltaTime;
            // Example: from 0.6 with fadeTime 2, once tmr reaches 1 the volume is 0.3.
            sourcePool.audioSource.volume = Mathf.Lerp(from, 0, tmr / fadeTime);
            yield return null;
        }
        sourcePool.audioSource.Stop();
        sourcePool.audioSource.clip = null;
        sourcePool.soundClip = null;
        isFadingOut.Remove(sc);
    }
    /// <summary>
    /// Target volume is computed once at the start, so config changes during the fade take effect
    /// only through a later ResetVolume or SetVolume.
    /// </summary>
    public virtual IEnumerator FadeIn(SourcePool sourcePool) {
        var to = default(float);
        if (sourcePool.soundClip.type == SoundType.Music) {
            to = ((sourcePool.soundClip.volume / 100f) * (config.volMuz / 100f));
        }
        else if (sourcePool.soundClip.type == SoundType.SFX) {
            to = ((sourcePool.soundClip.volume / 100f) * (config.volSnd / 100f));
        }
        else if (sourcePool.soundClip.type == SoundType.Voice) {
            to = ((sourcePool.soundClip.volume / 100f) * (config.volVoi / 100f));
        }
        float tmr = 0;
        while (tmr < fadeTime) {
            tmr += Time2.deltaTime;
            sourcePool.audioSource.volume = Mathf.Lerp(0, to, tmr / fadeTime);
            yield return null;
        }
    }
    /// <summary>
    /// Recomputes the volume of each playing source from its clip percent and the current config
    /// percent for its type.
    /// </summary>
    public virtual  void ResetVolume() {
        foreach (var s in audioSourcePool) {
            if (s.soundClip != null && s.audioSource.isPlaying) {
                if (s.soundClip.type == SoundType.Music) {
                    s.audioSource.volume = ((s.soundClip.volume / 100f) * (config.volMuz / 100f));
                }
                else if (s.soundClip.type == SoundType.SFX) {
                    s.audioSource.volume = ((s.soundClip.volume / 100f) * (config.volSnd / 100f));
                }
                else if (s.soundClip.type == SoundType.Voice) {
                    s.audioSource.volume = ((s.soundClip.volume / 100f) * (config.volVoi / 100f));
                }
            }
        }
    }
    /// <summary>
    /// The new percent is stored even when the sound is not playing, so the next play uses it; a
    /// playing sound gets it on its source at once.
    /// </summary>
    public virtual  void SetVolume(string soundname, int volume) {
        var sc = getSound(soundname);
        if (sc == null) return;
        sc.volume = volume;
        if (sc != null && IsPlaying(sc)) {
            var sPool = getPlayingSourcePool(sc);
            if (sc.type == SoundType.Music) {
                sPool.audioSource.volume = ((sc.volume / 100f) * (config.volMuz / 100f));
            }
            else if (sc.type == SoundType.SFX) {
                sPool.audioSource.volume = ((sc.volume / 100f) * (config.volSnd / 100f));
            }
            else if (sc.type == SoundType.Voice) {
                sPool.audioSource.volume = ((sc.volume / 100f) * (config.volVoi / 100f));
            }
        }
    }
    public virtual  int GetVolume(string soundname) {
        var sc = getSound(soundname);
        // Returns -1 for an unknown name, which is outside the percent range.
        return sc == null ? -1 : sc.volume;
    }
}
