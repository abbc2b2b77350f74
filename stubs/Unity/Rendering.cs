// Part of the stand-in for the Unity engine: cameras, sprites, textures, sprite renderers, audio and particles.
// Nothing is drawn or heard: art is a blank placeholder of fixed size, and players only keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera (size 5 by default); ScreenToWorldPoint uses its position and rotation.</summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /// <summary>The first active, enabled camera tagged "MainCamera" (else the first active, enabled one).</summary>
        public static Camera main
        {
            get
            {
                var all = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) all.Add((Camera)o);
                foreach (Camera c in all) if (c.tag == "MainCamera") return c;
                return all.Count > 0 ? all[0] : null;
            }
        }

        /// <summary>Screen pixels (z = distance from the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x / Screen.width - 0.5f) * 2 * h * aspect, (p.y / Screen.height - 0.5f) * 2 * h, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public enum FilterMode { Point }

    public abstract class Texture : Object
    {
        internal int w, h;
        public int width => w;
        public int height => h;
        public FilterMode filterMode { set { } }
    }

    /// <summary>A texture of a size; pixels are not kept.</summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { w = width; h = height; }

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
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
        public static RenderTexture active { set { } }
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    /// <summary>A sprite: a rect of a texture and a pivot at 100 pixels per unit (which give its bounds).</summary>
    public sealed class Sprite : Object
    {
        const float PixelsPerUnit = 100f;
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        /// <summary>The pivot in pixels from the rect's lower left corner.</summary>
        public Vector2 pivot { get; private set; }
        /// <summary>Local bounds in world units, around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 s = new Vector2(rect.width / PixelsPerUnit, rect.height / PixelsPerUnit);
                Vector2 c = new Vector2((rect.width / 2 - pivot.x) / PixelsPerUnit, (rect.height / 2 - pivot.y) / PixelsPerUnit);
                return new Bounds(new Vector3(c.x, c.y, 0), new Vector3(s.x, s.y, 0.2f));
            }
        }

        /// <summary>pivot is normalized (0..1 of the rect).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
        }

        internal const int BlankSize = 256;
        /// <summary>The placeholder art: 256 x 256 px (2.56 units square), centred pivot.</summary>
        internal static Sprite Blank() => Create(new Texture2D(BlankSize, BlankSize) { name = "blank" }, new Rect(0, 0, BlankSize, BlankSize), new Vector2(0.5f, 0.5f));
    }

    /// <summary>Draws a sprite (a blank one of 2.56 x 2.56 units until another is set).</summary>
    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; } = Sprite.Blank();
        public Color color { get; set; } = Color.white;
        /// <summary>The drawn size in local units: the sprite's size.</summary>
        public Vector2 size => sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero;
        /// <summary>World-space box of the drawn sprite (position, rotation and lossy scale applied).</summary>
        public Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                return WorldBox(transform, sprite.bounds);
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
        internal AudioClip() { }
    }

    /// <summary>Keeps the player state: isPlaying is true from Play until Stop or Pause.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { set { } }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    /// <summary>Keeps whether it is emitting (from Play until Stop or Pause); no particles are made.</summary>
    public sealed class ParticleSystem : Component
    {
        bool playing;
        public bool isEmitting => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { }
    }
}
