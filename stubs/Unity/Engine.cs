// Part of the stand-in for the Unity engine: the engine's inside (frame loop, script lifecycle, Invoke,
// coroutines, SendMessage, Destroy, scene loads, Instantiate's deep copy and the filling of scene fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// Drives a simulated engine one fixed frame at a time: Step advances time, runs pending Start
    /// calls, fixed 2D physics steps, Update, due Invoke calls, coroutine resumes and LateUpdate,
    /// then carries out the destroys and scene loads queued during the frame. Script callbacks are
    /// found by reflection and cached per type, and script methods are invoked through Call, which
    /// logs their exceptions instead of letting them escape. Reset clears the shared static lists
    /// and timers between runs, and Instantiate builds a deep copy whose references into the copied
    /// tree point at the clones.
    /// </summary>
    internal static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 second of unscaled time, whatever real time has passed,
        /// unlike Unity, where deltaTime follows the real frame time; at timeScale 0.5 deltaTime
        /// here is about 0.0083 seconds.
        /// </summary>
        const double FrameSeconds = 1.0 / 60.0;
        const double Eps = 1e-6;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<string> sceneQueue = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static long invokeSeq;
        static double fixedAccumulator;

        internal static bool inFrame;
        internal static double time;
        internal static float timeScale = 1f, deltaTime, unscaledDeltaTime;
        internal static int frameCount;
        internal static string dataPath;
        internal static Assembly gameAssembly;
        internal static TextWriter output = Console.Out;
        internal static Touch[] pendingTouches = new Touch[0];

        sealed class InvokeCall { public MonoBehaviour owner; public string method; public double due; public long seq; }

        internal static void Write(string line) => output?.WriteLine(line);
        internal static bool IsGameType(Type t) => gameAssembly != null && t.Assembly == gameAssembly;

        // ---------------------------------------------------------------- host

        internal static void RegisterScene(string name, Action build) => builders[name] = build;

        internal static void Reset()
        {
            inFrame = false;
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            sceneQueue.Clear();
            Physics2D.Reset();
            Web.Clear();
            time = fixedAccumulator = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            pendingTouches = new Touch[0];
            Input.current = new Touch[0];
            Input.multiTouchEnabled = true;
            PlayerPrefs.Unload();
        }

        internal static void Step()
        {
            if (inFrame) throw new InvalidOperationException("EngineHost.Step was called inside a frame.");
            Web.CompleteAll(TimeSpan.FromSeconds(15));
            inFrame = true;
            try
            {
                frameCount++;
                unscaledDeltaTime = (float)FrameSeconds;
                deltaTime = (float)(FrameSeconds * timeScale);
                time += FrameSeconds * timeScale;
                Input.current = pendingTouches;
                pendingTouches = new Touch[0];

                RunStarts();
                // Fixed steps (the 2D trigger test) follow scaled time: one a frame at timeScale 1, none while paused.
                fixedAccumulator += FrameSeconds * timeScale;
                // The fixed step here equals the frame length, unlike Unity's default fixed
                // timestep of 0.02 seconds; at timeScale 2 the accumulator gains two steps a frame
                // and both run, and no more than five run in one frame.
                for (int i = 0; i < 5 && fixedAccumulator >= FrameSeconds - Eps; i++)
                {
                    fixedAccumulator -= FrameSeconds;
                    Physics2D.Step();
                }
                if (fixedAccumulator > FrameSeconds) fixedAccumulator = 0;
                RunPhase(c => c.Update);
                RunInvokes();
                ResumeCoroutines();
                RunPhase(c => c.LateUpdate);
                EndOfFrame();
            }
            finally
            {
                inFrame = false;
                Input.current = new Touch[0];
                behaviours.RemoveAll(b => b.destroyed);
            }
        }

        internal static List<GameObject> AllGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject r in roots.ToArray()) Collect(r, list);
            return list;
        }
        internal static List<GameObject> Tree(GameObject go)
        {
            var list = new List<GameObject>();
            Collect(go, list);
            return list;
        }
        static void Collect(GameObject go, List<GameObject> list)
        {
            if (go.destroyed) return;
            list.Add(go);
            foreach (Transform c in go.transform.children.ToArray()) Collect(c.go, list);
        }

        // ---------------------------------------------------------------- script callbacks

        sealed class Callbacks
        {
            public MethodInfo Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy, OnTriggerEnter2D, OnTriggerExit2D;
        }
        static readonly Dictionary<Type, Callbacks> callbacks = new Dictionary<Type, Callbacks>();

        static Callbacks CallbacksOf(Type t)
        {
            if (callbacks.TryGetValue(t, out Callbacks c)) return c;
            c = new Callbacks
            {
                Awake = FindMethod(t, "Awake"), Start = FindMethod(t, "Start"), Update = FindMethod(t, "Update"),
                LateUpdate = FindMethod(t, "LateUpdate"),
                OnEnable = FindMethod(t, "OnEnable"), OnDisable = FindMethod(t, "OnDisable"), OnDestroy = FindMethod(t, "OnDestroy"),
                OnTriggerEnter2D = FindMethod(t, "OnTriggerEnter2D", typeof(Collider2D)),
                OnTriggerExit2D = FindMethod(t, "OnTriggerExit2D", typeof(Collider2D)),
            };
            callbacks[t] = c;
            return c;
        }

        /// <summary>An instance method of the script's classes (any visibility) with no parameter, or with one
        /// that accepts paramType.</summary>
        static MethodInfo FindMethod(Type t, string name, Type paramType = null)
        {
            for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(AnyInstance))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (paramType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(paramType)) return m;
                }
            return null;
        }

        /// <summary>Calls a script method as the engine does: an exception is logged and the frame goes on; a
        /// returned IEnumerator runs as a coroutine.</summary>
        static void Call(MonoBehaviour b, MethodInfo m, object[] args = null)
        {
            if (m == null) return;
            object r;
            try { r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return; }
            // Any callback that returns an IEnumerator, Awake and Update included, starts a
            // coroutine here, whereas Unity runs only certain messages, such as Start, as
            // coroutines.
            if (r is IEnumerator routine && !b.destroyed && b.go.activeInHierarchy) StartCoroutine(b, routine);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour b && !b.destroyed) WakeAndEnable(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeFlag && !child.go.destroyed) Activate(child.go);
        }

        static void WakeAndEnable(MonoBehaviour b)
        {
            Callbacks cb = CallbacksOf(b.GetType());
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, cb.Awake);
            }
            if (!b.destroyed && b.enabledFlag && !b.onEnableCalled && b.go.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Call(b, cb.OnEnable);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    StopCoroutines(b);
                    if (b.onEnableCalled)
                    {
                        b.onEnableCalled = false;
                        Call(b, CallbacksOf(b.GetType()).OnDisable);
                    }
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeFlag && !child.go.destroyed) Deactivate(child.go);
        }

        internal static void EnabledChanged(Behaviour beh)
        {
            if (!(beh is MonoBehaviour b) || b.destroyed || !b.awoken || b.go == null || !b.go.activeInHierarchy) return;
            if (b.enabledFlag && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, CallbacksOf(b.GetType()).OnEnable); }
            else if (!b.enabledFlag && b.onEnableCalled) { b.onEnableCalled = false; Call(b, CallbacksOf(b.GetType()).OnDisable); }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                int n = behaviours.Count;
                for (int i = 0; i < n; i++)
                {
                    MonoBehaviour b = behaviours[i];
                    if (b.started || !b.awoken || b.destroyed || !b.enabledFlag || !b.go.activeInHierarchy) continue;
                    b.started = true;
                    any = true;
                    Call(b, CallbacksOf(b.GetType()).Start);
                }
                if (!any) break;
            }
        }

        static void RunPhase(Func<Callbacks, MethodInfo> pick)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started || b.destroyed || !b.enabledFlag || !b.go.activeInHierarchy) continue;
                MethodInfo m = pick(CallbacksOf(b.GetType()));
                if (m != null) Call(b, m);
            }
        }

        internal static void SendTrigger(GameObject go, string message, Collider2D other)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                Callbacks cb = CallbacksOf(b.GetType());
                Call(b, message == "OnTriggerEnter2D" ? cb.OnTriggerEnter2D : cb.OnTriggerExit2D, new object[] { other });
            }
        }

        // ---------------------------------------------------------------- components

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (ReferenceEquals(go, null) || go.destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            Register(c);
            c.OnAdded();
            // Unity's AddComponent leaves unassigned reference fields null; here a game script's
            // empty public fields of engine types are filled in as FillSceneFields describes.
            if (IsGameType(type)) FillSceneFields(c);
            if (c is MonoBehaviour b && go.activeInHierarchy) WakeAndEnable(b);
            return c;
        }

        static void Register(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (c is Collider2D col) Physics2D.colliders.Add(col);
        }

        /// <summary>What a scene would hold: each null public field of an engine or plug-in component type gets a
        /// new child object named after the field; Texture2D, Sprite and AudioClip fields get blank assets.</summary>
        static void FillSceneFields(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!typeof(Object).IsAssignableFrom(t) || t.IsAbstract || IsGameType(t)) continue;
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
                if (!ReferenceEquals(f.GetValue(c), null)) continue;
                object value = null;
                if (t == typeof(GameObject)) value = NewChild(c, f.Name);
                else if (typeof(Transform).IsAssignableFrom(t)) value = NewChild(c, f.Name).transform;
                else if (typeof(Component).IsAssignableFrom(t)) value = AddComponent(NewChild(c, f.Name), t);
                else if (t == typeof(Texture2D)) value = new Texture2D(Sprite.BlankSize, Sprite.BlankSize) { name = f.Name };
                else if (t == typeof(Sprite)) { Sprite s = Sprite.Blank(); s.name = f.Name; value = s; }
                else if (t == typeof(AudioClip)) value = new AudioClip { name = f.Name };
                if (value != null) f.SetValue(c, value);
            }
        }

        static GameObject NewChild(Component owner, string name)
        {
            var g = new GameObject(name);
            g.transform.SetParent(owner.transform, false);
            return g;
        }

        // ---------------------------------------------------------------- SendMessage

        internal static void SendMessage(GameObject go, string methodName)
        {
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                MethodInfo m = MessageMethod(b.GetType(), methodName);
                if (m == null) continue;
                any = true;
                Call(b, m, m.GetParameters().Length == 0 ? null : new object[] { null });
            }
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // The 0-parameter method of that name, else a 1-parameter one that takes null (any visibility).
        static MethodInfo MessageMethod(Type t, string name)
        {
            MethodInfo none = null, one = null;
            for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(AnyInstance))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) { if (none == null) none = m; }
                    else if (ps.Length == 1 && one == null && (!ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null)) one = m;
                }
            return none ?? one;
        }

        // ---------------------------------------------------------------- Invoke

        internal static void AddInvoke(MonoBehaviour b, string method, float delay)
        {
            invokes.Add(new InvokeCall { owner = b, method = method, due = time + Math.Max(0f, delay), seq = ++invokeSeq });
        }
        internal static void CancelInvoke(MonoBehaviour b, string method) => invokes.RemoveAll(i => ReferenceEquals(i.owner, b) && (method == null || i.method == method));

        /// <summary>Due calls by due time then call order; they run whether the script is enabled or its
        /// object active (only Destroy or CancelInvoke stop them), as in the engine.</summary>
        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.due <= time + Eps);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (InvokeCall call in due)
            {
                if (!invokes.Contains(call)) continue;
                invokes.Remove(call);
                if (call.owner.destroyed) continue;
                MethodInfo m = FindMethod(call.owner.GetType(), call.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                else Call(call.owner, m);
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (b.destroyed || !b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines) if (!c.done && ReferenceEquals(c.owner, b)) c.done = true;
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.</summary>
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    c.done = true;
                    // A coroutine waiting for this one (yield return StartCoroutine(...)) goes on at once.
                    foreach (Coroutine parent in coroutines.ToArray())
                        if (!parent.done && parent.waitFor == c && frameCount > parent.yieldFrame && parent.owner.go.activeInHierarchy) Advance(parent);
                    return;
                }
                object y = top.Current;
                c.waitFor = y;
                c.yieldFrame = frameCount;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                return;
            }
        }

        /// <summary>Whether the coroutine's yield lets it go on now (never in the frame it yielded).</summary>
        static bool Ready(Coroutine c)
        {
            object w = c.waitFor;
            if (frameCount <= c.yieldFrame) return false;
            if (w is WWW www) return www.isDone;
            if (w is UnityWebRequestAsyncOperation op) return op.done;
            if (w is Coroutine other) return other.done;
            return true;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------------------------------------------------------------- Destroy and scenes

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (inFrame) destroyQueue.Add(obj);
            else DestroyNow(obj);
        }

        static readonly HashSet<Object> dying = new HashSet<Object>();

        /// <summary>Destroys at once: OnDisable (if active), OnDestroy (if awoken), coroutines and invokes
        /// stopped, the object taken out of the hierarchy and marked destroyed (== null).</summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || !dying.Add(obj)) return;
            try
            {
                if (obj is GameObject go) DestroyGameObject(go);
                else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
                else if (obj is Component c) DestroyComponent(c);
                else obj.destroyed = true;
            }
            finally { dying.Remove(obj); }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy) Deactivate(go);
            List<GameObject> tree = Tree(go);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed)
                    {
                        StopCoroutines(b);
                        CancelInvoke(b, null);
                        if (b.awoken) Call(b, CallbacksOf(b.GetType()).OnDestroy);
                    }
            if (go.destroyed) return;
            Transform t = go.transform;
            if (t.parentT != null) t.parentT.children.Remove(t); else roots.Remove(go);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b);
                CancelInvoke(b, null);
                if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, CallbacksOf(b.GetType()).OnDisable); }
                if (b.awoken) Call(b, CallbacksOf(b.GetType()).OnDestroy);
            }
            c.go.components.Remove(c);
            c.destroyed = true;
        }

        internal static void LoadScene(string name)
        {
            // Unity completes a LoadScene in a later frame; here a load asked for during a frame
            // is built in EndOfFrame of that same frame, and one asked for outside a frame is
            // built at once.
            if (inFrame) sceneQueue.Add(name);
            else DoLoadScene(name);
        }

        static void DoLoadScene(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered under that name (EngineHost.RegisterScene).");
                return;
            }
            foreach (GameObject r in roots.ToArray()) if (!r.dontDestroy) DestroyNow(r);
            if (inFrame)
            {
                try { build(); } catch (Exception e) { Debug.LogException(e); }
            }
            else build();
        }

        static void EndOfFrame()
        {
            for (int pass = 0; pass < 20; pass++)
            {
                var due = new List<Object>(destroyQueue);
                destroyQueue.Clear();
                foreach (Object d in due) DestroyNow(d);
                bool loaded = false;
                if (sceneQueue.Count > 0)
                {
                    string s = sceneQueue[0];
                    sceneQueue.RemoveAt(0);
                    DoLoadScene(s);
                    loaded = true;
                }
                if (due.Count == 0 && !loaded) break;
            }
        }

        // ---------------------------------------------------------------- Instantiate

        /// <summary>A deep copy of the original's object tree, the root named "&lt;name&gt;(Clone)"; references into
        /// the tree point at the copies, UnityEvents start empty, and the copy wakes if it is active.</summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return original.CloneAsset();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(src, map, pairs);
            clone.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            foreach (var (from, to) in pairs) Register(to);

            Transform ct = clone.transform;
            if (parent != null && !parent.destroyed) { ct.parentT = parent; parent.children.Add(ct); }
            else roots.Add(clone);
            if (ct.parentT == null) { ct.position = src.transform.position; ct.rotation = src.transform.rotation; }
            if (clone.activeInHierarchy) Activate(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, false) { tag = src.tag };
            g.activeFlag = src.activeFlag;
            var st = (RectTransform)src.transform;
            var dt = (RectTransform)g.transform;
            dt.CopyFrom(st);
            map[src] = g;
            map[st] = dt;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.go.destroyed) continue;
                GameObject gc = CloneTree(child.go, map, pairs);
                gc.transform.parentT = dt;
                dt.children.Add(gc.transform);
            }
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabledFlag = fb.enabledFlag;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool game = IsGameType(t);
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    // Only public fields of game types are copied, so a private field marked
                    // SerializeField, which Unity's Instantiate would copy, keeps in the clone
                    // whatever value its constructor gives it.
                    if (game && !Serialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, game, 0));
                }
            }
        }

        // A field the engine's serializer keeps for a game script: public, of a serializable type.
        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && f.IsPublic && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || typeof(UnityEvent).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            // A [Serializable] class of the game or a plug-in (the framework's collections are not).
            bool framework = t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.", StringComparison.Ordinal));
            return t.IsClass && !t.IsAbstract && !framework && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool game, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            // A copied UnityEvent is a new empty instance, so listeners on the original,
            // persistent ones included, are not carried over, whereas Unity's Instantiate copies
            // persistent listeners.
            if (v is UnityEvent) return Activator.CreateInstance(v.GetType(), true);
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, game, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) n.Add(CopyValue(x, map, game, depth + 1));
                return n;
            }
            if (game && depth < 8 && IsGameType(t) && SerializableType(t))
            {
                object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null) n = ctor.Invoke(null);
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(AnyInstance))
                        if (Serialized(f)) f.SetValue(n, CopyValue(f.GetValue(v), map, true, depth + 1));
                return n;
            }
            return v;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
