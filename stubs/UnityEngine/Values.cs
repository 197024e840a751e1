// Stand-in for the Unity engine: vectors, rotations about z, colours, chance and the frame time.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        /// <summary>
        /// Exact comparison, unlike Unity's Vector3 ==, which counts vectors a tiny distance apart
        /// as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    /// <summary>Only rotations about z: z = sin(angle / 2), w = cos(angle / 2).</summary>
    public struct Quaternion
    {
        public float z, w;

        internal static Quaternion AboutZ(float degrees) =>
            new Quaternion { z = (float)Math.Sin(degrees * Math.PI / 360), w = (float)Math.Cos(degrees * Math.PI / 360) };

        internal float angle => (float)(Math.Atan2(z, w) * 360 / Math.PI);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random chance = new System.Random();

        /// <summary>max excluded.</summary>
        public static int Range(int min, int max) => chance.Next(min, max);

        /// <summary>Anywhere between the two, either way round.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)chance.NextDouble();
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, while Unity measures each frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    /// <summary>A named colour, as the screen listing shows it.</summary>
    public struct Color
    {
        readonly string label;

        Color(string label) => this.label = label;

        /// <summary>
        /// Internal here, whereas Unity's Color.white is public.
        /// </summary>
        internal static Color white => new Color("white");
        public static Color gray => new Color("gray");
        public static Color green => new Color("green");
        public static Color blue => new Color("blue");
        public static Color yellow => new Color("yellow");
        public static Color red => new Color("red");
        public static Color cyan => new Color("cyan");
        public static Color black => new Color("black");

        public override string ToString() => label;
    }
}
