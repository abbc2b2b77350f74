// Part of the stand-in for the Unity engine: 2D box colliders and their trigger messages (a 3D Collider type
// exists for the code that names it; nothing needs 3D physics).
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component { }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        /// <summary>World-space box (z from the object's position, no depth).</summary>
        public abstract Bounds bounds { get; }
    }

    /// <summary>A box (size 1 x 1, or the sprite's size when added beside a SpriteRenderer) around offset.</summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override void OnAdded()
        {
            SpriteRenderer r = GetComponent<SpriteRenderer>();
            if (r != null && r.sprite != null) size = r.sprite.bounds.size;
        }
        public override Bounds bounds
        {
            get
            {
                Bounds b = SpriteRenderer.WorldBox(transform, new Bounds(new Vector3(offset.x, offset.y, 0), new Vector3(size.x, size.y, 0)));
                b.size = new Vector3(b.size.x, b.size.y, 0);
                return b;
            }
        }
    }

    /// <summary>The trigger test of each fixed step: boxes on different objects that begin (or stop) to overlap
    /// send OnTriggerEnter2D (OnTriggerExit2D) to every MonoBehaviour of both objects.</summary>
    internal static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static Dictionary<long, (Collider2D a, Collider2D b)> touching = new Dictionary<long, (Collider2D, Collider2D)>();

        static List<Collider2D> Live()
        {
            colliders.RemoveAll(c => c.destroyed);
            var l = new List<Collider2D>();
            foreach (Collider2D c in colliders) if (c.enabled && c.go.activeInHierarchy) l.Add(c);
            return l;
        }

        internal static void Reset() { colliders.Clear(); touching.Clear(); }

        internal static void Step()
        {
            List<Collider2D> live = Live();
            var boxes = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++) boxes[i] = live[i].bounds;
            var now = new SortedDictionary<long, (Collider2D a, Collider2D b)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (live[i].go == live[j].go) continue;
                    Bounds p = boxes[i], q = boxes[j];
                    if (p.min.x < q.max.x && q.min.x < p.max.x && p.min.y < q.max.y && q.min.y < p.max.y)
                    {
                        Collider2D a = live[i].id < live[j].id ? live[i] : live[j], b = a == live[i] ? live[j] : live[i];
                        now[((long)a.id << 32) | (uint)b.id] = (a, b);
                    }
                }
            var exits = new List<long>();
            foreach (long k in touching.Keys) if (!now.ContainsKey(k)) exits.Add(k);
            exits.Sort();
            var old = touching;
            touching = new Dictionary<long, (Collider2D, Collider2D)>(now);
            foreach (long k in exits) Send(old[k].a, old[k].b, "OnTriggerExit2D");
            foreach (var kv in now) if (!old.ContainsKey(kv.Key)) Send(kv.Value.a, kv.Value.b, "OnTriggerEnter2D");
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            Engine.SendTrigger(a.go, message, b);
            Engine.SendTrigger(b.go, message, a);
        }
    }
}
