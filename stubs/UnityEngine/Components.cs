// Stand-in for the Unity engine (UnityEngine): rendering, physics, audio, animation, particle and camera components, and asset types. They keep state and draw or sound nothing.
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        object matOwner;
        readonly object self = new object();
        public bool enabled { get; set; } = true;
        /// <summary>This renderer's own copy of its material, made on first use (a blank one named after the object when none was set).</summary>
        public Material material
        {
            get { if (matOwner != self) { mat = mat == null ? new Material(name) : (Material)mat.CloneAsset(); matOwner = self; } return mat; }
            set { mat = value; matOwner = null; }
        }
        public Material sharedMaterial { get => mat; set { mat = value; matOwner = null; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        internal Material(string name) { this.name = name; }
        public Shader shader { get; set; }
        public Color GetColor(string propertyName) => props.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white;
        public void SetColor(string propertyName, Color color) => props[propertyName] = color;
        public void SetFloat(string propertyName, float value) => props[propertyName] = value;
        public void SetTextureOffset(string propertyName, Vector2 offset) => props[propertyName + "_ST"] = offset;
        internal override Object CloneAsset() { var m = new Material(name + "(Clone)") { shader = shader, placeholder = placeholder }; foreach (var kv in props) m.props[kv.Key] = kv.Value; return m; }
    }

    public class Shader : Object
    {
        internal Shader(string name) { this.name = name; }
        public static Shader Find(string name) => new Shader(name);
    }
    /// <summary>A blank texture: only a name.</summary>
    public class Texture : Object { internal Texture(string name) { this.name = name; } }
    /// <summary>A blank font: only a name.</summary>
    public class Font : Object { internal Font(string name) { this.name = name; } }
    /// <summary>A blank sound of one second.</summary>
    public class AudioClip : Object
    {
        internal AudioClip(string name) { this.name = name; }
        public float length => 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>Every collider counts as a trigger: the scripts only use trigger messages.</summary>
        internal bool isTrigger = true;
        internal virtual void Bounds(out Vector3 center, out Vector3 extents)
        {
            center = transform.position; extents = Abs(transform.LossyScale) * 0.5f;
        }
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void Bounds(out Vector3 c, out Vector3 extents)
        {
            c = transform.TransformPoint(center); extents = Abs(Vector3.Mul(size, transform.LossyScale)) * 0.5f;
        }
    }
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override void Bounds(out Vector3 c, out Vector3 extents)
        {
            Vector3 s = Abs(transform.LossyScale); float r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
            c = transform.position; extents = new Vector3(r, r, r);
        }
    }

    /// <summary>Moves its object by its velocity each frame (gravity and drag included); no collisions.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        /// <summary>A force applied over one physics step of 0.02 s to a body of mass 1.</summary>
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * 0.02f; }
        internal void Tick(float dt)
        {
            if (isKinematic || dt <= 0f) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            if (drag > 0f) velocity *= 1f / (1f + drag * dt);
            transform.position += velocity * dt;
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    /// <summary>A blank clip: it lasts one second and fires its events by message.</summary>
    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        internal AnimationClip(string name) { this.name = name; }
        public WrapMode wrapMode { get; set; }
        public float length => 1f;
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public int intParameter { get; set; }
        public SendMessageOptions messageOptions { get; set; }
        public float time { get; set; }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip) { this.clip = clip; }
        public AnimationClip clip { get; }
        public string name => clip.name;
        public float length => clip.length;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>Any clip name asked for exists (a blank clip). Play marks the clip playing for its length (1 s), or for ever when it loops.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationClip defaultClip;
        string playingName;
        AnimationState playing => playingName == null ? null : State(playingName);
        public WrapMode wrapMode { get; set; }
        /// <summary>The blank default clip: the first state the scripts touched, else one named after the object.</summary>
        public AnimationClip clip => defaultClip ??= (states.Count > 0 ? states.Values.First() : State(name)).clip;
        public bool isPlaying => playing != null;
        public AnimationState this[string name] => State(name);
        public AnimationClip GetClip(string name) => State(name).clip;
        public IEnumerator GetEnumerator() { foreach (string n in (prefabClips ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)) State(n); return states.Values.ToList().GetEnumerator(); }
        /// <summary>The clips a prefab's animation holds, comma-separated (set from Prefabs.tsv; copies keep them).</summary>
        string prefabClips;
        internal string clips { get => prefabClips; set => prefabClips = value; }

        AnimationState State(string n)
        {
            if (!states.TryGetValue(n ?? "", out AnimationState s)) states[n ?? ""] = s = new AnimationState(new AnimationClip(n ?? ""));
            return s;
        }
        public bool Play() => Play(clip.name);
        /// <summary>Plays from the start, or from the end when the state's speed is negative (reverse play).</summary>
        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            if (s.speed >= 0f) s.time = 0f; else if (s.time <= 0f) s.time = s.length;
            playingName = animation ?? ""; return true;
        }
        public void CrossFade(string animation) => Play(animation);
        public void Stop() { if (playing != null) playing.time = 0f; playingName = null; }

        internal void Tick(float dt)
        {
            AnimationState s = playing; if (s == null) return;
            float from = s.time, to = from + dt * s.speed, len = s.length; s.time = to;
            foreach (AnimationEvent e in s.clip.events.ToArray())
                if (e.time >= from && e.time < to || (e.time >= len && to >= len && from < len))
                    gameObject.SendMessage(e.functionName, e.intParameter, e.messageOptions);
            if ((s.speed >= 0f ? to < len : to > 0f) || playing != s) return;
            WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
            if (w == WrapMode.Loop) s.time = s.speed >= 0f ? to - len : to + len; else { s.time = 0f; playingName = null; }
        }
    }

    public struct AnimatorStateInfo
    {
        internal float time;
        /// <summary>Time since the state began, in lengths of its (one-second) clip.</summary>
        public float normalizedTime => time;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal float stateTime;
        public float speed { get; set; } = 1f;
        public void Play(string stateName) => stateTime = 0f;
        public void SetBool(string name, bool value) => bools[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { time = stateTime };
    }

    /// <summary>Plays nothing; it counts as playing for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        internal float left;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying => left > 0f;
        public void Play() => left = clip == null ? 0f : clip.length;
        public void Stop() => left = 0f;
    }

    public class ParticleSystem : Component
    {
        internal bool isPlaying;
        public float emissionRate { get; set; }
        public bool loop { get; set; }
        public Color startColor { get; set; }
        public float startLifetime { get; set; }
        public float startSize { get; set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() { }
    }

    /// <summary>An orthographic camera looking along its forward axis; Camera.main is the enabled camera tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.SceneObjects())
                    if (g.tagName == "MainCamera" && g.activeInHierarchy && g.GetComponent(typeof(Camera), false) is Camera c && c.enabled) return c;
                return null;
            }
        }
        float HalfW => orthographicSize * Screen.width / Math.Max(1, Screen.height);
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Transform t = transform;
            return t.position + t.rotation * new Vector3((p.x / Screen.width * 2f - 1f) * HalfW, (p.y / Screen.height * 2f - 1f) * orthographicSize, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / HalfW + 1f) * 0.5f * Screen.width, (l.y / orthographicSize + 1f) * 0.5f * Screen.height, l.z);
        }
        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
    }
}
