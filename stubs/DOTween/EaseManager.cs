// Stand-in for the DOTween plug-in: the easing formulas.
using System;

namespace DG.Tweening.Core
{
    internal static class EaseManager
    {
        const float C1 = 1.70158f, C3 = C1 + 1f;

        /// <summary>Eased position (0 at the start, 1 at the end; OutBack overshoots) of linear progress p in [0,1].</summary>
        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InExpo: return p <= 0f ? 0f : MathF.Pow(2f, 10f * p - 10f);
                case Ease.OutExpo: return p >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * p);
                case Ease.InOutExpo:
                    if (p <= 0f) return 0f;
                    if (p >= 1f) return 1f;
                    return p < 0.5f ? MathF.Pow(2f, 20f * p - 10f) / 2f : (2f - MathF.Pow(2f, -20f * p + 10f)) / 2f;
                case Ease.OutBack: return 1f + C3 * Cube(p - 1f) + C1 * Sq(p - 1f);
                default: return 1f - Sq(1f - p); // OutQuad
            }
        }

        static float Sq(float x) { return x * x; }
        static float Cube(float x) { return x * x * x; }
    }
}
