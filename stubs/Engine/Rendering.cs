// Stand-in for Unity's renderers, sprites, materials, camera, animator, audio and particles. Nothing is drawn,
// heard or animated: each holds the values that the scripts set and read. Sprites, clips and materials are
// plain named objects that the host creates (missing art is a blank placeholder).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) => this.name = name;
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
        public Rect rect => new Rect(0, 0, 16, 16);
        public float pixelsPerUnit => 16;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(string name) => this.name = name;
        public Material(Material source) { name = source.name; color = source.color; floats = new Dictionary<string, float>(source.floats); colors = new Dictionary<string, Color>(source.colors); }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string n, float v) => floats[n] = v;
        public float GetFloat(string n) => floats.TryGetValue(n, out float v) ? v : 0;
        public void SetColor(string n, Color c) => colors[n] = c;
        public Color GetColor(string n) => colors.TryGetValue(n, out Color c) ? c : Color.clear;
        public void SetInt(string n, int v) => floats[n] = v;
        public void SetVector(string n, Vector4 v) => colors[n] = v;
        public Vector4 GetVector(string n) => GetColor(n);
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class Renderer : Component
    {
        bool enabledValue = true;
        public bool enabled { get => enabledValue; set => enabledValue = value; }
        public Material material { get; set; } = new Material("Default");
        public Material sharedMaterial { get => material; set => material = value; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public bool isVisible => enabledValue;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public int positionCount { get => positions.Length; set => System.Array.Resize(ref positions, value); }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public Color color { get => startColor; set => startColor = endColor = value; }
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int i, Vector3 p) { if (i >= positions.Length) positionCount = i + 1; positions[i] = p; }
        public Vector3 GetPosition(int i) => positions[i];
        public void SetPositions(Vector3[] ps) { positions = (Vector3[])ps.Clone(); }
        public int GetPositions(Vector3[] ps) { positions.CopyTo(ps, 0); return positions.Length; }
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting { get; set; } = true;
        public float time { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void Clear() { }
    }

    public class MeshRenderer : Renderer { }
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
        public bool orthographic { get; set; } = true;
        public Color backgroundColor { get; set; }
        public float aspect => 16f / 9f;
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3((d.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (d.y / (2 * orthographicSize) + 0.5f) * Screen.height, d.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public Color color { get; set; } = Color.white;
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
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
        public void SetKeys(GradientColorKey[] c, GradientAlphaKey[] a) { colorKeys = c; alphaKeys = a; }
        public Color Evaluate(float t)
        {
            Color c = Lerp(colorKeys, t);
            return new Color(c.r, c.g, c.b, LerpAlpha(t));
        }
        Color Lerp(GradientColorKey[] keys, float t)
        {
            if (t <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time) return Color.Lerp(keys[i - 1].color, keys[i].color, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, t));
            return keys[keys.Length - 1].color;
        }
        float LerpAlpha(float t)
        {
            GradientAlphaKey[] keys = alphaKeys;
            if (t <= keys[0].time) return keys[0].alpha;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].alpha, keys[i].alpha, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, t));
            return keys[keys.Length - 1].alpha;
        }
    }

    [System.Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float t) => t;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; set; }
        public float weight { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public int shortNameHash => state.GetHashCode();
        public int fullPathHash => state.GetHashCode();
        public float normalizedTime { get; set; }
        public float length { get; set; }
        public bool IsName(string name) => state == name;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        /// <summary>The parameters that the scripts set, by name.</summary>
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>Every trigger set, in order (the host reads them).</summary>
        public readonly List<string> triggers = new List<string>();
        public string currentState = "";
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void SetFloat(string n, float v) => parameters[n] = v;
        public void SetBool(string n, bool v) => parameters[n] = v;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public void SetTrigger(string n) { parameters[n] = true; triggers.Add(n); }
        public void ResetTrigger(string n) => parameters[n] = false;
        public float GetFloat(string n) => parameters.TryGetValue(n, out object v) && v is float f ? f : 0;
        public bool GetBool(string n) => parameters.TryGetValue(n, out object v) && v is bool b && b;
        public int GetInteger(string n) => parameters.TryGetValue(n, out object v) && v is int i ? i : 0;
        public void Play(string state) => currentState = state;
        public void Play(string state, int layer, float normalizedTime) => currentState = state;
        public void Play(int stateHash, int layer, float normalizedTime) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = currentState, length = 1 };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) => new[] { new AnimatorClipInfo { clip = new AnimationClip { name = currentState }, weight = 1 } };
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) => this.name = name;
        public float length { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        /// <summary>How many times Play/PlayOneShot was called (the host reads it).</summary>
        public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => playCount++;
        public void PlayOneShot(AudioClip c, float volumeScale) => playCount++;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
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
            public MinMaxGradient(Color c) { color = c; gradient = null; }
            public MinMaxGradient(Gradient g) { color = Color.white; gradient = g; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
            public static implicit operator MinMaxGradient(Gradient g) => new MinMaxGradient(g);
        }

        [System.Serializable]
        public class Settings
        {
            public MinMaxGradient startColor = new MinMaxGradient(Color.white);
            public MinMaxCurve gravityModifier, startSpeed = 5, startLifetime = 5, startSize = 1, simulationSpeed = 1;
            public bool loop = true, colorEnabled;
            public MinMaxGradient lifetimeColor = new MinMaxGradient(Color.white);
            public Vector3 shapePosition, shapeScale = Vector3.one, shapeRotation;
            public float shapeRadius = 1, shapeArc = 360;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10;
        }

        internal Settings settings = new Settings();
        public bool isPlaying { get; private set; }
        public bool isEmitting => isPlaying;
        public int particleCount => isPlaying ? 1 : 0;
        /// <summary>How many times Play was called (the host reads it).</summary>
        public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Play(bool withChildren) => Play();
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => Stop();
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior) => Stop();
        public void Clear() { }
        public void Emit(int count) => playCount++;

        public MainModule main => new MainModule(settings);
        public ShapeModule shape => new ShapeModule(settings);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(settings);
        public EmissionModule emission => new EmissionModule(settings);

        public struct MainModule
        {
            readonly Settings s;
            internal MainModule(Settings s) => this.s = s;
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
            public MinMaxCurve gravityModifier { get => s.gravityModifier; set => s.gravityModifier = value; }
            public float gravityModifierMultiplier { get => s.gravityModifier.constant; set => s.gravityModifier.constant = value; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
            public float simulationSpeed { get => s.simulationSpeed.constant; set => s.simulationSpeed = value; }
            public bool loop { get => s.loop; set => s.loop = value; }
        }
        public struct ShapeModule
        {
            readonly Settings s;
            internal ShapeModule(Settings s) => this.s = s;
            public Vector3 position { get => s.shapePosition; set => s.shapePosition = value; }
            public Vector3 scale { get => s.shapeScale; set => s.shapeScale = value; }
            public Vector3 rotation { get => s.shapeRotation; set => s.shapeRotation = value; }
            public float radius { get => s.shapeRadius; set => s.shapeRadius = value; }
            public float arc { get => s.shapeArc; set => s.shapeArc = value; }
        }
        public struct ColorOverLifetimeModule
        {
            readonly Settings s;
            internal ColorOverLifetimeModule(Settings s) => this.s = s;
            public bool enabled { get => s.colorEnabled; set => s.colorEnabled = value; }
            public MinMaxGradient color { get => s.lifetimeColor; set => s.lifetimeColor = value; }
        }
        public struct EmissionModule
        {
            readonly Settings s;
            internal EmissionModule(Settings s) => this.s = s;
            public bool enabled { get => s.emissionEnabled; set => s.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
        }
    }

    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
    }

    public class ParticleSystemForceField : Behaviour
    {
        public ParticleSystem.MinMaxCurve gravity { get; set; }
    }

    public enum ParticleSystemStopBehavior { StopEmitting, StopEmittingAndClear }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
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
    public class ParentConstraint : Behaviour
    {
        public bool constraintActive { get; set; }
        public float weight { get; set; } = 1;
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }
}
