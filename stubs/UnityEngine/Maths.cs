// Stand-in for the Unity engine (not Unity's code): vectors, quaternions and Mathf, handed on to
// System.Numerics where it does the work.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => $"({F(x)}, {F(y)}, {F(z)})";

        // Rounding first, and adding 0, keeps "-0.00" out of the text.
        private static string F(float v) => (MathF.Round(v, 2) + 0f).ToString("F2", CultureInfo.InvariantCulture);
        internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal N.Vector3 Numerics => new N.Vector3(x, y, z);

        internal float this[int axis]
        {
            get => axis == 0 ? x : axis == 1 ? y : z;
            set
            {
                if (axis == 0) x = value;
                else if (axis == 1) y = value;
                else z = value;
            }
        }
    }

    public struct Quaternion
    {
        private const float Rad = MathF.PI / 180f;
        private readonly N.Quaternion q;
        private Quaternion(N.Quaternion q) { this.q = q; }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        // Unity's order: z, then x, then y, as yaw-pitch-roll.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad));

        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            // Takes no up vector, so roll is always 0; this matches Unity only for its default up.
            return Euler(-MathF.Asin(Math.Clamp(f.y, -1f, 1f)) / Rad, MathF.Atan2(f.x, f.z) / Rad, 0);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0f, 1f)));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);

        public static Vector3 operator *(Quaternion a, Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(v.Numerics, a.q);
            return new Vector3(r.X, r.Y, r.Z);
        }

        internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(q));

        // Read back from the turned axes: x from forward's height, y from its heading, z from the
        // heights of right and up.
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * new Vector3(0, 0, 1), r = this * new Vector3(1, 0, 0), u = this * new Vector3(0, 1, 0);
                return new Vector3(Deg(MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z))), Deg(MathF.Atan2(f.x, f.z)), Deg(MathF.Atan2(r.y, u.y)));
            }
        }

        // Degrees in [0, 360); a hair under 360 is 0.
        private static float Deg(float rad)
        {
            float d = rad / Rad;
            d -= 360f * MathF.Floor(d / 360f);
            return d > 359.9995f ? 0f : d;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        /// <summary>
        /// Math.Clamp throws when min is above max, whereas Unity's Mathf.Clamp returns a value
        /// instead.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Sqrt(float f) => MathF.Sqrt(f);
    }

    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Next(), Next(), Next());
                } while (v.magnitude > 1f);
                return v;
            }
        }

        private static float Next() => (float)rng.NextDouble() * 2f - 1f;
    }
}
