// Stands in for UnityEngine's sound, animation and particle components: no output, state reads back as set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float length; // a blank clip lasts no time
        internal AudioClip() { }
        public bool isReadyToPlay => true;
    }

    public class AudioSource : Behaviour
    {
        int playFrame = -1;
        float playStart;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        // Playing from Play() until Stop(), or until a non-looping clip has run its length (at least the frame it started in).
        public bool isPlaying => playFrame >= 0 && clip != null && (loop || Time.frameCount == playFrame || Time.realtimeSinceStartup - playStart < clip.length);
        public void Play() { playFrame = Time.frameCount; playStart = Time.realtimeSinceStartup; }
        public void Stop() => playFrame = -1;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        [NonSerialized] readonly HashSet<int> triggers = new HashSet<int>();
        internal string state;
        internal int layer;
        internal float normalizedTime;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; this.layer = layer; this.normalizedTime = normalizedTime; }
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => bools[id] = value;
        public void SetTrigger(string name) => triggers.Add(StringToHash(name));

        // A stable hash (FNV-1a), the same in every run.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) { h ^= c; h *= 16777619; }
            return (int)h;
        }
    }

    public sealed class AnimationState
    {
        public float length { get; internal set; } // a blank clip lasts no time
        public float speed { get; set; } = 1;
        public float time { get; set; }
    }

    public class Animation : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        internal string playing;
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public bool Play(string animation) { var s = this[animation]; s.time = 0; playing = animation; return true; }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        internal int emitted;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Emit(int count) => emitted += count;
    }

    // Unity's legacy particle emitter: particles live for maxEnergy seconds (blank: none past the frame they are emitted in).
    public class ParticleEmitter : Component
    {
        internal float maxEnergy;
        int emitFrame = -1, count;
        float emitTime;
        public bool emit { get; set; } = true;
        public int particleCount => emitFrame >= 0 && (Time.frameCount == emitFrame || Time.time - emitTime < maxEnergy) ? count : 0;
        public void Emit()
        {
            count = particleCount + 1;
            emitFrame = Time.frameCount;
            emitTime = Time.time;
        }
    }
}
