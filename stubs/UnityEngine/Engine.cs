// Stand-in for the Unity engine: the host's side of it. Scenes are registered by the host, which asks
// for fixed 0.02 s frames, taps, keys and clicks, and reads a plain listing of the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        class Call { public MonoBehaviour target; public string method; public int due, every; }

        static readonly List<Action> scenes = new List<Action>();
        internal static readonly List<string> names = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Call> calls = new List<Call>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static List<MonoBehaviour> waking;
        static int frame;
        static Button click;
        internal static int? next;

        /// <summary>Name of the scene now built.</summary>
        public static string scene;
        /// <summary>Set once the game quits (Application.Quit or the activity's exitApp).</summary>
        public static bool quit;

        /// <summary>A new run: no scenes, no objects, empty PlayerPrefs, no ad showing.</summary>
        public static void Reset()
        {
            scenes.Clear(); names.Clear(); objects.Clear(); calls.Clear(); doomed.Clear();
            PlayerPrefs.ints.Clear();
            AndroidJavaObject.adShowing = false;
            frame = 0; Input.tap = false; Input.key = null; click = null; next = null; scene = null; quit = false;
        }

        /// <summary>Registers a scene under the next index and the given name; build creates its objects.</summary>
        public static void AddScene(string name, Action build)
        {
            names.Add(name);
            scenes.Add(build);
        }

        /// <summary>Takes a template out of the scene: its behaviours run only in its copies.</summary>
        public static GameObject Prefab(GameObject template)
        {
            objects.Remove(template);
            foreach (var child in template.transform.children) Prefab(child.gameObject);
            return template;
        }

        /// <summary>A tap for the next frame only.</summary>
        public static void Tap() => Input.tap = true;

        public static void Key(KeyCode pressed) => Input.key = pressed;

        /// <summary>Presses the active Button of that name in the next frame; false when none is on screen.</summary>
        public static bool Click(string name)
        {
            click = objects.Where(o => o.name == name && o.activeInHierarchy)
                .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
            return click != null;
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !quit; i--) Frame();
        }

        public static void Frame()
        {
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            if (click != null && click.interactable) click.onClick.listeners.ToList().ForEach(a => a());
            click = null;
            foreach (var go in objects.Where(o => o.activeInHierarchy).ToList()) go.GetComponent<Rigidbody2D>()?.Move();
            foreach (var b in Live().Where(b => b.started)) b.Call("Update");
            for (Call c; (c = calls.Where(x => x.due <= frame).OrderBy(x => x.due).FirstOrDefault()) != null;)
            {
                calls.Remove(c);
                if (c.every > 0)
                {
                    c.due += c.every;
                    calls.Add(c);
                }
                c.target.Call(c.method);
            }
            objects.RemoveAll(doomed.Contains);
            doomed.Clear();
            if (next is int n) Build(n);
            Input.tap = false; Input.key = null;
            frame++;
        }

        static List<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Build(int index)
        {
            next = null;
            objects.Clear(); calls.Clear(); doomed.Clear();
            waking = new List<MonoBehaviour>();
            scenes[index]();
            scene = names[index];
            var woken = waking;
            waking = null;
            foreach (var b in woken.Where(b => objects.Contains(b.gameObject))) b.Call("Awake");
        }

        internal static void Joined(Component c)
        {
            if (c is not MonoBehaviour b || !objects.Contains(b.gameObject)) return;
            if (waking != null) waking.Add(b);
            else b.Call("Awake");
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay, float rate) =>
            calls.Add(new Call
            {
                target = target, method = method, due = frame + (int)Math.Round(delay / Time.deltaTime),
                every = rate > 0 ? Math.Max(1, (int)Math.Round(rate / Time.deltaTime)) : 0
            });

        internal static void Cancel(MonoBehaviour target) => calls.RemoveAll(c => c.target == target);

        internal static void Destroy(GameObject go)
        {
            doomed.Add(go);
            calls.RemoveAll(c => c.target.gameObject == go);
            foreach (var child in go.transform.children) Destroy(child.gameObject);
        }

        /// <summary>The screen: each active object with its place, angle, scale, sprite, text and lock.</summary>
        public static string Look()
        {
            var screen = new StringBuilder($"scene {scene}, {frame * Time.deltaTime:0.00} s\n");
            foreach (var go in objects.Where(o => o.activeInHierarchy))
            {
                var t = go.transform;
                for (var p = t.parent; p != null; p = p.parent) screen.Append("  ");
                screen.Append($"{go.name} ({t.position.x:0.00}, {t.position.y:0.00})");
                float angle = t.rotation.angle;
                if (Math.Abs(angle) > 0.05f) screen.Append($" angle {angle:0.0}");
                if (t.localScale != new Vector3(1, 1, 1)) screen.Append($" scale ({t.localScale.x:0.##}, {t.localScale.y:0.##})");
                var sr = go.GetComponent<SpriteRenderer>();
                if (sr?.sprite != null) screen.Append($" {sr.sprite.name} {sr.color}");
                var text = go.GetComponent<Text>();
                if (text != null) screen.Append($" \"{text.text}\"");
                if (go.GetComponent<Button>() is Button button && !button.interactable) screen.Append(" locked");
                screen.Append('\n');
            }
            return screen.ToString();
        }
    }
}
