// Stand-in for the Unity engine and the packages the scripts use (Input System, TextMeshPro, URP),
// written for this game's scripts from their calls; not Unity's code. Nothing is drawn or played:
// each component keeps what is set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the Unity, Input System, URP and TextMeshPro types the game's scripts call, keeping
    /// each value set so tests can read it back. Material values are keyed by integer ids that
    /// PropertyToID hands out in first-use order.
    /// </summary>
    public class Sprite : Object { }

    public class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(string name) => floats.GetValueOrDefault(Shader.PropertyToID(name));
        public void SetColor(string name, Color value) => colors[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(Shader.PropertyToID(name));
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        /// <summary>
        /// A plain field holding a new material per renderer. Unity's material property instead
        /// copies the shared material on first access.
        /// </summary>
        public Material material = new Material();
    }

    public class LineRenderer : Component
    {
        /// <summary>
        /// Holds exactly two positions and has no positionCount, unlike Unity's LineRenderer, whose
        /// count can be changed.
        /// </summary>
        readonly Vector3[] positions = new Vector3[2];

        public Color startColor, endColor;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Once Play is called this stays true, with no clip, Stop or end of playback. In Unity,
        /// isPlaying turns false when the sound stops.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Stays true after Play, with no Stop and no end of the effect, unlike Unity's
        /// ParticleSystem.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.loading = sceneName;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        readonly object value;

        public InputValue(object value) { this.value = value; }

        public T Get<T>() => (T)value;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class ScriptableRendererFeature : Object
    {
        public bool isActive { get; private set; }
        public void SetActive(bool active) => isActive = active;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
