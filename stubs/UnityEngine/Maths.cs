// Stand-in for the Unity engine's maths, time and random numbers, so that the game's scripts run
// without it. Rotations hand on to System.Numerics.
using System;
using SN = System.Numerics;

namespace UnityEngine {
    public record struct Vector3(float x, float y, float z) {
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }
        internal SN.Vector3 Sys { get { return new SN.Vector3(x, y, z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        public static Vector3 operator *(float f, Vector3 a) { return a * f; }
        public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }

        public static float Distance(Vector3 a, Vector3 b) {
            return (a - b).magnitude;
        }

        public override string ToString() {
            return $"({x:F2}, {y:F2}, {z:F2})";
        }
    }

    public record struct Quaternion(float x, float y, float z, float w) {
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
        SN.Quaternion Sys { get { return new SN.Quaternion(x, y, z, w); } }

        static Quaternion Of(SN.Quaternion q) {
            return new Quaternion(q.X, q.Y, q.Z, q.W);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return Of(a.Sys * b.Sys); }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            SN.Vector3 t = SN.Vector3.Transform(v.Sys, q.Sys);
            return new Vector3(t.X, t.Y, t.Z);
        }

        internal Quaternion Normalized() {
            return Of(SN.Quaternion.Normalize(Sys));
        }

        internal static Quaternion AngleAxis(float angle, Vector3 axis) {
            return Of(SN.Quaternion.CreateFromAxisAngle(SN.Vector3.Normalize(axis.Sys), angle * MathF.PI / 180));
        }

        /// <summary>Turns about z, then x, then y, as the engine does.</summary>
        internal static Quaternion Euler(Vector3 e) {
            return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);
        }

        /// <summary>Faces along f with the world's up as up, or its x axis as right when f is vertical.</summary>
        internal static Quaternion LookRotation(Vector3 f) {
            SN.Vector3 z = SN.Vector3.Normalize(f.Sys);
            SN.Vector3 x = SN.Vector3.Cross(SN.Vector3.UnitY, z);
            x = x.LengthSquared() < 1e-12f ? SN.Vector3.UnitX : SN.Vector3.Normalize(x);
            SN.Vector3 y = SN.Vector3.Cross(z, x);
            return Of(SN.Quaternion.CreateFromRotationMatrix(new SN.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
        }

        public override string ToString() {
            return $"({x:F3}, {y:F3}, {z:F3}, {w:F3})";
        }
    }

    public record struct Color(float r, float g, float b, float a) {
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color blue { get { return new Color(0, 0, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        public static Color magenta { get { return new Color(1, 0, 1, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static Color operator *(Color c, float f) { return new Color(c.r * f, c.g * f, c.b * f, c.a * f); }

        public static Color Lerp(Color a, Color b, float t) {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() {
            return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
        }
    }

    public static class Mathf {
        public static float PingPong(float t, float length) {
            float m = t % (2 * length);
            return length - Math.Abs((m < 0 ? m + 2 * length : m) - length);
        }

        /// <summary>The sRGB encoding of a linear value.</summary>
        public static float LinearToGammaSpace(float value) {
            return value <= 0.0031308f ? 12.92f * value : 1.055f * MathF.Pow(value, 1 / 2.4f) - 0.055f;
        }

        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static void InitState(int seed) {
            random = new System.Random(seed);
        }

        public static float Range(float min, float max) {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>The upper bound is exclusive.</summary>
        public static int Range(int min, int max) {
            return max > min ? random.Next(min, max) : min;
        }
    }
}
