/*
 * Holds one sound entry: the name it is looked up by, the resource filename, its category, a
 * volume in percent and the loaded AudioClip, plus a load state that SoundManager moves from 0
 * (not loaded) to 1 (loading) to 2 (finished, even when no clip was found).
 */
using UnityEngine;

[System.Serializable]
public class SoundClip {
    private AudioClip _clip;
    private int _volume;
    private string _name;
    private string _filename;
    private SoundType _type;
    private int _state;

    public SoundClip(string name, string filename, SoundType type, int volume) {
        _name = name;
        _filename = filename;
        _type = type;
        _volume = volume;
        _clip = null;
        _state = 0;
    }
    public virtual  AudioClip clip {
        get { return _clip; }
        set { _clip = value; }
    }
    public virtual  string filename {
        get { return _filename; }
    }
    public virtual  string name {
        get { return _name; }
    }
    public virtual  SoundType type {
        get { return _type; }
    }
    public virtual  int volume {
        get { return _volume; }
        set { _volume = value; }
    }
    public virtual  int state {
        get { return _state; }
        set { _state = value; }
    }
}
