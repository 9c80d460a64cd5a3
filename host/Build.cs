// Part of the start (stands in for the Unity player): the small helpers the scene and prefab
// builders use to make objects, as the editor does when a scene or prefab file is loaded.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Host
{
    // Components the builders added, per object (what Fill walks).
    static Dictionary<GameObject, List<Component>> made = new Dictionary<GameObject, List<Component>>();

    public static void Reset()
    {
        made = new Dictionary<GameObject, List<Component>>();
    }

    /// <summary>A new object under parent (or a root), at the parent's origin.</summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
        if (!active)
            go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        Remember(go, c);
        return c;
    }

    public static Component Add(GameObject go, Type t)
    {
        MethodInfo m = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(t);
        Component c = (Component)m.Invoke(go, null);
        Remember(go, c);
        return c;
    }

    static void Remember(GameObject go, Component c)
    {
        List<Component> list;
        if (!made.TryGetValue(go, out list))
            made[go] = list = new List<Component>();
        list.Add(c);
    }

    public static List<T> Components<T>(GameObject go) where T : Component
    {
        List<T> result = new List<T>();
        List<Component> list;
        if (made.TryGetValue(go, out list))
            foreach (Component c in list)
                if (c is T)
                    result.Add((T)c);
        return result;
    }

    /// <summary>GetComponent for a type known only at run time.</summary>
    public static Component Get(GameObject go, Type t)
    {
        MethodInfo m = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(t);
        return (Component)m.Invoke(go, null);
    }

    /// <summary>A new child object carrying one component.</summary>
    public static T Child<T>(Transform parent, string name, bool active = true) where T : Component, new()
    {
        return Add<T>(Obj(name, parent, active));
    }

    public static UILabel Label(Transform parent, string name, string text = "")
    {
        UILabel l = Child<UILabel>(parent, name);
        l.text = text;
        return l;
    }

    /// <summary>An NGUI button: sprite, button, press scale and click sound.</summary>
    public static GameObject Button(Transform parent, string name, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        Add<UISprite>(go);
        Add<UIButton>(go);
        Add<UIButtonScale>(go);
        Add<ButtonSound>(go);
        return go;
    }

    /// <summary>The button's On Click list: target.method(), or target.method(arg).</summary>
    public static void Wire(GameObject button, MonoBehaviour target, string method, GameObject arg)
    {
        OnClickCall call = Add<OnClickCall>(button);
        call.target = target;
        call.method = method;
        call.arg = arg;
    }

    public static void At(GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
    }
}

/// <summary>
/// Stands in for the On Click list that NGUI's UIButton keeps in a scene file: on click it calls
/// one method of one script, with the button itself as the argument when the method takes one. A
/// disabled UIButton does not click.
/// </summary>
public class OnClickCall : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
    public GameObject arg;

    void OnClick()
    {
        UIButton button = GetComponent<UIButton>();
        if (button != null && !button.enabled)
            return;
        MethodInfo m = target.GetType().GetMethod(method, arg != null ? new Type[] { typeof(GameObject) } : Type.EmptyTypes);
        try
        {
            m.Invoke(target, arg != null ? new object[] { arg } : null);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}
