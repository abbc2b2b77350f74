// Part of the stand-in for the Unity engine: cameras, sprites, textures, renderers, audio and particles. Nothing
// is drawn or heard: art is a blank placeholder of fixed size, and players only keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A camera; orthographic with size 5 by default. Conversions use its position and rotation.</summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>The first active, enabled camera tagged "MainCamera" (else the first active, enabled one).</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                foreach (Camera c in all) if (c.CompareTag("MainCamera")) return c;
                return all.Length > 0 ? all[0] : null;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                var l = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) l.Add((Camera)o);
                return l.ToArray();
            }
        }

        // Half the view's height in world units at distance d from the camera.
        float HalfHeight(float d) => orthographic ? orthographicSize : d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Screen pixels (z = distance from the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            Vector3 local = new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3(local.x / (2 * h * aspect) + 0.5f, local.y / (2 * h) + 0.5f, local.z);
        }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public abstract class Texture : Object
    {
        internal int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    /// <summary>A texture of a size; pixels are not kept. LoadImage reads a PNG's size from its header.</summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { w = width; h = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public TextureFormat format { get; } = TextureFormat.RGBA32;

        /// <summary>Takes the image's size from PNG data; other data gives false and an 8 x 8 texture.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (TryPngSize(data, out int pw, out int ph)) { w = pw; h = ph; return true; }
            w = h = 8;
            return false;
        }
        internal static bool TryPngSize(byte[] d, out int pw, out int ph)
        {
            pw = ph = 0;
            byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (d == null || d.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (d[i] != sig[i]) return false;
            pw = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            ph = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return pw > 0 && ph > 0;
        }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
        public bool Resize(int width, int height) { w = width; h = height; return true; }
        public void SetPixel(int x, int y, Color color) { }
        public Color GetPixel(int x, int y) => Color.white;
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) { }
        public bool Create() => true;
        public void Release() { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    /// <summary>A sprite: a rect of a texture, a pivot and pixels per unit (which give its bounds).</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        /// <summary>The pivot in pixels from the rect's lower left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        /// <summary>Local bounds in world units, around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 s = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
                Vector2 c = new Vector2((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit);
                return new Bounds(new Vector3(c.x, c.y, 0), new Vector3(s.x, s.y, 0.2f));
            }
        }

        /// <summary>pivot is normalized (0..1 of the rect).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit > 0 ? pixelsPerUnit : 100f, name = texture != null ? texture.name : "" };
        }

        internal const int BlankSize = 256;
        /// <summary>The placeholder art: 256 x 256 px at 100 px per unit (2.56 units square), centred pivot.</summary>
        internal static Sprite Blank() => Create(new Texture2D(BlankSize, BlankSize) { name = "blank" }, new Rect(0, 0, BlankSize, BlankSize), new Vector2(0.5f, 0.5f), 100f);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool isVisible => enabled && go.activeInHierarchy;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>Draws a sprite (a blank one of 2.56 x 2.56 units until another is set).</summary>
    public sealed class SpriteRenderer : Renderer
    {
        Vector2? customSize;
        public Sprite sprite { get; set; } = Sprite.Blank();
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        /// <summary>The drawn size in local units: the sprite's size unless set.</summary>
        public Vector2 size
        {
            get { return customSize ?? (sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero); }
            set { customSize = value; }
        }
        /// <summary>World-space box of the drawn sprite (position, rotation and lossy scale applied).</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = sprite.bounds;
                Vector2 s = size;
                local.size = new Vector3(s.x, s.y, local.size.z);
                return WorldBox(transform, local);
            }
        }

        internal static Bounds WorldBox(Transform t, Bounds local)
        {
            Transform.Affine m = t.LocalToWorld();
            Vector3 mn = local.min, mx = local.max;
            Vector3 lo = m.Point(mn), hi = lo;
            for (int i = 1; i < 8; i++)
            {
                Vector3 p = m.Point(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z));
                lo = Vector3.Min(lo, p);
                hi = Vector3.Max(hi, p);
            }
            Bounds b = new Bounds();
            b.SetMinMax(lo, hi);
            return b;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 1;
        public int frequency { get; internal set; } = 44100;
        internal AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
    }

    /// <summary>Keeps the player state: isPlaying is true from Play until Stop or Pause.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(ulong delay) { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }
        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
    }

    /// <summary>Keeps the emitter state (playing, paused, stopped); no particles are made.</summary>
    public sealed class ParticleSystem : Component
    {
        bool playing, paused;
        public bool isPlaying => playing;
        public bool isEmitting => playing;
        public bool isPaused => paused;
        public bool isStopped => !playing && !paused;
        public int particleCount => 0;
        public void Play(bool withChildren = true) { playing = true; paused = false; }
        public void Stop(bool withChildren = true) { playing = false; paused = false; }
        public void Pause(bool withChildren = true) { if (playing) { playing = false; paused = true; } }
        public void Clear(bool withChildren = true) { }
        public void Emit(int count) { }
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }
    }
}
