// Part of the start (stands in for the Unity player): the input a player gives, one command a line.
//   wait S | call Component Method [arg...] | press Name | key KeyCode S | move Name X Y | show | is Name
//   | pause | resume | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Commands keeps no state of its own: every name or type lookup walks EngineHost.AllObjects
/// afresh, so an answer reflects whatever is live at that moment. Every reply and error goes to the
/// writer it is given.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command line. Returns false when it was quit.</summary>
    public static bool Run(string line, TextWriter o)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty pieces
        // that runs of spaces leave. So "  press   btn_Main " gives ["press", "btn_Main"], and a
        // blank line gives no words and is skipped.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return true;
        // Any exception a command raises is printed through Report and the session goes on,
        // including a FormatException from a malformed number. Only "quit" returns false.
        try
        {
            switch (w[0])
            {
                case "quit":
                    return false;
                // Need checks only a minimum word count, so extra words are ignored: "wait 2 x"
                // behaves as "wait 2".
                case "wait":
                    if (Need(w, 2, o)) EngineHost.Run(Number(w[1]));
                    break;
                case "key":
                    if (Need(w, 3, o)) Key(w[1], Number(w[2]), o);
                    break;
                case "press":
                    if (Need(w, 2, o)) Press(w[1], o);
                    break;
                case "move":
                    if (Need(w, 4, o)) Move(w[1], Number(w[2]), Number(w[3]), o);
                    break;
                case "show":
                    Show(o);
                    break;
                // The answer is activeInHierarchy, so a child whose own flag is on but whose
                // parent is switched off prints False.
                case "is":
                    if (Need(w, 2, o))
                    {
                        GameObject go = Find(w[1]);
                        o.WriteLine(go == null ? "no object named " + w[1] : w[1] + ": " + go.activeInHierarchy);
                    }
                    break;
                // Three words are required: the command, the component type and the method. Any
                // words after those become the method's arguments inside Call.
                case "call":
                    if (Need(w, 3, o)) Call(w[1], w[2], w, o);
                    break;
                // Both words send the same message to every script. Only the flag differs: true
                // for pause, false for resume.
                case "pause":
                case "resume":
                    // The phone sending the game to the background and back.
                    EngineHost.SendToAll("OnApplicationPause", w[0] == "pause");
                    break;
                default:
                    o.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Report(e, o);
        }
        return true;
    }

    static bool Need(string[] w, int n, TextWriter o)
    {
        if (w.Length >= n)
            return true;
        // The usage hint is chosen from the command word. Commands not named in the chain, such as
        // press and is, get " Name".
        o.WriteLine("usage: " + w[0] + (w[0] == "wait" ? " S" : w[0] == "key" ? " KeyCode S" : w[0] == "move" ? " Name X Y" : w[0] == "call" ? " Component Method [arg...]" : " Name"));
        return false;
    }

    static float Number(string s)
    {
        // InvariantCulture makes "0.5" mean one half whatever the machine's locale. Text that is
        // not a number throws, and Run's catch reports it.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>A live object by name, an active one first.</summary>
    public static GameObject Find(string name)
    {
        // Find returns the first active object with the name in AllObjects order. Failing that, it
        // returns the first inactive one, and null if no object has the name. With two objects
        // named "btn_Close", the one in the open popup wins over one in a switched-off popup.
        GameObject found = null;
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (go.name != name)
                continue;
            if (go.activeInHierarchy)
                return go;
            if (found == null)
                found = go;
        }
        return found;
    }

    static void Key(string name, float seconds, TextWriter o)
    {
        KeyCode key;
        // This Enum.TryParse overload is case-sensitive, so "Space" parses and "space" is reported
        // as no key. A numeric string is also accepted as a key value.
        if (!Enum.TryParse(name, out key))
        {
            o.WriteLine("no key named " + name);
            return;
        }
        EngineHost.HeldKeys.Add(key);
        // The finally releases the key even when a script throws during the run, so a failed
        // command never leaves a key held for the commands after it.
        try
        {
            EngineHost.Run(seconds);
        }
        finally
        {
            EngineHost.HeldKeys.Remove(key);
        }
        // One frame with the key up, so that a next press is seen as one.
        EngineHost.Step();
    }

    static void Press(string name, TextWriter o)
    {
        GameObject go = Find(name);
        if (go == null)
            o.WriteLine("no object named " + name);
        else if (!go.activeInHierarchy)
            o.WriteLine(name + " is not active");
        else
        {
            // A tap is read during a frame, after the Start of what that frame shows (NGUI reads
            // input in UICamera's Update), so a button that just appeared has started.
            EngineHost.Step();
            // Press down, press up, then click, in that order. OnClickCall acts on the final
            // OnClick, and it does nothing there if the object's UIButton is disabled.
            EngineHost.Send(go, "OnPress", true);
            EngineHost.Send(go, "OnPress", false);
            EngineHost.Send(go, "OnClick");
        }
    }

    static void Move(string name, float x, float y, TextWriter o)
    {
        GameObject go = Find(name);
        if (go == null)
            o.WriteLine("no object named " + name);
        else
            go.transform.localPosition = new Vector3(x, y, go.transform.localPosition.z);
    }

    static void Show(TextWriter o)
    {
        // Roots are gathered before any printing. Only enabled labels on active objects are
        // printed, each under its slash-joined path, for example "UI Root/Top/txt_IP: 0".
        List<GameObject> roots = new List<GameObject>();
        foreach (GameObject go in EngineHost.AllObjects)
            if (go.transform.parent == null)
                roots.Add(go);
        foreach (GameObject root in roots)
            ShowTree(root.transform, root.name, o);
    }

    static void ShowTree(Transform t, string path, TextWriter o)
    {
        // An inactive object hides its whole subtree, so this returns before its children are
        // visited.
        if (!t.gameObject.activeInHierarchy)
            return;
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && label.enabled)
            o.WriteLine(path + ": " + (label.text ?? "").Replace("\r", "").Replace("\n", "\\n"));
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            ShowTree(c, path + "/" + c.name, o);
        }
    }

    public static Type FindType(string name)
    {
        // The assemblies are searched in this order, so a type from Player's assembly shadows one
        // with the same short name in the engine or UI assemblies. Matching on FullName lets a
        // namespaced type be named exactly.
        Assembly[] order = { typeof(Player).Assembly, typeof(GameObject).Assembly, typeof(UILabel).Assembly, typeof(Commands).Assembly };
        foreach (Assembly a in order)
            foreach (Type t in a.GetTypes())
                if (t.Name == name || t.FullName == name)
                    return t;
        return null;
    }

    /// <summary>
    /// Calls a public method on the active component of that type, as a button's On Click does.
    /// Each argument is converted to its parameter's type: a GameObject or component by object
    /// name, else a number or text.
    /// </summary>
    static void Call(string typeName, string method, string[] w, TextWriter o)
    {
        Type type = FindType(typeName);
        if (type == null)
        {
            o.WriteLine("no component named " + typeName);
            return;
        }
        // These are the words after the method name: "call UIManager PopupClose Exit_Popup" gives
        // ["Exit_Popup"].
        string[] args = new string[w.Length - 3];
        Array.Copy(w, 3, args, 0, args.Length);

        MethodInfo chosen = null;
        object[] values = null;
        string problem = null;
        // Overloads with the name are tried in reflection order, and the first one whose count
        // fits and whose arguments all convert is used. If none fits, problem holds the last
        // object-lookup failure, or the generic message when there was none.
        foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            if (m.Name != method)
                continue;
            ParameterInfo[] ps = m.GetParameters();
            int required = 0;
            foreach (ParameterInfo p in ps)
                if (!p.IsOptional) required++;
            // Optional parameters widen the accepted count: for (int a, bool b = false), one or
            // two arguments fit, and a missing b takes its default below.
            if (args.Length < required || args.Length > ps.Length)
                continue;
            object[] v = new object[ps.Length];
            bool ok = true;
            for (int i = 0; i < ps.Length && ok; i++)
            {
                if (i >= args.Length)
                    v[i] = ps[i].DefaultValue;
                else
                    ok = Convert(args[i], ps[i].ParameterType, out v[i], ref problem);
            }
            if (ok)
            {
                chosen = m;
                values = v;
                break;
            }
        }
        if (chosen == null)
        {
            o.WriteLine(problem ?? ("no method " + typeName + "." + method + " taking " + args.Length + " argument(s)"));
            return;
        }

        // The target is looked up after an overload is chosen, so a wrong method name or argument
        // is reported even when no such component is active.
        Component target = ActiveComponent(type);
        if (target == null)
        {
            o.WriteLine("no active " + typeName);
            return;
        }
        try
        {
            chosen.Invoke(target, values);
        }
        catch (TargetInvocationException e)
        {
            // Invoke wraps whatever the game method throws, so the inner exception is reported
            // instead of the reflection wrapper.
            Report(e.InnerException, o);
        }
    }

    static Component ActiveComponent(Type type)
    {
        // Only Component types can be looked up, so a plain class yields "no active". Inactive
        // objects are skipped. An enabled Behaviour, or a component with no enabled flag, is
        // returned at once. A disabled Behaviour is kept only as a fallback.
        if (!typeof(Component).IsAssignableFrom(type))
            return null;
        Component fallback = null;
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (!go.activeInHierarchy)
                continue;
            Component c = Host.Get(go, type);
            if (c == null)
                continue;
            Behaviour b = c as Behaviour;
            if (b == null || b.enabled)
                return c;
            if (fallback == null)
                fallback = c;
        }
        return fallback;
    }

    static bool Convert(string arg, Type t, out object value, ref string problem)
    {
        value = null;
        // Objects and components are looked up by object name, and only these lookups set problem.
        // A failed number, bool or enum leaves problem as it was.
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
        {
            GameObject go = Find(arg);
            if (go == null)
            {
                problem = "no object named " + arg;
                return false;
            }
            if (t == typeof(GameObject))
                value = go;
            else
            {
                value = Host.Get(go, t);
                if (value == null)
                {
                    problem = arg + " has no " + t.Name;
                    return false;
                }
            }
            return true;
        }
        if (t == typeof(string))
        {
            value = arg;
            return true;
        }
        if (t.IsEnum)
        {
            // Unlike the key command, enum arguments ignore case: "ezreal" matches Ezreal.
            try { value = Enum.Parse(t, arg, true); return true; }
            catch (ArgumentException) { return false; }
        }
        if (t == typeof(bool))
        {
            bool b;
            if (bool.TryParse(arg, out b)) { value = b; return true; }
            // Besides "true" and "false" in any case, "1" and "0" are taken as true and false.
            if (arg == "0" || arg == "1") { value = arg == "1"; return true; }
            return false;
        }
        if (t == typeof(int) || t == typeof(long) || t == typeof(float) || t == typeof(double))
        {
            double d;
            if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return false;
            // Integers are parsed as double first and must then be whole: "3" converts to an int,
            // while "3.5" is rejected for int but accepted for float. A whole value beyond the
            // target type's range throws inside ChangeType, and Run reports it.
            if ((t == typeof(int) || t == typeof(long)) && d != Math.Floor(d))
                return false;
            value = System.Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
            return true;
        }
        return false;
    }

    /// <summary>Prints an exception as Unity's console does: type, message and where it came from.</summary>
    public static void Report(Exception e, TextWriter o)
    {
        // Nested invocation wrappers are peeled down to the innermost cause. Only the first stack
        // line is printed, with its trailing "\r" trimmed.
        while (e is TargetInvocationException && e.InnerException != null)
            e = e.InnerException;
        o.WriteLine(e.GetType().Name + ": " + e.Message);
        if (e.StackTrace != null)
        {
            string[] frames = e.StackTrace.Split('\n');
            o.WriteLine(frames[0].TrimEnd());
        }
    }
}
