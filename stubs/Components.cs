// Stand-in for the Unity engine (not Unity's code): components that hold the state a renderer, a
// sound device or the physics engine would read. Nothing is drawn or heard; sounds that start are
// printed so that a run can be read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Length in seconds; a non-looping source stops playing when it has passed.</summary>
        public float length = 1f;
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        /// <summary>Plays when the object wakes, as in Unity; off unless the scene sets it (Unity's default is on).</summary>
        public bool playOnAwake;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;
        [NonSerialized] int playToken;

        public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length / Math.Max(pitch, 0.01f));

        public void Play()
        {
            playToken++;
            if (clip == null) { playing = false; return; }
            playing = true;
            startedAt = Time.time;
            World.Print($"sound: {gameObject.name} plays {clip.name}");
        }

        public void PlayDelayed(float delay)
        {
            int token = ++playToken;
            World.timers.Add((Time.time + delay, () => { if (!destroyed && token == playToken) Play(); }));
        }

        public void Stop() { playToken++; playing = false; }
        public void Pause() { playing = false; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Any parameter name is stored here, whereas Unity ignores a parameter the controller does
        /// not define and logs a warning.
        /// </summary>
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>How often each trigger was set.</summary>
        public readonly Dictionary<string, int> triggers = new Dictionary<string, int>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetTrigger(string name) { triggers[name] = triggers.TryGetValue(name, out int n) ? n + 1 : 1; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height) { pixels = new Color[width * height]; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(string name) { this.name = name; }
        public Material(Material source) : this(source.name + " (Instance)")
        {
            color = source.color;
            foreach (var f in source.floats) floats[f.Key] = f.Value;
            foreach (var t in source.textures) textures[t.Key] = t.Value;
        }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public override string ToString() => $"{name} {color}" + string.Concat(floats.Select(f => $" {f.Key}={f.Value:0.##}"))
            + string.Concat(textures.Select(t => $" {t.Key}={(t.Value ? t.Value.name : "null")}"));
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] bool instanced;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;

        // The first read gives the renderer its own copies of its materials, as in Unity.
        public Material[] materials
        {
            get
            {
                if (!instanced) { sharedMaterials = sharedMaterials.Select(m => m ? new Material(m) : m).ToArray(); instanced = true; }
                return (Material[])sharedMaterials.Clone();
            }
        }
        public Material material => materials.FirstOrDefault();
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // Axis-aligned box from position, center, size and scale.
        internal bool Overlaps(BoxCollider other)
        {
            Bounds(out Vector3 a0, out Vector3 a1);
            other.Bounds(out Vector3 b0, out Vector3 b1);
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
        }

        /// <summary>
        /// Rotation moves only the centre; the extents stay aligned to the world axes, so a turned
        /// box overlaps as its unturned bounds would. Unity's physics, unlike this stub, turns the
        /// box with its transform.
        /// </summary>
        void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + transform.rotation * Vector3.Scale(s, center);
            Vector3 half = Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), size) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    /// <summary>
    /// AddForce ignores mass and acts as on a body of mass 1, which is Unity's default; Unity
    /// divides the force by the body's mass.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public float drag;
        public Vector3 velocity = Vector3.zero;

        // No gravity is simulated; a force changes the velocity for one physics step.
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public enum ParticleSystemCurveMode { Constant, TwoConstants }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool loop = true;
        public MinMaxCurve rateOverTime = 10f;
        public int cycleCount = 1;
        public MinMaxCurve velocityX, velocityY, velocityZ;
        /// <summary>How many particles were emitted by Emit.</summary>
        public int emitted;

        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { emitted = 0; }
        public void Emit(int count) { emitted += count; }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        // Modules are handles: writing a module writes the system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
        }

        public struct TextureSheetAnimationModule
        {
            readonly ParticleSystem ps;
            internal TextureSheetAnimationModule(ParticleSystem ps) { this.ps = ps; }
            public int cycleCount { get => ps.cycleCount; set => ps.cycleCount = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve x { get => ps.velocityX; set => ps.velocityX = value; }
            public MinMaxCurve y { get => ps.velocityY; set => ps.velocityY = value; }
            public MinMaxCurve z { get => ps.velocityZ; set => ps.velocityZ = value; }
        }

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constant, constantMin, constantMax;
            public MinMaxCurve(float constant) : this() { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
            public override string ToString() => mode == ParticleSystemCurveMode.Constant ? $"{constant:F2}" : $"{constantMin:F2}..{constantMax:F2}";
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
