// Stand-in for Unity's renderers, sprites, materials, camera, animator, audio and particles. Nothing is drawn,
// heard or animated: each holds the values that the scripts set and read. Sprites, clips and materials are
// plain named objects that the host creates (missing art is a blank placeholder).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class Material : Object
    {
        /// <summary>The shader values that the scripts set, by name.</summary>
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Material(string name) => this.name = name;
        public void SetFloat(string n, float v) => values[n] = v;
        public void SetVector(string n, Vector4 v) => values[n] = v;
    }

    public class Renderer : Component
    {
        bool enabledValue = true;
        public bool enabled { get => enabledValue; set => enabledValue = value; }
        /// <summary>
        /// Each read returns this one shared Material. In Unity, reading material makes a copy of
        /// the renderer's material for that renderer.
        /// </summary>
        public Material material { get; set; } = new Material("Default");
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
        public bool flipX { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public int positionCount { get => positions.Length; set => System.Array.Resize(ref positions, value); }
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        /// <summary>
        /// An index past the end grows the array here. Unity does not resize positionCount for such
        /// an index.
        /// </summary>
        public void SetPosition(int i, Vector3 p) { if (i >= positions.Length) positionCount = i + 1; positions[i] = p; }
        public Vector3 GetPosition(int i) => positions[i];
        public void SetPositions(Vector3[] ps) { positions = (Vector3[])ps.Clone(); }
    }

    public class CanvasRenderer : Component
    {
        public Mesh mesh { get; private set; }
        public void SetMesh(Mesh m) => mesh = m;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject g in World.SceneObjects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy)
                    {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
        public float orthographicSize { get; set; } = 5;
        // An orthographic camera on a 16:9 screen.
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x / Screen.width - 0.5f) * 2 * orthographicSize * 16 / 9f, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
    }

    [System.Serializable]
    public struct GradientColorKey
    {
        public Color color; public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    [System.Serializable]
    public struct GradientAlphaKey
    {
        public float alpha; public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [System.Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; private set; }
        public GradientAlphaKey[] alphaKeys { get; private set; }
        public void SetKeys(GradientColorKey[] c, GradientAlphaKey[] a) { colorKeys = c; alphaKeys = a; }
    }

    public struct AnimatorClipInfo { }

    public struct AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// This uses string.GetHashCode, so the value will not match Unity's Animator.StringToHash
        /// for the same name.
        /// </summary>
        public int shortNameHash => state.GetHashCode();
    }

    public class Animator : Behaviour
    {
        /// <summary>The parameters that the scripts set, by name.</summary>
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>Every trigger set, in order (the host reads them).</summary>
        public readonly List<string> triggers = new List<string>();
        public string currentState = "";
        public void SetFloat(string n, float v) => parameters[n] = v;
        public void SetBool(string n, bool v) => parameters[n] = v;
        /// <summary>
        /// The trigger stays true in parameters, because nothing here resets it. Unity clears a
        /// trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string n) { parameters[n] = true; triggers.Add(n); }
        public float GetFloat(string n) => parameters.TryGetValue(n, out object v) && v is float f ? f : 0;
        public bool GetBool(string n) => parameters.TryGetValue(n, out object v) && v is bool b && b;
        /// <summary>The state and normalized time that Play was last given (the host reads them).</summary>
        public int playedState;
        public float playedTime;
        /// <summary>
        /// This only stores the hash and time, ignoring layer. currentState is left as it was,
        /// whereas Unity switches the playing state.
        /// </summary>
        public void Play(int stateHash, int layer, float normalizedTime) { playedState = stateHash; playedTime = normalizedTime; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = currentState };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) => new[] { new AnimatorClipInfo() };
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) => constant = c;
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient { color = c };
            public static implicit operator MinMaxGradient(Gradient g) => new MinMaxGradient { color = Color.white, gradient = g };
        }

        [System.Serializable]
        public class Settings
        {
            public MinMaxGradient startColor = Color.white, lifetimeColor = Color.white;
            public Vector3 shapeScale = Vector3.one;
        }

        internal Settings settings = new Settings();
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior) => Stop();

        public MainModule main => new MainModule(settings);
        public ShapeModule shape => new ShapeModule(settings);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(settings);

        public struct MainModule
        {
            readonly Settings s;
            internal MainModule(Settings s) => this.s = s;
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
        }
        public struct ShapeModule
        {
            readonly Settings s;
            internal ShapeModule(Settings s) => this.s = s;
            public Vector3 scale { get => s.shapeScale; set => s.shapeScale = value; }
        }
        public struct ColorOverLifetimeModule
        {
            readonly Settings s;
            internal ColorOverLifetimeModule(Settings s) => this.s = s;
            public MinMaxGradient color { get => s.lifetimeColor; set => s.lifetimeColor = value; }
        }
    }

    public enum ParticleSystemRenderMode { Billboard }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
    }

    public class ParticleSystemForceField : Behaviour
    {
        public ParticleSystem.MinMaxCurve gravity { get; set; }
    }

    public enum ParticleSystemStopBehavior { StopEmitting }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// This accepts any name and returns true. Unity returns false for a name that is not an
        /// exposed mixer parameter.
        /// </summary>
        public bool SetFloat(string n, float v) { values[n] = v; return true; }
        public bool GetFloat(string n, out float v) => values.TryGetValue(n, out v);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; } = new AudioMixer();
    }
}

namespace UnityEngine.Animations
{
    // Two scripts import this namespace and call nothing from it; a namespace needs a type to exist.
    public class ParentConstraint : Behaviour { }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
