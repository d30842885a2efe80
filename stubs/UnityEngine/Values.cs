// Stand-in for the Unity engine (not Unity's code): the value types and maths helpers the games call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>
        /// Prints only x and y, rounded to two places with no trailing zeros, so (0, -5) reads "(0,
        /// -5)"; Unity's Vector3 prints all three parts with two fixed decimals.
        /// </summary>
        public override string ToString() => "(" + Mathf.Text(x) + ", " + Mathf.Text(y) + ")";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object other) => other is Color c && this == c;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        /// <summary>
        /// Prints r, g and b without alpha, rounded as above; Unity prints "RGBA(...)" with all
        /// four parts at three decimals.
        /// </summary>
        public override string ToString() => "(" + Mathf.Text(r) + ", " + Mathf.Text(g) + ", " + Mathf.Text(b) + ")";
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);

        internal static string Text(float value) => (Math.Round(value, 2) + 0.0).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        public static float value => (float)source.NextDouble();

        public static int Range(int min, int max) => source.Next(min, max);
    }
}
