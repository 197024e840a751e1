// Stand-in for the Unity engine: sprites, a top-down 2D body, sound, input, saved prefs, scene loading
// and the phone's activity (com.unity3d.player.UnityPlayer) that shows and hides the ad and exits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder picture with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>No gravity, no collisions, mass 1; linear drag, and a dead stop below 0.1 a second.</summary>
    public class Rigidbody2D : Component
    {
        public float drag;
        float vx, vy;

        public void AddForce(Vector2 force)
        {
            vx += force.x * Time.deltaTime;
            vy += force.y * Time.deltaTime;
        }

        internal void Move()
        {
            if (vx == 0 && vy == 0) return;
            transform.position += new Vector3(vx, vy, 0) * Time.deltaTime;
            float damping = 1 / (1 + drag * Time.deltaTime);
            vx *= damping;
            vy *= damping;
            if (vx * vx + vy * vy < 0.01f) vx = vy = 0;
        }
    }

    public class AudioSource : Component
    {
        public void Play() => Console.WriteLine("sound");
    }

    public enum KeyCode { Escape, Home }

    /// <summary>What the host pressed, for this frame only.</summary>
    public static class Input
    {
        internal static bool tap;
        internal static KeyCode? key;

        public static bool GetMouseButtonDown(int button) => button == 0 && tap;

        public static bool GetKeyDown(KeyCode pressed) => key == pressed;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        /// <summary>At the end of the frame the scene is cleared and the one registered under index is built.</summary>
        public static void LoadLevel(int index) => Engine.next = index;

        public static void LoadLevel(string name) => Engine.next = Engine.names.IndexOf(name);

        public static void Quit() => Engine.quit = true;
    }

    /// <summary>The one activity of the run.</summary>
    public class AndroidJavaObject
    {
        internal static bool adShowing;

        public void Call(string methodName, params object[] args) => Run(methodName);

        public T Call<T>(string methodName, params object[] args) => (T)Run(methodName);

        static object Run(string methodName)
        {
            switch (methodName)
            {
                case "showSpotAd":
                    adShowing = true;
                    Console.WriteLine("ad: shown");
                    return null;
                case "hideSpotAd":
                    bool wasShowing = adShowing;
                    adShowing = false;
                    Console.WriteLine(wasShowing ? "ad: hidden" : "ad: none showing");
                    return wasShowing;
                case "exitApp":
                    Console.WriteLine("activity: exit");
                    Engine.quit = true;
                    return null;
            }
            throw new MissingMethodException("the activity has no method " + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}
