// Stand-in for the DOTween plug-in: the typed tweener and its plug-in options.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// A tweener of a T1 value (read through getter, written through setter) towards endValue;
    /// evaluate gives the value at an eased position from the start value taken at startup.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tween where TPlugOptions : struct
    {
        internal T1 startValue;
        internal T2 endValue;
        internal TPlugOptions plugOptions;
        internal Func<T1> getter;
        internal Action<T1> setter;
        internal Func<T1, T2, float, T1> evaluate;
        internal Action prepare;

        internal override void Startup()
        {
            startValue = getter();
            prepare?.Invoke();
        }

        internal override void Apply(float p) { setter(evaluate(startValue, endValue, p)); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Options of vector tweens: snapping rounds every component to a whole number.</summary>
    public struct VectorOptions
    {
        internal bool snapping;
    }

    /// <summary>Options of path tweens: the waypoints as a polyline of resolution points a segment,
    /// built at startup.</summary>
    public struct PathOptions
    {
        internal int resolution;
        internal Vector3[] points;
        internal float[] lengths; // lengths[i]: path length from points[0] to points[i]
    }
}
