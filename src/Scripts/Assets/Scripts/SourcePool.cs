/*
 * Pairs one pooled AudioSource with the SoundClip assigned to it; SoundManager sets soundClip when
 * it plays and sets it to null when it stops, and finds sources by it.
 */
using UnityEngine;
[System.Serializable]
public class SourcePool {
    private AudioSource _audioSource;
    private SoundClip _soundClip;

    public SourcePool(AudioSource audioSource) {
        _audioSource = audioSource;
        _soundClip = null;
    }
    public virtual  SoundClip soundClip {
        get { return _soundClip; }
        set { _soundClip = value; }
    }
    public virtual  AudioSource audioSource {
        get { return _audioSource; }
        set { _audioSource = value; }
    }
}
