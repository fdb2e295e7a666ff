// Stand-in for the Unity engine, not the engine: rendering, audio and animation as plain state holders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
        /// <summary>
        /// Always returns a new shader with the given name, whether or not one exists; Unity
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Records the colors set on it; color is the main color, _BaseColor.</summary>
    public class Material : Object
    {
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; name = source.name; colors = new Dictionary<int, Color>(source.colors); }
        public Color color { get => GetColor("_BaseColor"); set => SetColor("_BaseColor", value); }
        public void SetColor(int nameID, Color value) => colors[nameID] = value;
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out var c) ? c : new Color(1, 1, 1);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
    }

    public class Mesh : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture
    {
        public int width, height, depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material instance;
        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get => instance ??= new Material(sharedMaterial ?? new Material(Shader.Find("Default")));
            set => instance = value;
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform rootBone;
    }
    public class SpriteRenderer : Renderer { public Color color = new Color(1, 1, 1); }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 1;
        public RenderTexture targetTexture;
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => stateName == name;
    }

    /// <summary>Holds the state played and its time, which runs while the animator is enabled; every state lasts one second.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public string State { get; private set; } = "";
        public float StateTime { get; private set; }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { State = stateName; StateTime = normalizedTime; }
        public void SetFloat(string name, float value) => floats[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { stateName = State, length = 1, normalizedTime = StateTime };
        /// <summary>
        /// Always false in this stub, unlike Unity, which reports true while a transition is
        /// blending.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        void Update() => StateTime += Time.deltaTime;
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public static class AudioSettings
    {
        /// <summary>
        /// Follows the game clock Time.time here, unlike Unity, whose dspTime counts the audio
        /// system's own time.
        /// </summary>
        public static double dspTime => Time.time;
    }

    /// <summary>Records what the game plays: the clip, pitch, playing flag and schedule.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public double ScheduledTime { get; private set; } = -1;
        public void Play() => isPlaying = true;
        /// <summary>
        /// The delay is ignored and playback counts as started at once; Unity starts after the
        /// delay.
        /// </summary>
        public void PlayDelayed(float delay) => isPlaying = true;
        public void PlayScheduled(double time) { ScheduledTime = time; isPlaying = true; }
        /// <summary>
        /// Does nothing here; Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();
        /// <summary>
        /// Always reports success in this stub; Unity returns false for a name that is not an
        /// exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { floats[name] = value; return true; }
        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }
}
