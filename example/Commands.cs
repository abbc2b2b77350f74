// The start's commands (not game code): wait, send, click, touch and show, on objects named as
// GameObject.Find takes them, NAME#N (the N-th active one) or A/B (an active B under an active A).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Every command's output, errors included, goes through EngineHost.Output, so Game.Run can
    /// swap in a StringWriter and return what a batch printed.
    /// </summary>
    static void Print(string line)
    {
        EngineHost.Output.WriteLine(line);
    }

    /// <summary>Runs one command line; a line it cannot do prints "error: ...".</summary>
    public static void Execute(string line)
    {
        // Splitting on null separators with RemoveEmptyEntries splits on any whitespace and drops
        // runs of it, so "send  X  m" gives three words and a blank line gives none and returns
        // silently.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            // A command missing its words, such as "click" alone, throws IndexOutOfRangeException,
            // which the general catch below prints together with the line.
            switch (words[0])
            {
                case "wait":
                    // The invariant culture makes "0.5" parse the same on any machine locale.
                    EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "send":
                    // Words after the method are joined back with single spaces into one argument,
                    // so "send X m a  b" passes "a b" and "send X m" passes null.
                    Send(Resolve(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    break;
                case "click":
                    Click(Resolve(words[1]));
                    break;
                case "touch":
                    // The phase name is matched case-insensitively, so "began" works; an unknown
                    // name throws ArgumentException, reported by the general catch.
                    Touch(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture),
                        (TouchPhase)Enum.Parse(typeof(TouchPhase), words[3], true));
                    break;
                case "show":
                    Show(Resolve(words[1]));
                    break;
                default:
                    Print("error: unknown command " + words[0]);
                    break;
            }
        }
        catch (CommandException e)
        {
            // These are failures the commands detect themselves, printed without the line or the
            // exception type.
            Print("error: " + e.Message);
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // The loop above strips the TargetInvocationException layers that MethodInfo.Invoke
            // adds, so a failure inside a called game method is printed with its own type and
            // message.
            Print("error: " + line.Trim() + ": " + e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>
    /// Separates expected command errors from unexpected exceptions, so Execute can print the two
    /// differently.
    /// </summary>
    class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }

    // ---- objects ----

    /// <summary>The object a command names, or a CommandException.</summary>
    public static GameObject Resolve(string spec)
    {
        GameObject found = null;
        // Specs containing '#' skip GameObject.Find, because only Pick understands the N-th
        // selection.
        if (!spec.Contains("#"))
        {
            found = GameObject.Find(spec);
        }
        // When Find fails, each '/' part is matched in turn: the first part among all objects,
        // each later part among the descendants of the previous match. For example,
        // "HUD/hudPlay#2" finds the first active HUD, then the second active hudPlay below it.
        if (found == null)
        {
            IEnumerable<GameObject> scope = EngineHost.AllGameObjects();
            foreach (string part in spec.Split('/'))
            {
                found = Pick(scope, part);
                // A part with no match leaves found null, which ends the walk and makes the throw
                // below report the whole spec.
                if (found == null) break;
                scope = Descendants(found);
            }
        }
        if (found == null) throw new CommandException("no active object " + spec);
        return found;
    }

    static GameObject Pick(IEnumerable<GameObject> scope, string part)
    {
        // "button#3" gives name "button" and n 3, so two matches are skipped and the third is
        // returned. LastIndexOf keeps earlier '#' characters in the name. A non-number after '#'
        // throws FormatException.
        string name = part;
        int n = 1;
        int hash = part.LastIndexOf('#');
        if (hash >= 0)
        {
            name = part.Substring(0, hash);
            n = int.Parse(part.Substring(hash + 1));
        }
        // Destroyed objects compare equal to null and are skipped; only objects active in the
        // hierarchy count toward N. A value of "#0" makes Skip(-1) skip nothing, so it behaves
        // like "#1".
        return scope.Where(g => g != null && g.name == name && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
    }

    /// <summary>
    /// The walk is depth-first, each child before its own children, and lazy, so Pick stops as soon
    /// as it has its match. Inactive objects are yielded too and are filtered out by Pick.
    /// </summary>
    static IEnumerable<GameObject> Descendants(GameObject go)
    {
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            yield return child;
            foreach (GameObject g in Descendants(child)) yield return g;
        }
    }

    // ---- send ----

    static void Send(GameObject go, string method, string arg)
    {
        // Like SendMessage, every MonoBehaviour on the object that has a matching method is
        // called; any records whether at least one matched.
        bool any = false;
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
        {
            if (Bind(c.GetType(), method, arg, out MethodInfo m, out object[] values))
            {
                any = true;
                Invoke(c, m, values);
            }
        }
        if (!any) throw new CommandException("no method " + method + (arg == null ? "()" : "(arg)") + " on " + go.name);
    }

    /// <summary>Calls method on target as a scene-wired button does (arg: see Bind).</summary>
    public static void Call(Component target, string method, string arg)
    {
        // Only the given component is searched, unlike Send; ClickCall calls this for scene-wired
        // buttons.
        if (!Bind(target.GetType(), method, arg, out MethodInfo m, out object[] values))
        {
            throw new CommandException("no method " + method + " on " + target.GetType().Name);
        }
        Invoke(target, m, values);
    }

    static void Invoke(Component target, MethodInfo m, object[] values)
    {
        object result = m.Invoke(target, values);
        // As SendMessage does, a method that returns an IEnumerator runs as a coroutine.
        if (result is IEnumerator routine && target is MonoBehaviour behaviour)
        {
            // The coroutine belongs to the target behaviour. An IEnumerator returned by a
            // component that is not a MonoBehaviour is not run.
            behaviour.StartCoroutine(routine);
        }
    }

    /// <summary>Finds an instance method (any visibility, base classes too) by name taking no argument
    /// (arg null) or one: an int where arg parses as one, else a string; "@OBJ" passes OBJ (or its
    /// component of the parameter's type).</summary>
    static bool Bind(Type type, string name, string arg, out MethodInfo method, out object[] values)
    {
        // DeclaredOnly combined with walking BaseType finds private methods of base classes, which
        // GetMethods would not return otherwise. The derived class is searched first. The walk
        // stops at MonoBehaviour, so engine methods are never bound.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                // Among overloads, the first in declared order whose parameter count and type
                // accept arg wins; a null arg binds only methods with no parameters.
                if (m.Name != name) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (arg == null && ps.Length == 0)
                {
                    method = m;
                    values = new object[0];
                    return true;
                }
                // With arg "2", an int parameter receives 2 and a string parameter receives "2".
                // With "abc", an int overload is skipped.
                if (arg != null && ps.Length == 1 && Convert(arg, ps[0].ParameterType, out object value))
                {
                    method = m;
                    values = new[] { value };
                    return true;
                }
            }
        }
        method = null;
        values = null;
        return false;
    }

    static bool Convert(string arg, Type p, out object value)
    {
        // value starts as the raw string, so the string case returns it unchanged.
        value = arg;
        if (arg.StartsWith("@") && arg.Length > 1)
        {
            // An unknown object throws from Resolve and ends the whole command rather than trying
            // the next overload.
            GameObject other = Resolve(arg.Substring(1));
            if (p == typeof(GameObject)) { value = other; return true; }
            // A "@X" argument binds only GameObject or Component parameters, never a string one.
            if (!typeof(Component).IsAssignableFrom(p)) return false;
            value = other.GetComponent(p);
            // This is false when the object lacks that component, so a later overload can still be
            // tried.
            return value != null;
        }
        if (p == typeof(string)) return true;
        // NumberStyles.Integer allows a sign and surrounding whitespace, so "-3" gives -3.
        if (p == typeof(int) && int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) { value = i; return true; }
        return false;
    }

    // ---- click, touch ----

    static void Click(GameObject go)
    {
        tk2dButton tk = go.GetComponent<tk2dButton>();
        // A tk2dButton takes precedence; a UI Button on the same object is then ignored.
        if (tk != null)
        {
            tk.Press();
            return;
        }
        Button button = go.GetComponent<Button>();
        if (button == null) throw new CommandException("no button on " + go.name);
        // A disabled button or an inactive object makes click do nothing, and nothing is printed.
        if (button.enabled && go.activeInHierarchy)
        {
            button.onClick.Invoke();
        }
    }

    static void Touch(float x, float y, TouchPhase phase)
    {
        // The touch is set before Step, so the step it runs is the one that sees it.
        EngineHost.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
        EngineHost.Step();
    }

    // ---- show ----

    static void Show(GameObject go)
    {
        // The named object itself prints as ".", and each descendant prints by its path relative
        // to it.
        ShowTree(go, ".");
    }

    static void ShowTree(GameObject go, string path)
    {
        // An inactive object ends this branch, so no text under a hidden panel is printed.
        if (!go.activeInHierarchy) return;
        foreach (Text text in go.GetComponents<Text>())
        {
            // A disabled Text is skipped, but the object's children are still visited.
            if (text.enabled) Print(path + ": " + Flat(text.text));
        }
        foreach (tk2dTextMesh mesh in go.GetComponents<tk2dTextMesh>())
        {
            if (mesh.enabled) Print(path + ": " + Flat(mesh.text));
        }
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            // For example, Show on HUD prints hudPlay's child title as "hudPlay/title: ...".
            ShowTree(child, path == "." ? child.name : path + "/" + child.name);
        }
    }

    static string Flat(string text)
    {
        // "a\r\nb" becomes a, a literal backslash-n, then b, so each text stays on one output
        // line; null prints as empty.
        return (text ?? string.Empty).Replace("\r", "").Replace("\n", "\\n");
    }
}
