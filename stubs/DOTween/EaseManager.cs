// Stand-in for the DOTween plug-in: the easing formulas.
using System;

namespace DG.Tweening.Core
{
    public static class EaseManager
    {
        const float C1 = 1.70158f, C2 = C1 * 1.525f, C3 = C1 + 1f;

        /// <summary>Eased position (0 at the start, 1 at the end; Back overshoots) of linear progress p in [0,1].</summary>
        public static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InSine: return 1f - MathF.Cos(p * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(p * MathF.PI / 2f);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * p) - 1f) / 2f;
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - Sq(-2f * p + 2f) / 2f;
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: return 1f - Cube(1f - p);
                case Ease.InOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - Cube(-2f * p + 2f) / 2f;
                case Ease.InExpo: return p <= 0f ? 0f : MathF.Pow(2f, 10f * p - 10f);
                case Ease.OutExpo: return p >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * p);
                case Ease.InOutExpo:
                    if (p <= 0f) return 0f;
                    if (p >= 1f) return 1f;
                    return p < 0.5f ? MathF.Pow(2f, 20f * p - 10f) / 2f : (2f - MathF.Pow(2f, -20f * p + 10f)) / 2f;
                case Ease.InBack: return C3 * p * p * p - C1 * p * p;
                case Ease.OutBack: return 1f + C3 * Cube(p - 1f) + C1 * Sq(p - 1f);
                case Ease.InOutBack:
                    return p < 0.5f
                        ? Sq(2f * p) * ((C2 + 1f) * 2f * p - C2) / 2f
                        : (Sq(2f * p - 2f) * ((C2 + 1f) * (2f * p - 2f) + C2) + 2f) / 2f;
                default: return 1f - Sq(1f - p); // Unset and OutQuad: the plug-in's default ease
            }
        }

        static float Sq(float x) { return x * x; }
        static float Cube(float x) { return x * x * x; }
    }
}
