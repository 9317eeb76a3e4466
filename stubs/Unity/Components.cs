// Stand-in for the Unity engine (UnityEngine components): Animator, Camera, Canvas, CanvasRenderer, ParticleSystem,
// AudioSource/AudioClip (silent), AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int hash;
        public int shortNameHash { get { return hash; } }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        public string lastPlayed;
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            return (int)h;
        }
        public void Play(string stateName) { lastPlayed = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { lastPlayed = stateName; }
        /// <summary>
        /// The layerIndex is ignored, and the hash is always that of the last name given to Play;
        /// Unity reports the state its controller is actually in.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { hash = lastPlayed == null ? 0 : StringToHash(lastPlayed) }; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = g.GetComponent<Camera>();
                    if (c != null) return c;
                }
                // When no active object tagged MainCamera holds a Camera, this stub creates one,
                // whereas Unity returns null.
                var n = new GameObject("Main Camera");
                n.tag = "MainCamera";
                return n.AddComponent<Camera>();
            }
        }
        /// <summary>
        /// Only scales x and y by the screen size and keeps z; Unity applies the camera's
        /// projection and position.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class CanvasRenderer : Component
    {
        internal float alpha = 1f, from, to;
        internal double start, duration;
        internal bool fading, unscaled;
        public float GetAlpha()
        {
            if (fading)
            {
                double now = unscaled ? Time.unscaledNow : Time.now;
                double t = duration <= 0 ? 1 : (now - start) / duration;
                if (t >= 1) { alpha = to; fading = false; }
                else alpha = from + (to - from) * (float)t;
            }
            return alpha;
        }
        public void SetAlpha(float alpha) { fading = false; this.alpha = alpha; }
    }

    public class ParticleSystem : Component
    {
        public struct ShapeModule
        {
            internal ParticleSystem ps;
            public float radius { get { return ps.radius; } set { ps.radius = value; } }
        }
        internal float radius = 1f;
        public ShapeModule shape { get { return new ShapeModule { ps = this }; } }
        public void Play(bool withChildren) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        public void Play() { }
        public void PlayOneShot(AudioClip c) { }
        public void Stop() { }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd)); }
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    // Interpolates linearly between neighbouring keys; Unity follows each key's
                    // tangents, so only straight-line curves such as those from Linear match.
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }
}
