// Stand-in for the DOTween plug-in: the global tween list, its per-frame runner and kill by target.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        /// <summary>Kills every tween of target; with complete they first jump to their end.</summary>
        public static void Kill(object target, bool complete)
        {
            foreach (Tween t in tweens.ToArray())
                if (ReferenceEquals(t.target, target)) t.Kill(complete);
        }

        /// <summary>Registers a new tween; the runner is (re)created when missing or destroyed.</summary>
        internal static T Add<T>(T t, object target, float duration) where T : Tween
        {
            if (runner == null)
            {
                tweens.Clear(); // tweens of a reset world
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            t.target = target;
            t.duration = duration;
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
            return t;
        }

        /// <summary>One frame: advances the tweens made before this frame; drops finished ones and
        /// those whose target was destroyed.</summary>
        internal static void Update()
        {
            int count = tweens.Count; // tweens made by callbacks wait for the next frame
            for (int i = 0; i < count; i++)
            {
                Tween t = tweens[i];
                if (!t.active || t.createdFrame >= Time.frameCount) continue;
                if (t.target is Object o && o == null) { t.active = false; continue; }
                try
                {
                    t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (System.Exception e)
                {
                    t.active = false;
                    Debug.LogError("DOTween callback error: " + e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Hidden runner on a DontDestroyOnLoad object: steps every tween once a frame.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }
}
