// Part of the stand-in for the Unity engine: Object (the null rule for destroyed objects, Destroy, Instantiate,
// FindObjectsOfType) and the Header attribute.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;          // creation order; keeps every iteration deterministic
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A destroyed object compares equal to null, as in the engine.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override int GetHashCode() => id;

        internal Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.id = ++lastId;
            o.destroyed = false;
            o.objectName = objectName + "(Clone)";
            return o;
        }

        /// <summary>Destroys the object (a GameObject with its children and components) at the end of the
        /// frame; called outside a frame (by the host), it is immediate.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyObject(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>Keeps the object's root across SceneManager.LoadScene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent);

        /// <summary>Every component of that type on active objects, in hierarchy order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    // A script attribute: it only marks fields.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
