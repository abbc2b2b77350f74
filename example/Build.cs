// The start's scene-making helpers (not game code): objects, nesting, shared fields and button wiring as a
// scene file would hold them.
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    /// <summary>A scene root, inactive until its builder has wired it.</summary>
    public static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static GameObject Child(Object parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(Tr(parent), false);
        return go;
    }

    /// <summary>A child object named name carrying a new T (its engine fields filled by the engine).</summary>
    public static T Add<T>(Object parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>Moves objects under parent, as the scene's hierarchy has them.</summary>
    public static void Nest(Object parent, params Object[] kids)
    {
        foreach (Object kid in kids)
        {
            Tr(kid).SetParent(Tr(parent), false);
        }
    }

    /// <summary>Points a field at an object the scene shares (e.g. the HUD camera), dropping the child the
    /// engine made for it.</summary>
    public static void Share<T>(ref T field, T value) where T : Component
    {
        if (field != null && field != value)
        {
            Object.DestroyImmediate(field.gameObject);
        }
        field = value;
    }

    /// <summary>A UI Button on the object whose onClick calls target.method(arg).</summary>
    public static void Click(Object on, Component target, string method, string arg = null)
    {
        Button(on);
        ClickCall call = Tr(on).gameObject.AddComponent<ClickCall>();
        call.target = target;
        call.method = method;
        call.arg = arg;
    }

    /// <summary>A UI Button with no scene call (the code adds its listeners or only toggles it).</summary>
    public static void Button(Object on)
    {
        GameObject go = Tr(on).gameObject;
        if (go.GetComponent<Button>() == null)
        {
            go.AddComponent<Button>();
        }
    }

    /// <summary>A tk2dButton on the object sending message to target.</summary>
    public static void Tk(Object on, Object target, string message)
    {
        GameObject go = Tr(on).gameObject;
        tk2dButton button = go.GetComponent<tk2dButton>();
        if (button == null)
        {
            button = go.AddComponent<tk2dButton>();
        }
        button.targetObject = Tr(target).gameObject;
        button.messageName = message;
    }

    /// <summary>count children of parent named name0, name1... each with a T.</summary>
    public static T[] Many<T>(Object parent, string name, int count) where T : Component
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = Add<T>(parent, name + i);
        }
        return items;
    }

    static Transform Tr(Object o)
    {
        if (o is GameObject go) return go.transform;
        return ((Component)o).transform;
    }

    /// <summary>Makes a UI rect fill its parent's rect.</summary>
    public static void Stretch(RectTransform rect)
    {
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.sizeDelta = Vector2.zero;
        rect.anchoredPosition = Vector2.zero;
    }
}
