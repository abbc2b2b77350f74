// Part of the stand-in for the Unity engine: Transform (hierarchy, local and world pose) and RectTransform
// (anchors, pivot, size; every object's transform is one).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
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
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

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
        public Vector3 lossyScale => parentT != null ? Vector3.Scale(parentT.lossyScale, localScl) : localScl;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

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

        public Vector3 TransformPoint(Vector3 p) => LocalToWorld().Point(p);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentT != null ? parentT.InverseTransformPoint(p) : p;
            return DivideSafe(Quaternion.Inverse(localRot) * (v - localPosition), localScl);
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
        public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);
        static Vector3 DivideSafe(Vector3 v, Vector3 s) => new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRot = localRot * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Moves this object under parent (null: a root). worldPositionStays keeps its world pose;
        /// a change of activeInHierarchy runs OnEnable/OnDisable.</summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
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
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null, true); }

        List<Transform> Siblings => parentT != null ? parentT.children : null;
        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : Engine.roots.IndexOf(go);
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) { Engine.roots.Remove(go); Engine.roots.Insert(System.Math.Max(0, System.Math.Min(index, Engine.roots.Count)), go); return; }
            List<Transform> s = Siblings;
            s.Remove(this);
            s.Insert(System.Math.Max(0, System.Math.Min(index, s.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>The children (a copy, so destroying or moving them while iterating is safe).</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>
    /// Rect of a UI object: anchors (0..1 of the parent's rect), pivot, sizeDelta (100 x 100 by default) and
    /// anchoredPosition, computed as the engine does. A root's parent rect is empty at the origin.
    /// </summary>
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

        public Vector2 anchorMin { get { return aMin; } set { aMin = value; } }
        public Vector2 anchorMax { get { return aMax; } set { aMax = value; } }
        public Vector2 pivot { get { return piv; } set { piv = value; } }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Vector2 anchoredPosition { get { return anchored; } set { anchored = value; } }
        public Vector3 anchoredPosition3D { get { return new Vector3(anchored.x, anchored.y, z); } set { anchored = value; z = value.z; } }
        public Vector2 offsetMin
        {
            get { return anchored - Vector2.Scale(size, piv); }
            set { Vector2 d = value - offsetMin; size -= d; anchored += Vector2.Scale(d, Vector2.one - piv); }
        }
        public Vector2 offsetMax
        {
            get { return anchored + Vector2.Scale(size, Vector2.one - piv); }
            set { Vector2 d = value - offsetMax; size += d; anchored += Vector2.Scale(d, piv); }
        }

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

        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin);
            corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax);
            corners[3] = new Vector3(r.xMax, r.yMin);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
        public void ForceUpdateRectTransforms() { }
    }
}
