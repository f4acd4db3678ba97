// Stand-in for UnityEngine's static services: Application, Screen, Time, Debug, Input, Physics,
// the attributes, immediate-mode GUI, SceneManagement and UnityEvents.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Application
    {
        internal static bool quitting;
        /// <summary>
        /// These are fixed values: the game always sees an Android player with a local network
        /// connection, and never the editor.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get { return Engine.sceneName; } }
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        public static void Quit()
        {
            // Unlike Unity, nothing stops here: OnApplicationQuit is broadcast and printed once,
            // and any later call returns early.
            if (quitting) return;
            quitting = true;
            Engine.Broadcast("OnApplicationQuit");
            Player.Print("application quit");
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Time
    {
        public static float time { get { return Engine.time; } }
        /// <summary>
        /// Time advances a fixed 1/60 s per frame, so a tween with a duration of 1 second takes 60
        /// updates to finish.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static int frameCount { get { return Engine.frame; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.log.WriteLine(message); }
        public static void LogWarning(object message) { Player.log.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Player.log.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Player.log.WriteLine("Exception: " + exception); }
    }

    public static class Input
    {
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Vector3 pointer;
        public static Vector3 mousePosition { get { return pointer; } }
        /// <summary>
        /// Only button 0 is reported; any other button always gives false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        // The nearest enabled BoxCollider on an active scene object under the ray (which looks along +z);
        // of equal depth, the one later in the hierarchy (drawn on top) wins.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // The ray's direction is ignored and only the origin's x and y are tested.
            // hitInfo.point is the ray origin, not a point on the box.
            BoxCollider best = null;
            foreach (BoxCollider box in Hits(ray.origin.x, ray.origin.y))
                if (best == null || box.front <= best.front) best = box;
            hitInfo = new RaycastHit { collider = best, point = ray.origin };
            return best != null;
        }
        internal static List<BoxCollider> Hits(float x, float y)
        {
            List<BoxCollider> hits = new List<BoxCollider>();
            foreach (Transform root in Engine.roots.ToArray()) Collect(root, x, y, hits);
            return hits;
        }
        static void Collect(Transform t, float x, float y, List<BoxCollider> hits)
        {
            if (!t.gameObject.activeSelf) return;
            BoxCollider box = t.GetComponent<BoxCollider>();
            if (box != null && box.enabled && box.Contains(x, y)) hits.Add(box);
            foreach (Transform child in t.children.ToArray()) Collect(child, x, y, hits);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
    // Methods with this attribute run when the player starts, before the first scene loads.
    [AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public sealed class GUILayoutOption { }
    /// <summary>
    /// GUI.Button never reports a click, and GUILayout.Label draws nothing.
    /// </summary>
    public static class GUI { public static bool Button(Rect position, string text) { return false; } }
    public static class GUILayout { public static void Label(string text, params GUILayoutOption[] options) { } }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        /// <summary>
        /// These are plain delegate fields, not events as in Unity, so assigning with = replaces
        /// every handler already added.
        /// </summary>
        public static Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Events.UnityAction<Scene> sceneUnloaded;
        public static Scene GetActiveScene() { return new Scene(Engine.sceneName); }
    }
}

namespace UnityEngine.UI { }
