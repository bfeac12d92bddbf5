// Plain stand-in for the Unity engine: the frame loop that the example drives. It runs the
// scripts' messages, coroutines, invokes, physics, navigation, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float waitUntil;
        internal bool waitFixed, done;
        internal Coroutine child;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>The frame loop of the stand-in engine. The example calls Step once per frame.</summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;
        internal static int loading;

        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        internal static void Register(GameObject go)
        {
            go.awoken = loading == 0;
            objects.Add(go);
        }

        /// <summary>Runs scene-building code; objects made inside it wake up together at the end.</summary>
        public static void Build(Action build)
        {
            loading++;
            int first = objects.Count;
            try { build(); }
            finally { loading--; }
            if (loading > 0) return;
            var made = objects.Skip(first).ToList();
            foreach (GameObject go in made) go.awoken = true;
            foreach (GameObject go in made) if (go.transform.parent == null || !made.Contains(go.transform.parent.gameObject)) Activate(go);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }
        static MethodInfo FindMethodWithArgument(Type type, string name)
        {
            if (methods.TryGetValue((type, name + "(arg)"), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == 1) { found = m; break; }
            methods[(type, name + "(arg)")] = found;
            return found;
        }

        internal static void Send(Component c, string message, object argument = null)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            MethodInfo m = argument == null ? FindMethod(c.GetType(), message) : FindMethodWithArgument(c.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator e && message == "Start") StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
            pendingStart.Add(mb);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.awoken || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Send(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList()) if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.awoken) return;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Send(mb, "OnDisable");
            foreach (Transform child in go.transform.children.ToList()) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add((obj, Time.time + delay)); }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                if (c is MonoBehaviour) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.components) { if (c is MonoBehaviour mb && mb.awoken) Send(c, "OnDestroy"); c.destroyed = true; }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { co.done = true; coroutines.Remove(co); }
        }
        static void Advance(Coroutine co)
        {
            co.waitFixed = false;
            co.waitUntil = 0;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
            else if (y is WaitForFixedUpdate) co.waitFixed = true;
            else if (y is Coroutine inner) co.child = inner;
            else if (y is IEnumerator nested) co.child = StartCoroutine(co.owner, nested, null);
        }
        static void RunCoroutines(bool fixedPhase)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (co.waitFixed != fixedPhase) continue;
                if (co.child != null) { if (!co.child.done) continue; co.child = null; }
                if (!fixedPhase && co.waitUntil > Time.time) continue;
                Advance(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time) { invokes.Add((mb, method, Time.time + time)); }
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (!inv.mb) { invokes.Remove(inv); continue; }
                if (inv.at > Time.time) continue;
                invokes.Remove(inv);
                Send(inv.mb, inv.method);
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) yield return mb;
            }
        }
        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live()) if (mb.started) Send(mb, message);
        }
        static void RunStarts()
        {
            foreach (MonoBehaviour mb in pendingStart.ToList())
            {
                if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                if (!mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                pendingStart.Remove(mb);
                mb.started = true;
                Send(mb, "Start");
            }
        }

        /// <summary>Runs one frame of deltaTime seconds (unscaled).</summary>
        public static void Step(float deltaTime)
        {
            Input.BeginFrame();
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // Nothing caps the catch-up here: a long frame runs as many fixed steps as fit, e.g.
            // about 25 for 0.5 seconds at 0.02, whereas Unity limits a frame's deltaTime by
            // Time.maximumDeltaTime.
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                // Only deltaTime is switched during the fixed steps: Time.time keeps last frame's
                // value until it advances below, while Unity's Time.time inside FixedUpdate
                // returns fixedTime.
                Time.deltaTime = Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunCoroutines(true);
                Time.deltaTime = frameDelta;
            }
            Time.time += Time.deltaTime;
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            AI.NavMesh.Step(Time.deltaTime);
            Broadcast("LateUpdate");
            GUI.labels.Clear();
            // OnGUI runs once per frame here; Unity calls it for each GUI event, at least for
            // layout and repaint.
            Broadcast("OnGUI");
            Time.frameCount++;
            foreach (var d in destroys.ToList())
                if (d.at <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
            SceneManagement.SceneManager.EndOfFrame();
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
        }

        /// <summary>Drops every object, timer and static state; tests start from here.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            fixedAccumulator = 0; loading = 0;
            Time.Reset(); Input.Reset(); Physics.Reset(); SceneManagement.SceneManager.Reset();
            Screen.Reset(); QualitySettings.level = 0;
            GUI.labels.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = fixedTime = 0; timeScale = 1; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception); }
        /// <summary>
        /// Draws nothing in this stub; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
