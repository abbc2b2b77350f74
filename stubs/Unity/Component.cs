// Part of the stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (Invoke, coroutines) and
// Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go?.name; } set { go.name = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();

        /// <summary>Engine hook: runs when the component has just been added (not for copies).</summary>
        internal virtual void OnAdded() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        /// <summary>Enabling or disabling a MonoBehaviour on an active object calls OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set { if (enabledFlag == value) return; enabledFlag = value; Engine.EnabledChanged(this); }
        }
    }

    /// <summary>A script: Awake, OnEnable/OnDisable, Start, Update, LateUpdate and OnDestroy as in the engine;
    /// Invoke on scaled time; coroutines stop when the object is deactivated or destroyed.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        /// <summary>Runs the routine up to its first yield now, then once a frame as its yields allow.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    /// <summary>A running coroutine (what StartCoroutine returns; yield it to wait for its end).</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;        // what the last yield returned
        internal int yieldFrame;        // frame of the last yield: never resumed in that same frame
        internal bool done;
        internal Coroutine() { }
    }
}
