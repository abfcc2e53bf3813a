// Stand-in for the Unity engine: vectors, rotations and random numbers, over System.Numerics.
using System;
using SN = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        internal Vector3(SN.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal SN.Vector3 N => new SN.Vector3(x, y, z);

        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => N.Length();
        /// <summary>
        /// A zero vector normalises to NaN components here, unlike Unity, which returns the zero
        /// vector.
        /// </summary>
        public Vector3 normalized => new Vector3(SN.Vector3.Normalize(N));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.N - b.N);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.N);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.N * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.N / d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float SqrMagnitude(Vector3 a) => a.N.LengthSquared();
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => default;
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Quaternion
    {
        internal SN.Quaternion q;
        const float Rad = MathF.PI / 180;

        static Quaternion Of(SN.Quaternion value) => new Quaternion { q = value };

        public static Quaternion identity => Of(SN.Quaternion.Identity);
        public static Quaternion Euler(float x, float y, float z) => Of(SN.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad));
        public static Quaternion AngleAxis(float angle, Vector3 axis) => Of(SN.Quaternion.CreateFromAxisAngle(axis.normalized.N, angle * Rad));
        /// <summary>
        /// A zero forward gives NaN angles here, unlike Unity, which returns the identity rotation.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward) => Euler(-MathF.Asin(forward.normalized.y) / Rad, MathF.Atan2(forward.x, forward.z) / Rad, 0);
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => Of(SN.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
        public static Quaternion Inverse(Quaternion a) => Of(SN.Quaternion.Inverse(a.q));
        public static Quaternion operator *(Quaternion a, Quaternion b) => Of(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v) => new Vector3(SN.Vector3.Transform(v.N, a.q));

        /// <summary>Unity's order: z, then x, then y; each angle in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0, 0), u = this * Vector3.up;
                return new Vector3(Deg(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Deg(MathF.Atan2(f.x, f.z)), Deg(MathF.Atan2(r.y, u.y)));
            }
        }

        static float Deg(float radians) => (radians / Rad % 360 + 360) % 360;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Abs(float f) => Math.Abs(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Max is never reached here, since value stays below 1, unlike Unity, where float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + value * (max - min);
        public static float value => (float)random.NextDouble();

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2 * MathF.PI, radius = MathF.Sqrt(value);
                return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color red => new Color { r = 1, a = 1 };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
