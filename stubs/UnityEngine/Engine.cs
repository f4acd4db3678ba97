// Stand-in for the Unity player loop: life-cycle messages, coroutines, destruction and scene loading.
// One frame: Start for new behaviours, Update, coroutines, animations, delayed destroys, a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the roots, behaviours, animations, coroutines and timed destroys in static lists that
    /// Frame walks, and Reset empties them. Components enter through Added, which wakes a behaviour
    /// at once (Awake, then OnEnable) unless its object is a prefab or inactive, while Activate and
    /// Deactivate replay the enable messages down a hierarchy. Messages are found by reflection on
    /// parameterless methods and cached per type and name. A coroutine takes its first step inside
    /// StartCoroutine, then resumes in RunCoroutines once its frame, time or awaited coroutine
    /// allows.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animation> animations = new List<Animation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> delayed = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        internal static string sceneName = "", pendingScene;
        internal static int frame;
        internal static float time;

        internal static void Reset()
        {
            foreach (Transform t in roots.ToArray()) DestroyNow(t.gameObject);
            behaviours.Clear(); animations.Clear(); coroutines.Clear(); delayed.Clear();
            sceneName = ""; pendingScene = null; frame = 0; time = 0f;
        }

        // ---- messages ----
        internal static void Send(Component c, string method)
        {
            MethodInfo m = Message(c.GetType(), method);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        static MethodInfo Message(Type type, string method)
        {
            string key = type.FullName + ":" + method;
            MethodInfo found;
            if (messages.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            messages[key] = found;
            return found;
        }
        internal static void Broadcast(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.gameObjectValue.activeInHierarchy) Send(b, method);
        }

        // ---- life cycle ----
        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (c is Animation) animations.Add((Animation)c);
            if (b == null) return;
            behaviours.Add(b);
            if (!c.gameObjectValue.isPrefab && c.gameObjectValue.activeInHierarchy) Wake(b);
        }
        static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObjectValue.activeInHierarchy) Send(b, "OnEnable");
        }
        internal static void Activate(GameObject go)
        {
            if (go.isPrefab || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed || !go.activeInHierarchy) continue;
                if (!b.awoken) Wake(b);
                else if (b.enabled) Send(b, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }
        internal static void Deactivate(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || !b.awoken || b.destroyed) continue;
                StopCoroutines(b);
                if (b.enabled) Send(b, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }
        internal static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            roots.Remove(go.transform);
            foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
        }

        // ---- destruction ----
        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            delayed.Add(new KeyValuePair<float, Object>(time + delay, obj));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour) Retire((MonoBehaviour)c, true);
                c.destroyed = true;
                c.gameObjectValue.components.Remove(c);
                return;
            }
            if (go.activeInHierarchy && !go.isPrefab) Deactivate(go);
            Dispose(go);
            Transform t = go.transform;
            if (t.parentValue != null) t.parentValue.children.Remove(t); else roots.Remove(t);
            t.parentValue = null;
        }
        static void Dispose(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour) Retire((MonoBehaviour)c, false);
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) Dispose(child.gameObject);
        }
        static void Retire(MonoBehaviour b, bool disable)
        {
            StopCoroutines(b);
            if (b.awoken && !b.destroyed)
            {
                if (disable && b.enabled && b.gameObjectValue.activeInHierarchy) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            behaviours.Remove(b);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.stopped = true;
        }
        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.stopped) return;
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                foreach (Coroutine waiter in c.waiters.ToArray())
                    if (!waiter.stopped) { waiter.waitingFor = null; Step(waiter); }
                return;
            }
            object current = c.routine.Current;
            c.resumeFrame = frame + 1;
            c.resumeTime = 0f;
            WaitForSeconds wait = current as WaitForSeconds;
            if (wait != null) c.resumeTime = time + wait.seconds;
            Coroutine inner = current as Coroutine;
            if (inner != null && !inner.done)
            {
                c.waitingFor = inner;
                inner.waiters.Add(c);
            }
        }
        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObjectValue.activeInHierarchy) c.stopped = true;
                if (c.stopped) { coroutines.Remove(c); continue; }
                if (c.done || c.waitingFor != null || frame < c.resumeFrame || time < c.resumeTime) continue;
                Step(c);
            }
        }

        // ---- the frame ----
        internal static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            Player.RunLater();
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
                if (Ticks(b) && !b.started) { b.started = true; Send(b, "Start"); }
            // Unlike Unity, no LateUpdate or FixedUpdate message is sent, so Update is the only
            // per-frame message.
            foreach (MonoBehaviour b in all)
                if (b.started && Ticks(b)) Send(b, "Update");
            RunCoroutines();
            animations.RemoveAll(a => a.destroyed);
            foreach (Animation a in animations.ToArray())
                if (a.enabled && !a.gameObjectValue.isPrefab && a.gameObjectValue.activeInHierarchy) a.Advance(Time.deltaTime);
            foreach (KeyValuePair<float, Object> d in delayed.ToArray())
                if (d.Key <= time) { delayed.Remove(d); DestroyNow(d.Value); }
            if (pendingScene != null) LoadScene();
        }
        static bool Ticks(MonoBehaviour b)
        {
            return b.awoken && !b.destroyed && b.enabled && b.gameObjectValue.activeInHierarchy;
        }

        // ---- scenes ----
        internal static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Player.Print("no scene named " + name);
                return;
            }
            Scene old = new Scene(sceneName);
            foreach (Transform t in roots.ToArray())
                if (!t.gameObject.keepOnLoad) DestroyNow(t.gameObject);
            delayed.RemoveAll(d => d.Value == null);
            if (sceneName != "" && SceneManager.sceneUnloaded != null) SceneManager.sceneUnloaded(old);
            sceneName = name;
            build();
            if (SceneManager.sceneLoaded != null) SceneManager.sceneLoaded(new Scene(name), LoadSceneMode.Single);
            // Message only finds parameterless methods, so a handler declared as
            // OnLevelWasLoaded(int), the form Unity calls with the level index, is not reached
            // here.
            Broadcast("OnLevelWasLoaded");
            Player.Print("scene " + name + " loaded");
        }
    }
}
