// Stand-in for the Unity engine's MonoBehaviour and coroutines (Coroutine, WaitForSeconds, WaitForSecondsRealtime),
// written from the game's calls. Messages (Awake, Start, Update, ...) are found by name, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableCalled, started;
        internal int coroutineCount;

        /// <summary>Runs the routine now up to its first yield, then once a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object result = Messages.Invoke(this, m, value == null ? new object[0] : new object[] { value });
            return EngineHost.StartCoroutine(this, result as IEnumerator, methodName);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) EngineHost.StopCoroutine(routine); }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineHost.coroutines.ToArray()) if (c.owner == this && c.method == methodName) EngineHost.StopCoroutine(c);
        }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine; yield it to wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int lastFrame;   // the frame it last ran in (runs at most once a frame)
        internal double resumeScaled = double.NegativeInfinity, resumeReal = double.NegativeInfinity;
        internal Coroutine waitFor;
        internal Coroutine() { }
    }

    /// <summary>Waits in scaled game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits in unscaled time.</summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    /// <summary>Finds and calls messages by name: the most derived declaration, private ones included.</summary>
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!cache.TryGetValue(type, out byName)) { byName = new Dictionary<string, MethodInfo>(); cache[type] = byName; }
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (found == null || m.GetParameters().Length < found.GetParameters().Length) found = m;
                }
            }
            byName[name] = found;
            return found;
        }

        /// <summary>Sends a message; an exception is printed as Unity's console would and does not escape.</summary>
        internal static object Send(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            object result = Invoke(mb, m, args);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && mb.IsAlive && mb.gameObject.activeInHierarchy) EngineHost.StartCoroutine(mb, routine, name);
            return result;
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] a = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                if (args != null && i < args.Length) a[i] = args[i];
                else if (ps[i].HasDefaultValue) a[i] = ps[i].DefaultValue;
                else if (ps[i].ParameterType.IsValueType) a[i] = Activator.CreateInstance(ps[i].ParameterType);
            }
            try { return m.Invoke(mb, a); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb.GetType().Name + "." + m.Name); }
            catch (ArgumentException e) { Debug.LogException(e, mb.GetType().Name + "." + m.Name); }
            return null;
        }
    }
}
