// Stand-in for the Unity engine's player loop, scenes, prefabs and Resources, written from the game's calls.
// EngineHost is the host-facing side: the host registers scene builders and prefabs and runs fixed 0.02 s steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float StepSeconds = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();
        static string pendingScene;
        static int building;
        internal static string activeScene = "";
        internal static int frame;

        /// <summary>Keys held now; Input.GetKey reads them, GetKeyDown compares with the previous step.</summary>
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        // ---------------------------------------------------------------- host API

        /// <summary>SceneManager.LoadScene(name) destroys all but DontDestroyOnLoad objects, then runs build.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>What Resources.Load(path) returns (and PhotonNetwork.Instantiate(path) copies).</summary>
        public static void RegisterPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }

        /// <summary>A template outside the scene: no lifecycle, not found by Find; children made under it belong to it.</summary>
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.template = true;
            return go;
        }

        public static void LoadFirstScene(string name) { LoadSceneNow(name); }

        /// <summary>Live scene objects, active or not (prefab templates and destroyed objects excluded).</summary>
        public static IEnumerable<GameObject> AllObjects
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (GameObject go in objects) if (!go.destroyed && !go.IsTemplate) list.Add(go);
                return list;
            }
        }

        public static void Run(float seconds)
        {
            int steps = (int)Math.Round(seconds / StepSeconds);
            for (int i = 0; i < steps && !QuitRequested; i++) Step();
        }

        /// <summary>One frame: Start, FixedUpdate, triggers, Update, LateUpdate, coroutines, destroys, scene load.</summary>
        public static void Step()
        {
            frame++;
            Time.Advance();
            keysDown = new HashSet<KeyCode>(HeldKeys); keysDown.ExceptWith(keysBefore);
            keysBefore = new HashSet<KeyCode>(HeldKeys);

            RunStarts();
            // Each step runs exactly one FixedUpdate pass ahead of Update, because the frame and
            // the fixed step are both 0.02 s; Unity may run no FixedUpdate or several in a frame,
            // depending on the time that has passed.
            SendEach("FixedUpdate");
            Triggers();
            RunStarts();
            SendEach("Update");
            SendEach("LateUpdate");
            // Coroutines resume after LateUpdate here. Unity resumes those that yield null or
            // WaitForSeconds after Update and before LateUpdate, so here a LateUpdate sees their
            // effects one step later than in Unity.
            RunCoroutines();
            ProcessDestroys(false);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        /// <summary>Sends a message to every behaviour on active objects (OnApplicationPause, OnApplicationQuit).</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && mb.IsAlive && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, args);
        }

        /// <summary>Sends a message to the behaviours of one active object (as SendMessage does).</summary>
        public static void Send(GameObject go, string message, params object[] args)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null) && mb.awoken && mb.IsAlive && go.activeInHierarchy) Messages.Send(mb, message, args);
            }
        }

        /// <summary>Forgets everything (objects, prefabs, scenes, keys, time, PlayerPrefs cache) for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            scenes.Clear(); prefabs.Clear(); contacts.Clear();
            pendingScene = null; building = 0; activeScene = ""; frame = 0;
            HeldKeys.Clear(); keysBefore.Clear(); keysDown.Clear();
            QuitRequested = false;
            Time.Reset();
            PlayerPrefs.Forget();
            Social.Reset();
            Photon.Pun.PhotonNetwork.Reset();
        }

        // ---------------------------------------------------------------- scenes, prefabs, lookup

        internal static void RequestScene(string name) { pendingScene = name; }

        static void LoadSceneNow(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && ReferenceEquals(go.transform.parentT, null) && !go.template && !go.keep) DestroyNow(go);
            activeScene = name;
            building++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e, "scene " + name); }
            finally { building--; }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && ReferenceEquals(go.transform.parentT, null)) Reconcile(go);
        }

        internal static Object LoadResource(string path, Type type)
        {
            GameObject prefab;
            // Asking a registered prefab for a component type gives null here, whereas Unity's
            // Resources.Load returns that component from the prefab's root object.
            if (prefabs.TryGetValue(path, out prefab) && prefab && type.IsAssignableFrom(typeof(GameObject))) return prefab;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string found = null;
            if (File.Exists(file + ".txt")) found = file + ".txt";
            else if (File.Exists(file)) found = file;
            else
            {
                string dir = Path.GetDirectoryName(file);
                if (Directory.Exists(dir))
                {
                    string[] matches = Directory.GetFiles(dir, Path.GetFileName(file) + ".*");
                    Array.Sort(matches, StringComparer.Ordinal);
                    if (matches.Length > 0) found = matches[0];
                }
            }
            if (found == null) return null;
            TextAsset asset = new TextAsset(File.ReadAllText(found));
            asset.name = Path.GetFileNameWithoutExtension(found);
            return asset;
        }

        internal static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
            foreach (GameObject go in objects)
            {
                if (go.destroyed || go.IsTemplate || !go.activeInHierarchy) continue;
                if (parts.Length == 1 && go.name == name) return go;
                if (parts.Length == 2 && go.name == parts[0] && ReferenceEquals(go.transform.parentT, null))
                {
                    Transform t = go.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        // ---------------------------------------------------------------- lifecycle

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            if (c is Collider2D) colliders.Add((Collider2D)c);
        }

        /// <summary>Brings every behaviour under go in line with its active/enabled state (Awake, OnEnable, OnDisable).</summary>
        internal static void Reconcile(GameObject go)
        {
            if (building > 0 || go.destroyed || go.IsTemplate) return;
            ReconcileTree(go.transform);
        }

        static void ReconcileTree(Transform t)
        {
            GameObject go = t.gameObject;
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null)) ReconcileOne(mb);
            }
            if (!go.activeInHierarchy)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour && ((MonoBehaviour)c).coroutineCount > 0) StopCoroutines((MonoBehaviour)c);
            foreach (Transform child in t.children.ToArray()) ReconcileTree(child);
        }

        internal static void ReconcileOne(MonoBehaviour mb)
        {
            if (building > 0 || mb.destroyed) return;
            GameObject go = mb.gameObject;
            if (ReferenceEquals(go, null) || go.destroyed || go.IsTemplate) return;
            bool active = go.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake", null);
                active = go.activeInHierarchy && !mb.destroyed;
            }
            bool want = active && mb.enabledFlag && !mb.destroyed;
            if (want && !mb.enableCalled) { mb.enableCalled = true; Messages.Send(mb, "OnEnable", null); }
            else if (!want && mb.enableCalled) { mb.enableCalled = false; Messages.Send(mb, "OnDisable", null); }
        }

        static void RunStarts()
        {
            // Start calls cascade for at most ten passes per call, so a behaviour first enabled
            // during the tenth pass gets its Start only at the next RunStarts; Unity has no such
            // limit.
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.enableCalled || !mb.IsAlive) continue;
                    mb.started = true;
                    any = true;
                    Messages.Send(mb, "Start", null);
                }
                if (!any) return;
            }
        }

        static void SendEach(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || !mb.enableCalled || !mb.IsAlive) continue;
                if (Messages.Find(mb.GetType(), message) != null) Messages.Send(mb, message, null);
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.IsAlive || !owner.gameObject.activeInHierarchy || owner.gameObject.IsTemplate)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner; co.method = method;
            co.stack.Push(routine);
            coroutines.Add(co);
            owner.coroutineCount++;
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co.done) return;
            co.done = true;
            co.owner.coroutineCount--;
            coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (ReferenceEquals(co.owner, mb)) StopCoroutine(co);
        }

        /// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
        static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            co.resumeScaled = co.resumeReal = double.NegativeInfinity;
            co.waitFor = null;
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner.GetType().Name + " coroutine");
                    StopCoroutine(co);
                    return;
                }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds) { co.resumeScaled = Time.timeD + ((WaitForSeconds)y).seconds; return; }
                if (y is WaitForSecondsRealtime) { co.resumeReal = Time.unscaledD + ((WaitForSecondsRealtime)y).waitTime; return; }
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                if (y is Coroutine) { if (!((Coroutine)y).done) co.waitFor = (Coroutine)y; return; }
                return; // null or anything else: next frame
            }
        }

        static void Finish(Coroutine co)
        {
            StopCoroutine(co);
            foreach (Coroutine other in coroutines.ToArray())
                if (other.waitFor == co && !other.done && other.lastFrame != frame) Advance(other);
        }

        static void RunCoroutines()
        {
            const double eps = 1e-5;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == frame) continue;
                if (!co.owner.IsAlive || !co.owner.gameObject.activeInHierarchy) { StopCoroutine(co); continue; }
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (Time.timeD + eps < co.resumeScaled || Time.unscaledD + eps < co.resumeReal) continue;
                Advance(co);
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
        }

        static void ProcessDestroys(bool all)
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = new List<Object>();
                for (int i = pendingDestroy.Count - 1; i >= 0; i--)
                {
                    if (all || pendingDestroy[i].Value <= Time.timeD + 1e-5) { due.Insert(0, pendingDestroy[i].Key); pendingDestroy.RemoveAt(i); }
                }
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null))
            {
                go.transform.Link(null);
                DestroyTree(go.transform);
                return;
            }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            Component c = obj as Component;
            if (!ReferenceEquals(c, null))
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null)) EndBehaviour(mb);
                c.destroyed = true;
                if (!ReferenceEquals(c.go, null)) c.go.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void EndBehaviour(MonoBehaviour mb)
        {
            if (mb.enableCalled) { mb.enableCalled = false; Messages.Send(mb, "OnDisable", null); }
            StopCoroutines(mb);
            if (mb.awoken) Messages.Send(mb, "OnDestroy", null);
            StopCoroutines(mb);
        }

        static void DestroyTree(Transform t)
        {
            GameObject go = t.gameObject;
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) EndBehaviour((MonoBehaviour)c);
            foreach (Transform child in t.children.ToArray()) DestroyTree(child);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        // ---------------------------------------------------------------- Instantiate

        /// <summary>Deep copy of a GameObject hierarchy (or of a component's object), references inside re-pointed.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject rootOriginal = original as GameObject;
            if (ReferenceEquals(rootOriginal, null) && original is Component) rootOriginal = ((Component)original).gameObject;
            if (ReferenceEquals(rootOriginal, null))
            {
                // An object that is not a GameObject or component, such as a ScriptableObject,
                // gets a shallow MemberwiseClone here, so its lists, arrays and other references
                // stay shared with the original, unlike Unity's serialized copy.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.instanceId = new Object().instanceId;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component[]> pairs = new List<Component[]>();
            GameObject root = CopyTree(rootOriginal.transform, null, map, pairs);
            root.name = rootOriginal.name + "(Clone)";
            foreach (Component[] p in pairs) CopyFields(p[0], p[1], map);

            Transform rt = root.transform;
            if (!ReferenceEquals(parent, null) && parent) rt.Link(parent);
            if (hasPose) { rt.position = pos; rt.rotation = rot; }
            else if (worldStays && rt.parentT != null)
            {
                Transform ot = rootOriginal.transform;
                rt.position = ot.position; rt.rotation = ot.rotation;
            }
            Reconcile(root);
            object result;
            return map.TryGetValue(original, out result) ? (Object)result : root;
        }

        static GameObject CopyTree(Transform ot, Transform parentCopy, Dictionary<object, object> map, List<Component[]> pairs)
        {
            GameObject og = ot.gameObject;
            GameObject cg = new GameObject(og.name);
            cg.layer = og.layer; cg.tag = og.tag; cg.activeFlag = og.activeFlag;
            Transform ct = cg.transform;
            ct.localPosition = ot.localPosition; ct.localRotation = ot.localRotation; ct.localScale = ot.localScale;
            if (parentCopy != null) ct.Link(parentCopy);
            map[og] = cg; map[ot] = ct;
            foreach (Component oc in og.components)
            {
                if (oc is Transform || oc.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(oc.GetType(), true);
                Behaviour ob = oc as Behaviour;
                if (!ReferenceEquals(ob, null)) ((Behaviour)cc).enabledFlag = ob.enabledFlag;
                Attach(cg, cc);
                map[oc] = cc;
                pairs.Add(new Component[] { oc, cc });
            }
            foreach (Transform child in ot.children) CopyTree(child, ct, map, pairs);
            return cg;
        }

        /// <summary>
        /// Copies fields as Unity's serialization would for a prefab: values, strings, object references (re-pointed
        /// into the copy) and arrays/lists (new ones, elements re-pointed) are copied, private ones included; other
        /// references are shared when public or [SerializeField], else left as the new component's constructor made
        /// them; delegates and readonly fields are not copied.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    Type ft = f.FieldType;
                    if (typeof(Delegate).IsAssignableFrom(ft)) continue;
                    object v = f.GetValue(from);
                    if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsArray || IsList(ft))
                        f.SetValue(to, MapValue(v, map));
                    else if (f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), true) : f.IsDefined(typeof(SerializeField), true))
                        f.SetValue(to, v);
                }
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static object MapValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Array arr = v as Array;
            if (arr != null)
            {
                if (arr.Rank != 1) return arr.Clone();
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(MapValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (IsList(v.GetType()))
            {
                IList list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) list.Add(MapValue(e, map));
                return list;
            }
            return v;
        }

        // ---------------------------------------------------------------- 2D triggers

        /// <summary>
        /// Overlapping enabled circles on active objects send OnTriggerEnter2D/Stay2D/Exit2D to both objects (every
        /// collider counts as a trigger, as DESIGN.md has it; a circle and one under it in the same hierarchy do not meet,
        /// as colliders of one body do not).
        /// </summary>
        static void Triggers()
        {
            // No Rigidbody2D is needed here, whereas Unity sends trigger messages only when at
            // least one of the two colliders has one attached.
            List<CircleCollider2D> live = new List<CircleCollider2D>();
            foreach (Collider2D c in colliders)
            {
                CircleCollider2D cc = c as CircleCollider2D;
                if (!ReferenceEquals(cc, null) && cc.enabledFlag && cc.IsAlive && !cc.gameObject.IsTemplate && cc.gameObject.activeInHierarchy) live.Add(cc);
            }
            int n = live.Count;
            Vector3[] centre = new Vector3[n];
            float[] radius = new float[n];
            for (int i = 0; i < n; i++)
            {
                Transform t = live[i].transform;
                centre[i] = t.TransformPoint(live[i].offset);
                Vector3 s = t.lossyScale;
                radius[i] = live[i].radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
            Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    CircleCollider2D a = live[i], b = live[j];
                    Transform ta = a.transform, tb = b.transform;
                    if (ta.IsChildOf(tb) || tb.IsChildOf(ta)) continue;
                    float dx = centre[i].x - centre[j].x, dy = centre[i].y - centre[j].y, r = radius[i] + radius[j];
                    if (dx * dx + dy * dy >= r * r) continue;
                    int ia = Math.Min(a.instanceId, b.instanceId), ib = Math.Max(a.instanceId, b.instanceId);
                    now[((long)ia << 32) | (uint)ib] = new Collider2D[] { a, b };
                }
            }
            Dictionary<long, Collider2D[]> before = contacts;
            contacts = now;
            foreach (KeyValuePair<long, Collider2D[]> p in now)
            {
                string message = before.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                SendTrigger(p.Value[0], p.Value[1], message);
                SendTrigger(p.Value[1], p.Value[0], message);
            }
            foreach (KeyValuePair<long, Collider2D[]> p in before)
            {
                if (now.ContainsKey(p.Key)) continue;
                SendTrigger(p.Value[0], p.Value[1], "OnTriggerExit2D");
                SendTrigger(p.Value[1], p.Value[0], "OnTriggerExit2D");
            }
        }

        static void SendTrigger(Collider2D self, Collider2D other, string message)
        {
            GameObject go = self.gameObject;
            if (ReferenceEquals(go, null) || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null) && mb.awoken && mb.IsAlive && go.activeInHierarchy) Messages.Send(mb, message, new object[] { other });
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class TextAsset : Object
    {
        readonly string content;
        internal TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }

    /// <summary>Prefabs the host registered, else text files under Resources/ in the output folder.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.LoadResource(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return EngineHost.LoadResource(path, typeof(T)) as T; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only the name is carried; Unity's Scene also gives buildIndex, path and isLoaded.
    /// </summary>
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the current step (all but DontDestroyOnLoad objects are destroyed).</summary>
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene(EngineHost.activeScene); }
    }
}
