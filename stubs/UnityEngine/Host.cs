// Stand-in for the Unity engine's player loop: scene loads, engine messages in Unity's order,
// coroutines, Invoke, deferred Destroy and Instantiate. The host (example, tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame;
        internal int frame;
        internal float until = -1f;
    }

    /// <summary>The host's side of the engine: what Unity itself would do around the scripts.</summary>
    public static class Host
    {
        /// <summary>
        /// Every frame advances exactly this much, times Time.timeScale, so a run repeats the same
        /// way; in Unity the frame time varies with the device and its load.
        /// </summary>
        public const float FrameTime = 0.02f;
        public static bool Echo = true;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static int building, frame;
        static bool endOfFrame;
        static float fixedTime;
        internal static bool inFixedUpdate;
        internal static string pendingScene;
        internal static SceneManagement.Scene activeScene;

        /// <summary>A new play session: no objects, no saved data, time at 0, scripts' statics cleared.</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
            keysDown.Clear(); keysPressed.Clear(); Logs.Clear(); OpenedUrls.Clear();
            QuitRequested = false; pendingScene = null; activeScene = default(SceneManagement.Scene);
            building = 0; frame = 0; fixedTime = 0f;
            Time.time = 0f; Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Assembly-CSharp"))
                foreach (var t in asm.GetTypes().Where(t => !t.ContainsGenericParameters))
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
        }

        /// <summary>Registers the builder that lays out a scene's objects, as a scene file would.</summary>
        public static void Scene(string name, Action build) { scenes[name] = (scenes.Count, build); }

        /// <summary>Builds objects as a loaded scene: Awake and OnEnable run once all are in place.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0)
                foreach (var go in Live().ToList()) WakeTree(go);
        }

        /// <summary>Holds the object as a prefab asset: no messages, no Find; its copies are live.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (var g in Tree(go)) g.asset = true;
            return go;
        }

        /// <summary>The key is down during the next frame.</summary>
        public static void Press(KeyCode key) { keysPressed.Add(key); }

        public static void Run(float seconds) { Step((int)Math.Ceiling(seconds / FrameTime - 0.001f)); }

        public static void Step(int frames = 1)
        {
            for (int n = 0; n < frames; n++) StepFrame();
        }

        static void StepFrame()
        {
            frame++;
            keysDown.Clear(); keysDown.UnionWith(keysPressed); keysPressed.Clear();
            Time.deltaTime = FrameTime * Time.timeScale;
            foreach (var mb in Running()) if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }

            fixedTime += FrameTime * Time.timeScale;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixedUpdate = true;
                try { foreach (var mb in Running()) if (mb.started && Runs(mb)) Call(mb, "FixedUpdate"); }
                finally { inFixedUpdate = false; }
            }

            Time.time += FrameTime * Time.timeScale;
            foreach (var mb in Running()) if (mb.started && Runs(mb)) Call(mb, "Update");
            foreach (var go in Live().ToList())
                if (go.activeInHierarchy)
                    foreach (var agent in go.components.OfType<AI.NavMeshAgent>().ToList()) agent.Move(Time.deltaTime);

            foreach (var c in coroutines.ToList())
                if (!c.done && !c.endOfFrame && (c.until >= 0f ? Time.time >= c.until - 1e-4f : c.frame < frame)) Advance(c);
            foreach (var inv in invokes.ToList())
                if (Time.time >= inv.at - 1e-4f)
                {
                    invokes.Remove(inv);
                    if (inv.owner) Call(inv.owner, inv.method);
                }

            endOfFrame = true;
            try { foreach (var c in coroutines.ToList()) if (!c.done && c.endOfFrame && c.frame <= frame) Advance(c); }
            finally { endOfFrame = false; }
            coroutines.RemoveAll(c => c.done);

            foreach (var d in destroys.ToList())
                if (Time.time >= d.at - 1e-4f) { destroys.Remove(d); if (d.obj) DestroyNow(d.obj); }

            if (pendingScene != null) LoadPending();
        }

        static void LoadPending()
        {
            var name = pendingScene;
            pendingScene = null;
            // A scene that was never registered only writes a plain log line and the current scene
            // stays loaded; Unity reports this case as an error.
            if (!scenes.TryGetValue(name, out var scene)) { Debug.Log("Scene '" + name + "' couldn't be loaded"); return; }
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) DestroyNow(go);
            activeScene = new SceneManagement.Scene { name = name, buildIndex = scene.index };
            Debug.Log("[scene] " + name + " loaded");
            Build(scene.build);
        }

        internal static string SceneName(int index) { return scenes.FirstOrDefault(s => s.Value.index == index).Key; }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.asset); }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }

        static List<MonoBehaviour> Running()
        {
            return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Runs(MonoBehaviour mb) { return mb && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static bool Awake(GameObject go) { return building == 0 && !go.asset && go.activeInHierarchy; }

        internal static void Wake(Component c)
        {
            var mb = c as MonoBehaviour;
            if (!mb || mb.awoken) return;
            FillSerialized(mb);
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void WakeTree(GameObject root)
        {
            foreach (var go in Tree(root).ToList())
                if (!go.destroyed && !go.asset && go.activeInHierarchy)
                    foreach (var c in go.components.ToList()) Wake(c);
        }

        internal static void ActiveChanged(GameObject go, List<GameObject> wasActive)
        {
            if (building > 0 || go.asset || go.destroyed) return;
            foreach (var g in Tree(go).ToList())
            {
                bool now = g.activeInHierarchy, was = wasActive.Contains(g);
                if (now == was) continue;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now) { if (!mb.awoken) Wake(mb); else if (mb.enabled) Call(mb, "OnEnable"); }
                    else
                    {
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                        StopCoroutines(mb, null);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awoken && building == 0 && mb.gameObject.activeInHierarchy)
                Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls a message by name on the most-derived type that declares it.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            var key = (mb.GetType(), name, arg != null);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).ToList();
                    m = found.FirstOrDefault(x => x.GetParameters().Length == (arg != null ? 1 : 0)) ?? found.FirstOrDefault();
                }
                methods[key] = m;
            }
            if (m == null) return false;
            object result;
            // An exception thrown by a script leaves Step and reaches the host with its original
            // stack trace; Unity would log it and go on calling the other scripts.
            try { result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            if (!c.routine.MoveNext()) { c.done = true; return; }
            c.frame = frame; c.until = -1f; c.endOfFrame = false;
            // Only these two yield types are recognised: any other value, a Coroutine or
            // WaitForFixedUpdate included, resumes on the next frame, whereas Unity waits for a
            // yielded Coroutine to finish and resumes WaitForFixedUpdate after FixedUpdate.
            if (c.routine.Current is WaitForSeconds w) c.until = Time.time + w.seconds;
            else if (c.routine.Current is WaitForEndOfFrame) { c.endOfFrame = true; if (endOfFrame) c.frame++; }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines)
                if (c.owner == owner && (routine == null || c.routine == routine)) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, Time.time + time)); }

        internal static void ScheduleDestroy(Object obj, float t) { destroys.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var tree = Tree(go).ToList();
                foreach (var g in tree)
                    foreach (var c in g.components.ToList()) Unload(c, g.activeInHierarchy);
                go.transform.parent = null;
                foreach (var g in tree) { g.destroyed = true; objects.Remove(g); }
            }
            else if (obj is Component c && !(c is Transform))
            {
                Unload(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
        }

        static void Unload(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken && !c.gameObject.asset)
            {
                if (active && mb.enabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                StopCoroutines(mb, null);
            }
            c.destroyed = true;
        }

        // ---- Instantiate: the whole hierarchy with its serialized fields, references into it remapped.
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(src, map, null);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            copy.name = src.name + "(Clone)";
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            if (building == 0 && copy.activeInHierarchy) WakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            building++;
            try
            {
                var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                dst.tag = src.tag; dst.layer = src.layer; dst.active = src.active;
                dst.transform.parent = parent;
                map[src] = dst; map[src.transform] = dst.transform;
                foreach (var c in src.components.Where(c => !(c is Transform)))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.gameObject = dst;
                    dst.components.Add(n);
                    map[c] = n;
                }
                foreach (var child in src.transform.children.ToList()) CopyTree(child.gameObject, map, dst.transform);
                return dst;
            }
            finally { building--; }
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // In the stub's own assembly every instance field counts as serialized,
                    // private ones included; in script types only public fields and those marked
                    // SerializeField count, as in Unity.
                    if (t.Assembly == typeof(Host).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
        }

        static bool IsDataClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string)
                && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) n.Add(CopyValue(item, map));
                return n;
            }
            if (v != null && IsDataClass(v.GetType()))
            {
                var n = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        /// <summary>As Unity's serializer: null arrays and lists become empty, strings "", data classes new.</summary>
        internal static void FillSerialized(object o, int depth = 0)
        {
            // Filling stops after seven levels of nesting (depths 0 to 6), where Unity's
            // serializer allows a depth of ten.
            if (o == null || depth > 6) return;
            foreach (var f in Serialized(o.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Host).Assembly) continue;
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (t == typeof(string)) v = "";
                    else if (IsDataClass(t)) v = Activator.CreateInstance(t, true);
                    f.SetValue(o, v);
                }
                if (v != null && IsDataClass(v.GetType())) FillSerialized(v, depth + 1);
                else if (v is IList items && !(v is Object))
                    foreach (var item in items) if (item != null && IsDataClass(item.GetType())) FillSerialized(item, depth + 1);
            }
        }
    }
}
