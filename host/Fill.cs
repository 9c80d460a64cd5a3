// Part of the start (stands in for the Unity player): what a scene or prefab file still holds after
// the builder set the meaningful references. Every other object reference the game's scripts
// expose is a blank placeholder named after its field (missing art), and lists and arrays are
// never null, as Unity's serializer leaves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Fill
{
    static readonly Assembly game = typeof(Player).Assembly;

    /// <summary>
    /// Fills the still-null references of every game component in root's hierarchy. Fields named
    /// in skip stay null (the scripts create or find those themselves when they are null).
    /// GameObject placeholders start inactive, as a popup or effect the scripts switch on;
    /// component placeholders are active. References to other game scripts and to network views
    /// are the builder's business and are never invented here.
    /// </summary>
    public static void Apply(GameObject root, params string[] skip)
    {
        List<Component> comps = new List<Component>();
        Collect(root.transform, comps);
        foreach (Component c in comps)
        {
            for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || Array.IndexOf(skip, f.Name) >= 0)
                        continue;
                    FillField(c, f);
                }
            }
        }
    }

    static void Collect(Transform t, List<Component> comps)
    {
        foreach (MonoBehaviour b in Host.Components<MonoBehaviour>(t.gameObject))
            comps.Add(b);
        for (int i = 0; i < t.childCount; i++)
            Collect(t.GetChild(i), comps);
    }

    static void FillField(Component c, FieldInfo f)
    {
        Type ft = f.FieldType;
        object value = f.GetValue(c);
        if (ft == typeof(string))
        {
            if (value == null)
                f.SetValue(c, string.Empty);
        }
        else if (ft.IsArray)
        {
            Type et = ft.GetElementType();
            Array a = (Array)value;
            if (a == null && Serialized(et))
                f.SetValue(c, Array.CreateInstance(et, 0));
            else if (a == null)
                return;
            else if (Fillable(et))
                for (int i = 0; i < a.Length; i++)
                    if (IsNull(a.GetValue(i)))
                        a.SetValue(Make(c, f.Name + "[" + i + "]", et), i);
        }
        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
        {
            if (value == null && Serialized(ft.GetGenericArguments()[0]))
                f.SetValue(c, Activator.CreateInstance(ft));
        }
        else if (Fillable(ft) && IsNull(value))
        {
            f.SetValue(c, Make(c, f.Name, ft));
        }
    }

    // Unity serializes no list of lists and no jagged array: those stay null.
    static bool Serialized(Type element)
    {
        return !element.IsArray && !element.IsGenericType;
    }

    static bool IsNull(object o)
    {
        return o == null || (o is UnityEngine.Object && !(UnityEngine.Object)o);
    }

    static bool Fillable(Type t)
    {
        if (t == typeof(GameObject))
            return true;
        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.Assembly == game)
            return false;
        return t.Namespace == null || !t.Namespace.StartsWith("Photon");
    }

    static object Make(Component owner, string name, Type t)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(owner.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        if (t == typeof(GameObject))
        {
            go.SetActive(false);
            return go;
        }
        if (t == typeof(Transform))
            return go.transform;
        return Host.Add(go, t);
    }
}
