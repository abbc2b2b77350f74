// Part of the stand-in for the Unity engine: GameObject (components, activation, tags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool dontDestroy;
        readonly RectTransform rect;
        string goName;

        /// <summary>A new active root object with its (Rect)Transform.</summary>
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            goName = name;
            rect = new RectTransform();
            rect.go = this;
            components.Add(rect);
            if (register) Engine.roots.Add(this);
        }

        public override string name { get { return goName; } set { goName = value; } }
        public Transform transform => rect;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && !destroyed && (rect.parentT == null || rect.parentT.go.activeInHierarchy);

        /// <summary>Activates or deactivates; Awake/OnEnable (or OnDisable) run at once for the objects whose
        /// activeInHierarchy changes, and deactivation stops their coroutines.</summary>
        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                if (now) Engine.Activate(this);
                else Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        public T GetComponent<T>() { foreach (Component c in components) if (!c.destroyed && c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (!c.destroyed && c is T t) l.Add(t); return l.ToArray(); }
        /// <summary>The components of this object and its active descendants (depth first); none when inactive.</summary>
        public T[] GetComponentsInChildren<T>() { var l = new List<T>(); foreach (Component c in InChildren()) if (c is T t) l.Add(t); return l.ToArray(); }

        IEnumerable<Component> InChildren()
        {
            if (!activeInHierarchy) yield break;
            foreach (Component c in components.ToArray()) if (!c.destroyed) yield return c;
            foreach (Transform child in rect.children.ToArray())
                foreach (Component c in child.go.InChildren()) yield return c;
        }

        /// <summary>Calls the method of that name (any visibility, no parameter, or one taking null) on every
        /// MonoBehaviour of this object; without any, it logs an error.</summary>
        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName);

        /// <summary>The first ACTIVE object of that name (depth first, roots in creation order); "a/b" is a path.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in Engine.roots.ToArray())
                {
                    if (root.destroyed || !root.activeInHierarchy || root.name != parts[0]) continue;
                    Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in Engine.AllGameObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
