// Stand-in for the DOTween plug-in: the DO... shortcuts on Transform and DOKill on components.
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves transform.position to endValue.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, snapping, () => target.position, v => target.position = v, endValue, 7);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, snapping, () => target.position, v => target.position = v, new Vector3(endValue, 0, 0), 1);
        }

        /// <summary>
        /// Unlike DOTween, whose DOMoveY also takes an optional snapping argument, this stub's
        /// DOMoveY has none and always passes false, so its tweens never round to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return Vector(target, duration, false, () => target.position, v => target.position = v, new Vector3(0, endValue, 0), 2);
        }

        /// <summary>Moves transform.localPosition to endValue.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            // DOLocalMove, DOLocalMoveX and DOLocalMoveY here also lack the optional snapping
            // argument that DOTween gives them, so local moves never snap in this stub.
            return Vector(target, duration, false, () => target.localPosition, v => target.localPosition = v, endValue, 7);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Vector(target, duration, false, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0, 0), 1);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Vector(target, duration, false, () => target.localPosition, v => target.localPosition = v, new Vector3(0, endValue, 0), 2);
        }

        /// <summary>Scales transform.localScale to endValue.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, false, () => target.localScale, v => target.localScale = v, endValue, 7);
        }

        /// <summary>Rotates transform.eulerAngles to endValue, moving each angle straight from its start
        /// value (RotateMode.FastBeyond360).</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>();
            t.getter = () => target.eulerAngles;
            t.setter = v => target.eulerAngles = v;
            t.endValue = endValue;
            t.evaluate = Lerp;
            return DOTween.Add(t, target, duration);
        }

        /// <summary>Moves transform.position from where it is along a Catmull-Rom curve through the
        /// waypoints (resolution points a segment) at constant speed. pathMode and gizmoColor (the
        /// target's orientation and the editor's drawing) change nothing here.</summary>
        public static TweenerCore<Vector3, Vector3[], PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor)
        {
            var t = new TweenerCore<Vector3, Vector3[], PathOptions>();
            t.getter = () => target.position;
            t.setter = v => target.position = v;
            t.endValue = path;
            t.plugOptions.resolution = resolution;
            t.prepare = () => BuildPath(ref t.plugOptions, t.startValue, t.endValue);
            t.evaluate = (s, e, p) => PathPoint(t.plugOptions, p);
            return DOTween.Add(t, target, duration);
        }

        /// <summary>Kills the tweens whose target is this component (a Transform for the shortcuts
        /// above); with complete they first jump to their end.</summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            // This stub returns nothing, unlike DOTween, whose DOKill returns the number of tweens
            // it killed.
            DOTween.Kill(target, complete);
        }

        // axes: bit 1 x, 2 y, 4 z; only those axes are written, the others keep their current value.
        static TweenerCore<Vector3, Vector3, VectorOptions> Vector(Transform target, float duration, bool snapping,
            System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, int axes)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>();
            t.plugOptions.snapping = snapping;
            t.getter = getter;
            t.endValue = endValue;
            t.evaluate = Lerp;
            t.setter = v =>
            {
                if (t.plugOptions.snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
                if (axes != 7)
                {
                    Vector3 c = getter();
                    v = new Vector3((axes & 1) != 0 ? v.x : c.x, (axes & 2) != 0 ? v.y : c.y, (axes & 4) != 0 ? v.z : c.z);
                }
                setter(v);
            };
            return DOTween.Add(t, target, duration);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }

        static void BuildPath(ref PathOptions o, Vector3 start, Vector3[] waypoints)
        {
            var ctrl = new System.Collections.Generic.List<Vector3> { start };
            if (waypoints != null) ctrl.AddRange(waypoints);
            var pts = new System.Collections.Generic.List<Vector3> { start };
            int res = System.Math.Max(1, o.resolution);
            for (int i = 0; i + 1 < ctrl.Count; i++)
            {
                Vector3 p0 = ctrl[i > 0 ? i - 1 : i], p1 = ctrl[i], p2 = ctrl[i + 1], p3 = ctrl[i + 2 < ctrl.Count ? i + 2 : i + 1];
                for (int k = 1; k <= res; k++) pts.Add(CatmullRom(p0, p1, p2, p3, (float)k / res));
            }
            o.points = pts.ToArray();
            o.lengths = new float[o.points.Length];
            for (int i = 1; i < o.points.Length; i++)
                o.lengths[i] = o.lengths[i - 1] + Vector3.Distance(o.points[i - 1], o.points[i]);
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
        }

        // The point at eased position p of the path's length (p outside [0,1] clamps to the ends).
        static Vector3 PathPoint(PathOptions o, float p)
        {
            Vector3[] pts = o.points;
            float total = o.lengths[pts.Length - 1];
            if (pts.Length == 1 || total <= 0f || p <= 0f) return pts[0];
            if (p >= 1f) return pts[pts.Length - 1];
            float d = total * p;
            int i = 1;
            while (i < pts.Length - 1 && o.lengths[i] < d) i++;
            float seg = o.lengths[i] - o.lengths[i - 1];
            return seg <= 0f ? pts[i] : Lerp(pts[i - 1], pts[i], (d - o.lengths[i - 1]) / seg);
        }
    }
}
