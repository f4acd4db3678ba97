// Stand-in for the Unity player on a phone: it starts the game's first scene, runs frames (60 per second of
// game time), takes the commands typed on standard input (taps, the finger, the back key, waiting) and prints
// the screen as text. The game's start code registers its scenes with AddScene from a
// [RuntimeInitializeOnLoadMethod] method.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Drives the game from text commands: Boot clears engine, resource and scene-event state,
    /// drops queued Later actions and seeds Random. Only on the first Boot of the process, it runs
    /// each static [RuntimeInitializeOnLoadMethod] method in the assembly, and it then loads the
    /// first scene that AddScene registered. Main feeds each input line to Command until quitting
    /// or end of input. Finger steps, key presses and clicks that reach a tappable on-screen object
    /// advance one frame, after which Frames clears the down and up flags. Wait runs its seconds
    /// times 60 frames, and a command missing an argument prints "bad command" instead of throwing.
    /// </summary>
    public static class Player
    {
        internal static TextWriter output = Console.Out, log = Console.Error;
        internal static Action onShow;
        static readonly ConcurrentQueue<Action> later = new ConcurrentQueue<Action>();
        static bool initialized;
        internal static BoxCollider pressed;

        public static void Main(string[] args)
        {
            Boot(args);
            string line;
            while (!Application.quitting && (line = Console.In.ReadLine()) != null) Command(line);
            Application.Quit();
        }

        // Starts the game afresh: --seed N makes Random repeatable.
        internal static void Boot(params string[] args)
        {
            Engine.Reset();
            Resources.Reset();
            PlayerPrefs.Open();
            SceneManager.sceneLoaded = null;
            SceneManager.sceneUnloaded = null;
            Application.quitting = false;
            Action dropped;
            while (later.TryDequeue(out dropped)) { }
            int seed = args.Length > 1 && args[0] == "--seed" ? int.Parse(args[1]) : Environment.TickCount;
            Random.InitState(seed);
            if (!initialized)
            {
                initialized = true;
                foreach (Type t in typeof(Player).Assembly.GetTypes())
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
            }
            if (Engine.sceneOrder.Count == 0)
            {
                Print("the game knows no scene");
                return;
            }
            Engine.pendingScene = Engine.sceneOrder[0];
            Engine.LoadScene();
        }

        internal static void AddScene(string name, Action build)
        {
            if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
            Engine.scenes[name] = build;
        }
        internal static void Print(string line) { output.WriteLine(line); output.Flush(); }
        internal static void Later(Action action) { later.Enqueue(action); }
        internal static void RunLater()
        {
            for (int n = later.Count; n > 0; n--)
            {
                Action action;
                if (!later.TryDequeue(out action)) break;
                try { action(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Frames(int count)
        {
            for (int i = 0; i < count && !Application.quitting; i++)
            {
                Engine.Frame();
                Input.down = Input.up = false;
                Input.keysDown.Clear();
            }
        }

        internal static void Command(string line)
        {
            string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            try
            {
                float[] n = w.Skip(1).Select(s => { float v; return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : float.NaN; }).ToArray();
                switch (w[0])
                {
                    case "wait":
                        Frames((int)Math.Round(n[0] * 60));
                        Print("waited " + w[1] + " s");
                        break;
                    case "click": Click(w.Skip(1).ToArray()); break;
                    case "down": Finger(n[0], n[1], true, false); Print("finger down at " + w[1] + " " + w[2]); break;
                    case "move": Finger(n[0], n[1], true, false); Print("finger at " + w[1] + " " + w[2]); break;
                    case "up": Finger(n[0], n[1], false, true); Print("finger up at " + w[1] + " " + w[2]); break;
                    case "drag":
                        Finger(n[0], n[1], true, false);
                        for (int i = 2; i + 1 < n.Length; i += 2)
                            for (int step = 1; step <= 3; step++)
                                Finger(n[i - 2] + (n[i] - n[i - 2]) * step / 3f, n[i - 1] + (n[i + 1] - n[i - 1]) * step / 3f, true, false);
                        Finger(n[n.Length - 2], n[n.Length - 1], false, true);
                        Print("dragged through " + n.Length / 2 + " points");
                        break;
                    case "key":
                        // The command always presses Escape, whatever key is named, which is the
                        // key Unity reports for the Android back button.
                        Input.keysDown.Add(KeyCode.Escape);
                        Print("pressed " + w[1]);
                        Frames(1);
                        break;
                    case "show": Show(); break;
                    case "quit": Application.Quit(); break;
                    default: Print("unknown command " + w[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Print("bad command: " + line.Trim());
            }
        }

        // The finger in screen pixels; a press and release on the same collider is a tap, sent as "OnClick".
        static void Finger(float x, float y, bool held, bool release)
        {
            Input.pointer = new Vector3(x, y, 0);
            Input.down = held && !Input.held;
            Input.up = release && Input.held;
            Input.held = held;
            BoxCollider top = Top(x - Screen.width / 2f, y - Screen.height / 2f);
            if (Input.down) pressed = top;
            if (Input.up && top != null && top == pressed) top.gameObject.SendMessage("OnClick");
            Frames(1);
        }
        // The nearest collider that can be seen under the finger (as Physics.Raycast orders them).
        static BoxCollider Top(float x, float y)
        {
            BoxCollider best = null;
            foreach (BoxCollider box in Physics.Hits(x, y))
                if (!Unseen(box.gameObject) && (best == null || box.front <= best.front)) best = box;
            return best;
        }
        static bool Unseen(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (c.Unseen(t == go.transform)) return true;
            return false;
        }

        // "click NAME [N]": the Nth (from 1) active object called NAME, or whose path ends with "A/B".
        static void Click(string[] words)
        {
            int n;
            if (words.Length < 2 || !int.TryParse(words[words.Length - 1], out n)) n = 1;
            else words = words.Take(words.Length - 1).ToArray();
            string name = string.Join(" ", words);
            List<GameObject> found = new List<GameObject>();
            foreach (Transform root in Engine.roots.ToArray()) Find(root, name.Split('/'), found);
            GameObject go = found.Count >= n ? found[n - 1] : null;
            BoxCollider box = go == null ? null : go.GetComponent<BoxCollider>();
            if (go == null) { Print("no active object " + name); return; }
            if (box == null || !box.enabled || Unseen(go)) { Print(name + " cannot be tapped"); return; }
            Vector3 at = box.transform.TransformPoint(box.center);
            if (!OnScreen(at)) { Print(name + " is off the screen"); return; }
            BoxCollider top = Top(at.x, at.y);
            if (top != null && top != box && top.front < box.front - 0.001f)
                Print("tap on " + name + " blocked by " + top.name);
            else
            {
                go.SendMessage("OnClick");
                Print("clicked " + name);
            }
            Frames(1);
        }
        static bool OnScreen(Vector3 world) { return Math.Abs(world.x) <= Screen.width / 2f && Math.Abs(world.y) <= Screen.height / 2f; }
        static void Find(Transform t, string[] parts, List<GameObject> found)
        {
            if (!t.gameObject.activeSelf) return;
            Transform up = t;
            int i = parts.Length - 1;
            while (i >= 0 && up != null && up.name == parts[i]) { up = up.parent; i--; }
            if (i < 0) found.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray()) Find(child, parts, found);
        }

        static void Show()
        {
            Print("== screen: scene " + Engine.sceneName + ", " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s ==");
            foreach (Transform root in Engine.roots.ToArray()) Show(root);
            if (onShow != null) onShow();
        }
        static void Show(Transform t)
        {
            if (!t.gameObject.activeSelf) return;
            List<string> shown = t.gameObject.components.Where(c => !(c is Behaviour) || ((Behaviour)c).enabled)
                .Select(c => c.Describe()).Where(s => s != null).ToList();
            Collider collider = t.GetComponent<Collider>();
            bool tappable = collider != null && collider.enabled && !Unseen(t.gameObject);
            Vector3 p = t.position;
            if ((shown.Count > 0 || tappable) && OnScreen(p))
            {
                Print((t.parent != null ? t.parent.name + "/" : "") + t.name + ": " + string.Join(", ", shown)
                    + " @ (" + Math.Round(p.x + Screen.width / 2f) + ", " + Math.Round(p.y + Screen.height / 2f) + ")" + (tappable ? " [tap]" : ""));
            }
            foreach (Transform child in t.children.ToArray()) Show(child);
        }
    }
}
