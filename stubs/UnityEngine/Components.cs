// Stand-in for UnityEngine's built-in components and assets: legacy Animation with timed clips,
// colliders and the camera ray, and renderers, materials, textures, particles and audio that only keep what is set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        // Placeholder clips have no keys; they last a short default time.
        public float length = 0.5f;
        public WrapMode wrapMode;
        public bool legacy = true;
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float time, speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        [NonSerialized] Dictionary<string, AnimationState> states;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in m_Clips) AddState(c, c.name);
                }
                if (m_Clip != null && !states.ContainsKey(m_Clip.name)) AddState(m_Clip, m_Clip.name);
                return states;
            }
        }
        void AddState(AnimationClip c, string name)
        {
            states[name] = new AnimationState { clip = c, name = name, wrapMode = c.wrapMode };
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (States.ContainsKey(newName)) return;
            m_Clips.Add(clip);
            AddState(clip, newName);
        }
        public AnimationState this[string name]
        {
            get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; }
        }
        public bool isPlaying
        {
            get { foreach (AnimationState s in States.Values) if (s.enabled) return true; return false; }
        }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
        public bool Play() { return m_Clip != null && Play(m_Clip.name); }
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            // Unity's Play stops only the clips on the same layer; this one stops and rewinds
            // every other state. It leaves the chosen state's time alone, so playing a running
            // clip continues it.
            foreach (AnimationState s in States.Values) if (s != state) { s.enabled = false; s.time = 0f; }
            state.enabled = true;
            return true;
        }
        /// <summary>
        /// There is no blend here: CrossFade switches at once, like Play, where Unity fades over a
        /// default 0.3 seconds.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void Stop() { foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0f; } }
        public IEnumerator GetEnumerator() { return States.Values.GetEnumerator(); }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in States.Values)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                if (s.time >= 0f && s.time <= s.length) continue;
                // PingPong wraps forward like Loop instead of reversing: with length 0.5, a time
                // of 0.6 becomes 0.1. Once and Default stop the state and rewind it to 0.
                if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
                    s.time = s.length <= 0f ? 0f : ((s.time % s.length) + s.length) % s.length;
                else if (s.wrapMode == WrapMode.ClampForever)
                    s.time = Mathf.Clamp(s.time, 0f, s.length);
                else
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
        }
        internal override string Describe()
        {
            foreach (AnimationState s in States.Values) if (s.enabled) return "playing " + s.name;
            return null;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The collider's box in world space (rotation left out), for the raycast.
        internal bool Contains(float x, float y)
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            return Math.Abs(x - c.x) <= Math.Abs(s.x) && Math.Abs(y - c.y) <= Math.Abs(s.y);
        }
        internal float front { get { return transform.TransformPoint(center).z - Math.Abs(size.z * transform.lossyScale.z) * 0.5f; } }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        // Screen pixels equal world units: the screen's centre is the camera's position; the ray looks along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + position.x - Screen.width / 2f, p.y + position.y - Screen.height / 2f, p.z), Vector3.forward);
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureScale = Vector2.one;
        public int renderQueue;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        public bool enabled = true;
        public Material material
        {
            // Unlike Unity, material and sharedMaterial are the same object, made on first read
            // and named after the renderer, with no per-renderer copy.
            get { if (m_Material == null) m_Material = new Material { name = name }; return m_Material; }
            set { m_Material = value; }
        }
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }

    public class LineRenderer : Renderer
    {
        public List<Vector3> positions = new List<Vector3>();
        public void SetVertexCount(int count)
        {
            while (positions.Count < count) positions.Add(Vector3.zero);
            if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] public bool isPlaying = true;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Clear removes nothing, since no particles exist.
        /// </summary>
        public void Clear() { }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    // The speaker: keeps what is playing; nothing is heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        [NonSerialized] public bool isPlaying;
        [NonSerialized] public AudioClip lastOneShot;
        /// <summary>
        /// isPlaying stays true after the clip's length has passed, unlike Unity, where it turns
        /// false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }
}
