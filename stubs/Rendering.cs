// Engine stand-in: cameras, lights, renderers, textures, sprites and sounds only hold their
// values; there is no renderer and no sound device.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];
        public RenderTexture targetTexture;
        public static Camera main
        {
            get { return Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        /// <summary>
        /// Draws nothing here, unlike Unity, which renders the camera's view.
        /// </summary>
        public void Render() { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogStartDistance, fogEndDistance, ambientIntensity = 1;
        public static Color fogColor, ambientLight;
    }

    public class Material : Object { }
    public class Renderer : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Copies no pixels, unlike Unity, which reads from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }
    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = "sprite " + texture.width + "x" + texture.height }; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays, and isPlaying stays true until Stop, unlike Unity, where it clears when
        /// the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
