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

        public GameObject() : this("New Game Object") { }
        /// <summary>A new active root object with its (Rect)Transform.</summary>
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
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
        public int layer { get; set; }
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && !destroyed && (rect.parentT == null || rect.parentT.go.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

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
        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public T GetComponent<T>() { foreach (Component c in components) if (!c.destroyed && c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (!c.destroyed && c is T t) l.Add(t); return l.ToArray(); }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] all = GetComponentsInChildren<T>(includeInactive); return all.Length > 0 ? all[0] : default(T); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { foreach (Component c in InChildren(includeInactive)) if (type.IsInstanceOfType(c)) return c; return null; }
        /// <summary>This object's and its descendants' components (depth first), active objects only unless
        /// includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); foreach (Component c in InChildren(includeInactive)) if (c is T t) l.Add(t); return l.ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); foreach (Component c in InChildren(includeInactive)) if (type.IsInstanceOfType(c)) l.Add(c); return l.ToArray(); }
        public T GetComponentInParent<T>() { for (Transform t = rect; t != null; t = t.parentT) if (t.go.activeInHierarchy) { T c = t.go.GetComponent<T>(); if (c != null) return c; } return default(T); }
        public Component GetComponentInParent(Type type) { for (Transform t = rect; t != null; t = t.parentT) if (t.go.activeInHierarchy) { Component c = t.go.GetComponent(type); if (c != null) return c; } return null; }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { var l = new List<T>(); for (Transform t = rect; t != null; t = t.parentT) if (includeInactive || t.go.activeInHierarchy) l.AddRange(t.go.GetComponents<T>()); return l.ToArray(); }

        IEnumerable<Component> InChildren(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (Component c in components.ToArray()) if (!c.destroyed) yield return c;
            foreach (Transform child in rect.children.ToArray())
                foreach (Component c in child.go.InChildren(includeInactive)) yield return c;
        }

        /// <summary>Calls the method of that name (public or not; no parameter, or one taking value) on every
        /// MonoBehaviour of this object; without any, RequireReceiver logs an error.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.SendMessage(this, methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.SendMessage(this, methodName, null, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (GameObject go in Engine.Tree(this)) if (go.activeInHierarchy) any |= Engine.SendMessage(go, methodName, value, SendMessageOptions.DontRequireReceiver);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = rect; t != null; t = t.parentT) any |= Engine.SendMessage(t.go, methodName, value, SendMessageOptions.DontRequireReceiver);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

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
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) { foreach (GameObject go in Engine.AllGameObjects()) if (go.tag == tag && go.activeInHierarchy) return go; return null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) { var l = new List<GameObject>(); foreach (GameObject go in Engine.AllGameObjects()) if (go.tag == tag && go.activeInHierarchy) l.Add(go); return l.ToArray(); }
    }
}
