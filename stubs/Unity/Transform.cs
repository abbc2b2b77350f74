// Part of the stand-in for the Unity engine: Transform (hierarchy, local and world pose) and RectTransform
// (anchors, pivot, size; every object's transform is one).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each object's pose is kept as an anchored position plus z, a rotation and a scale relative
    /// to its parent, and world values are rebuilt by walking up the parent chain on every read.
    /// RectTransform overrides AnchorReference so that local positions follow the parent's rect.
    /// SetParent moves the object between its parent's child list and the engine's root list, and
    /// runs activation callbacks when activeInHierarchy changes.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        // The local position is kept as the anchored position plus z, so that a child follows its anchors
        // when its parent's rect changes (RectTransform); with centred anchors both are the same.
        internal Vector2 anchored;
        internal float z;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        internal Transform() { }
        internal virtual Vector2 AnchorReference() => Vector2.zero;

        public Vector3 localPosition
        {
            get { Vector2 r = AnchorReference(); return new Vector3(anchored.x + r.x, anchored.y + r.y, z); }
            set { Vector2 r = AnchorReference(); anchored = new Vector2(value.x - r.x, value.y - r.y); z = value.z; }
        }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        /// <summary>
        /// This stub has only a setter, while Unity's localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT != null ? parentT.LocalToWorld().Point(localPosition) : localPosition; }
            set { localPosition = parentT != null ? parentT.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { return parentT != null ? parentT.rotation * localRot : localRot; }
            set { localRot = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This multiplies the scales axis by axis and ignores parent rotation, so under a rotated
        /// parent with non-uniform scale it can differ from Unity's.
        /// </summary>
        public Vector3 lossyScale => parentT != null ? Vector3.Scale(parentT.lossyScale, localScl) : localScl;

        /// <summary>Local-to-world map as origin and scaled, rotated axes (one walk up the hierarchy).</summary>
        internal struct Affine
        {
            public Vector3 o, x, y, z;
            public Vector3 Point(Vector3 p) => o + x * p.x + y * p.y + z * p.z;
            public Vector3 Direction(Vector3 d) => x * d.x + y * d.y + z * d.z;
        }
        internal Affine LocalToWorld()
        {
            var a = new Affine { o = localPosition, x = localRot * new Vector3(localScl.x, 0, 0), y = localRot * new Vector3(0, localScl.y, 0), z = localRot * new Vector3(0, 0, localScl.z) };
            if (parentT == null) return a;
            Affine p = parentT.LocalToWorld();
            return new Affine { o = p.Point(a.o), x = p.Direction(a.x), y = p.Direction(a.y), z = p.Direction(a.z) };
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentT != null ? parentT.InverseTransformPoint(p) : p;
            return DivideSafe(Quaternion.Inverse(localRot) * (v - localPosition), localScl);
        }
        static Vector3 DivideSafe(Vector3 v, Vector3 s) => new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);

        public Transform parent => parentT;
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Moves this object under parent (null: a root). worldPositionStays keeps its world pose;
        /// a change of activeInHierarchy runs OnEnable/OnDisable.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.parentT)
                if (t == this) { Debug.LogError("Cannot set the parent of " + name + " to itself or a child of it."); return; }
            if (p == parentT && (p != null || Engine.roots.Contains(go))) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go);
            parentT = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScl = p != null ? DivideSafe(ws, p.lossyScale) : ws;
            }
            bool now = go.activeInHierarchy;
            if (was != now) { if (now) Engine.Activate(go); else Engine.Deactivate(go); }
        }

        /// <summary>A child by name, or by a path "a/b" (inactive ones too).</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    /// <summary>Rect of a UI object: anchors, pivot, sizeDelta (100 x 100 by default) and anchoredPosition as the
    /// engine computes them; a root's parent rect is empty at the origin.</summary>
    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }

        Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), size = new Vector2(100, 100);

        internal RectTransform() { }
        internal void CopyFrom(RectTransform o)
        {
            anchored = o.anchored; z = o.z; localRot = o.localRot; localScl = o.localScl;
            aMin = o.aMin; aMax = o.aMax; piv = o.piv; size = o.size;
        }

        /// <summary>
        /// anchorMin, anchorMax, pivot and anchoredPosition are write-only here; Unity's can also
        /// be read.
        /// </summary>
        public Vector2 anchorMin { set { aMin = value; } }
        public Vector2 anchorMax { set { aMax = value; } }
        public Vector2 pivot { set { piv = value; } }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Vector2 anchoredPosition { set { anchored = value; } }

        Rect ParentRect => parentT is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

        /// <summary>The rectangle in local space (its pivot at the origin).</summary>
        public Rect rect
        {
            get
            {
                // The parent's size matters only along a stretched axis (anchorMin != anchorMax).
                Vector2 s = size;
                if (aMax.x != aMin.x || aMax.y != aMin.y)
                {
                    Vector2 ps = ParentRect.size;
                    s = new Vector2(ps.x * (aMax.x - aMin.x) + size.x, ps.y * (aMax.y - aMin.y) + size.y);
                }
                return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
            }
        }

        internal override Vector2 AnchorReference()
        {
            if (!(parentT is RectTransform)) return Vector2.zero;
            Rect pr = ParentRect;
            Vector2 a0 = pr.position + Vector2.Scale(pr.size, aMin), a1 = pr.position + Vector2.Scale(pr.size, aMax);
            return a0 + Vector2.Scale(a1 - a0, piv);
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float newSize)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1 : 0;
            aMin[axis] = anchor;
            aMax[axis] = anchor;
            size[axis] = newSize;
            anchored[axis] = end ? -inset - newSize * (1 - piv[axis]) : inset + newSize * piv[axis];
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float newSize)
        {
            int i = (int)axis;
            size[i] = newSize - ParentRect.size[i] * (aMax[i] - aMin[i]);
        }
    }
}
