// Stand-in for Unity's player loop, driven by the host (play/ and the tests): the build list of scenes, one frame per
// Step (pending scene load, Start, FixedUpdate in fixed steps with the 2D physics, Update, coroutines, LateUpdate,
// end-of-frame coroutines, destroy queue), the script messages called by name through reflection (private methods
// too), and the application messages. An exception thrown by a script is logged, as Unity's console would show it,
// and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        sealed class SceneEntry { public string name; public int index; public Action build; }

        static readonly List<SceneEntry> buildList = new List<SceneEntry>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static bool building;
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        static readonly List<GameObject> built = new List<GameObject>();
        static SceneEntry pendingScene;
        internal static Scene activeScene = new Scene(-1, "");
        static readonly HashSet<string> reported = new HashSet<string>();

        /// <summary>Where Debug.Log and the script exceptions go.</summary>
        public static Action<string> Log = Console.WriteLine;

        /// <summary>Set by Application.Quit; the host ends the run.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Exceptions thrown by scripts since the start (or the last Reset); each distinct one is logged once.</summary>
        public static int ExceptionCount { get; private set; }

        /// <summary>The live GameObjects of the scene(s), inactive ones included (not prefabs or loaded resources).</summary>
        public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.destroyed && !g.IsAsset).ToArray();

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            buildList.RemoveAll(s => s.index == buildIndex || s.name == name);
            buildList.Add(new SceneEntry { name = name, index = buildIndex, build = build });
        }

        internal static bool RequestLoad(string name, int index)
        {
            var entry = buildList.FirstOrDefault(s => name != null ? s.name == name : s.index == index);
            if (entry == null)
            {
                Debug.LogError(name != null
                    ? "Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"
                    : "Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            pendingScene = entry;
            return true;
        }

        /// <summary>Runs one frame of the given length (game time scaled by Time.timeScale).</summary>
        public static void Step(float seconds)
        {
            if (seconds < 0f || float.IsNaN(seconds)) seconds = 0f;
            Time.BeginFrame(seconds);
            Input.BeginFrame();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadNow(s); }
            RunStarts();
            double dt = Time.fixedDeltaTime;
            while (dt > 0 && Time.fixedTimeD + dt <= Time.timeD + 1e-7)
            {
                Time.fixedTimeD += dt;
                Time.inFixed = true;
                try
                {
                    foreach (var mb in scripts.ToArray()) if (Ready(mb)) Call(mb, "FixedUpdate");
                    try { Physics2D.Simulate((float)dt); } catch (Exception e) { Report(e, "Physics2D.Simulate"); }
                    Resume(true, false);
                }
                finally { Time.inFixed = false; }
            }
            RunStarts();
            foreach (var mb in scripts.ToArray()) if (Ready(mb)) Call(mb, "Update");
            Resume(false, false);
            foreach (var mb in scripts.ToArray()) if (Ready(mb)) Call(mb, "LateUpdate");
            Resume(false, true);
            // Runs after the end-of-frame coroutines, so an object given to Destroy during Update
            // still exists when WaitForEndOfFrame resumes; Unity carries out such destruction
            // after the current Update loop and before rendering, which comes ahead of the end of
            // frame.
            ProcessDestroyQueue();
        }

        /// <summary>Destroys everything (DontDestroyOnLoad objects too) and resets time and input; keeps the build list.</summary>
        public static void Reset()
        {
            pendingScene = null;
            building = false;
            for (int round = 0; round < 5 && objects.Count > 0; round++)
            {
                foreach (var go in objects.ToArray()) if (!go.destroyed && go.tr.parentT == null) DestroyNow(go);
                objects.RemoveAll(g => g.destroyed);
            }
            objects.Clear(); scripts.Clear(); pendingStart.Clear(); coroutines.Clear(); destroyQueue.Clear();
            deferred.Clear(); built.Clear();
            activeScene = new Scene(-1, "");
            Time.Reset();
            Input.Reset();
            SceneManager.ClearHandlers();
            Resources.Clear();
            Physics2D.ResetState();
            reported.Clear();
            ExceptionCount = 0;
            QuitRequested = false;
        }

        public static void ApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused, true);
        public static void ApplicationQuit() => Broadcast("OnApplicationQuit", null, false);

        static void Broadcast(string message, object arg, bool hasArg)
        {
            foreach (var mb in scripts.ToArray())
                if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Call(mb, message, arg, hasArg);
        }

        static bool Ready(MonoBehaviour mb) => !mb.destroyed && mb.enabledActive && mb.started;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building) built.Add(go);
        }

        internal static int RootIndex(GameObject go) =>
            objects.Where(g => !g.destroyed && g.tr.parentT == null).ToList().IndexOf(go);

        internal static IEnumerable<Object> FindActive(Type type)
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- scene loading ----

        static bool Kept(GameObject root, int depth = 0)
        {
            if (root.keep || (root.asset && root.owner == null)) return true;
            return depth < 20 && root.owner != null && !root.owner.destroyed && Kept(root.owner.tr.root.go, depth + 1);
        }

        static void LoadNow(SceneEntry scene)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.tr.parentT == null && !Kept(go)) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
            activeScene = new Scene(scene.index, scene.name);
            Time.levelLoadD = Time.timeD;
            building = true;
            built.Clear();
            deferred.Clear();
            try
            {
                try { scene.build?.Invoke(); } catch (Exception e) { Report(e, "building scene " + scene.name); }
                FillScene(built.ToArray());
            }
            finally { building = false; }
            var woken = deferred.ToArray();
            deferred.Clear();
            built.Clear();
            // Every woken script gets Awake before any gets OnEnable; Unity calls OnEnable right
            // after each script's own Awake while loading a scene, so there one script's OnEnable
            // can run before a later script's Awake.
            foreach (var mb in woken)
                if (!mb.destroyed && !mb.awoken && mb.go.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
            foreach (var mb in woken) Activate(mb);
            SceneManager.RaiseLoaded(activeScene, LoadSceneMode.Single);
        }

        // ---- script life cycle ----

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (building) { deferred.Add(mb); return; }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || !mb.go.activeInHierarchy) return;
            }
            if (mb.enabledFlag && !mb.enabledActive)
            {
                mb.enabledActive = true;
                Call(mb, "OnEnable");
            }
            if (!mb.started && mb.enabledActive) pendingStart.Add(mb);
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.enabledActive) return;
            mb.enabledActive = false;
            Call(mb, "OnDisable");
        }

        // The active state of go's hierarchy changed: wake up / enable, or disable (and stop coroutines of) its scripts.
        internal static void HierarchyChanged(GameObject go, bool active)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active) Activate(mb);
                else { Deactivate(mb); StopAll(mb); }
            }
            foreach (var child in go.tr.children.ToArray())
                if (child.go.selfActive && !child.go.destroyed && child.go.activeInHierarchy == active) HierarchyChanged(child.go, active);
        }

        static void RunStarts()
        {
            for (int round = 0; round < 10 && pendingStart.Count > 0; round++)
            {
                var list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var mb in list)
                {
                    if (mb.destroyed || mb.started || !mb.enabledActive) continue;
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine && !mb.destroyed && mb.go.activeInHierarchy) StartCoroutine(mb, routine);
                }
            }
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (Object.IsDead(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, delay)));
        }

        static void ProcessDestroyQueue()
        {
            for (int round = 0; round < 20; round++)
            {
                var due = destroyQueue.Where(p => p.Value <= Time.timeD + 1e-6).ToList();
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(p => p.Value <= Time.timeD + 1e-6);
                foreach (var p in due) DestroyNow(p.Key);
            }
            objects.RemoveAll(g => g.destroyed);
            scripts.RemoveAll(s => s.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsDead(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            if (go.destroyed || go.dying) return;
            go.dying = true;
            all.Add(go);
            foreach (var child in go.tr.children.ToArray()) Collect(child.go, all);
            if (go.owned != null) foreach (var o in go.owned.ToArray()) Collect(o, all);
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            if (all.Count == 0) return;
            foreach (var g in all)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) { Deactivate(mb); StopAll(mb); }
            foreach (var g in all)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    c.destroyed = true;
                    try { c.OnComponentDestroyed(); } catch (Exception e) { Report(e, c.GetType().Name + ".OnComponentDestroyed"); }
                }
            }
            go.tr.parentT?.children.Remove(go.tr);
            go.owner?.owned?.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                StopAll(mb);
                if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            }
            if (c.destroyed) return;
            c.destroyed = true;
            c.go.components.Remove(c);
            try { c.OnComponentDestroyed(); } catch (Exception e) { Report(e, c.GetType().Name + ".OnComponentDestroyed"); }
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, bool), (MethodInfo method, bool takesArg)> methods =
            new Dictionary<(Type, string, bool), (MethodInfo, bool)>();

        // The most derived method of that name (private ones too) taking no argument, or one when the message has one.
        static (MethodInfo method, bool takesArg) Method(Type type, string name, bool hasArg)
        {
            var key = (type, name, hasArg);
            if (methods.TryGetValue(key, out var found)) return found;
            MethodInfo m = null;
            // A method of the right name but with too many parameters is passed over without a
            // message; Unity reports such a message method as a script error, for example that
            // Update cannot take parameters.
            for (var t = type; m == null && !Object.IsEngineBase(t); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= (hasArg ? 1 : 0));
            return methods[key] = (m, m != null && m.GetParameters().Length == 1);
        }

        internal static object Call(MonoBehaviour mb, string message, object arg = null, bool hasArg = false)
        {
            var (m, takesArg) = Method(mb.GetType(), message, hasArg);
            if (m == null) return null;
            try { return m.Invoke(mb, takesArg ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, mb.GetType().Name + "." + message); }
            catch (Exception e) { Report(e, mb.GetType().Name + "." + message); }
            return null;
        }

        internal static void Report(Exception e, string where)
        {
            ExceptionCount++;
            var firstFrame = e.StackTrace?.Split('\n').FirstOrDefault() ?? "";
            // A repeat with the same type, message, place and first stack frame is counted in
            // ExceptionCount but not logged again; Unity's console receives every occurrence.
            if (!reported.Add(e.GetType().FullName + e.Message + where + firstFrame)) return;
            Log?.Invoke(e.GetType().Name + ": " + e.Message + " (in " + where + ")\n" + e.StackTrace);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = routine };
            c.stack.Push(routine);
            mb.routines.Add(c);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            c.owner.routines.Remove(c);
            coroutines.Remove(c);
        }

        static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in mb.routines.ToArray()) Stop(c);
        }

        // Runs the coroutine until its next yield and notes what it waits for.
        static void Advance(Coroutine c)
        {
            c.wait = Coroutine.Wait.None;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e, c.owner.GetType().Name + " coroutine"); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        c.wait = Coroutine.Wait.Seconds; c.frame = Time.frameCount; c.until = Time.timeD + w.seconds; return;
                    case WaitForFixedUpdate _:
                        c.wait = Coroutine.Wait.Fixed; return;
                    case WaitForEndOfFrame _:
                        c.wait = Coroutine.Wait.EndOfFrame; return;
                    case Coroutine other:
                        if (other.done || ReferenceEquals(other, c)) continue;
                        c.wait = Coroutine.Wait.Routine; c.awaited = other; return;
                    case CustomYieldInstruction custom:
                        bool waiting;
                        try { waiting = custom.keepWaiting; }
                        catch (Exception e) { Report(e, c.owner.GetType().Name + " coroutine"); Finish(c); return; }
                        if (!waiting) continue;
                        c.wait = Coroutine.Wait.Custom; c.custom = custom; return;
                    case IEnumerator nested:
                        c.stack.Push(nested); continue;
                    default:
                        c.wait = Coroutine.Wait.Frame; c.frame = Time.frameCount; return;
                }
            }
        }

        static void Finish(Coroutine c)
        {
            Stop(c);
            foreach (var waiter in coroutines.ToArray())
                if (!waiter.done && waiter.wait == Coroutine.Wait.Routine && ReferenceEquals(waiter.awaited, c)) Advance(waiter);
        }

        // Resumes the coroutines whose wait is over: after FixedUpdate, after Update, or at the end of the frame.
        static void Resume(bool fixedPhase, bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready;
                switch (c.wait)
                {
                    case Coroutine.Wait.Fixed: ready = fixedPhase; break;
                    case Coroutine.Wait.EndOfFrame: ready = endOfFrame; break;
                    case Coroutine.Wait.Frame: ready = !fixedPhase && !endOfFrame && Time.frameCount > c.frame; break;
                    case Coroutine.Wait.Seconds:
                        ready = !fixedPhase && !endOfFrame && Time.frameCount > c.frame && Time.timeD + 1e-6 >= c.until; break;
                    case Coroutine.Wait.Routine: ready = !fixedPhase && !endOfFrame && c.awaited.done; break;
                    case Coroutine.Wait.Custom:
                        if (fixedPhase || endOfFrame) { ready = false; break; }
                        try { ready = !c.custom.keepWaiting; }
                        catch (Exception e) { Report(e, c.owner.GetType().Name + " coroutine"); Finish(c); continue; }
                        break;
                    default: ready = false; break;
                }
                if (ready) Advance(c);
            }
        }
    }
}
