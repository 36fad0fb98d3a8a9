// Stand-in for Unity's math types (Vector3, Quaternion, Mathf, Bounds, Random, Color): plain code,
// not Unity, keeping Unity's conventions (degrees, Euler angles applied z, then x, then y).
using System;
using System.Globalization;
using Numerics = System.Numerics;

namespace UnityEngine {
    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float this[int index] {
            get { return index == 0 ? x : index == 1 ? y : z; }
            set {
                if (index == 0) x = value;
                else if (index == 1) y = value;
                else z = value;
            }
        }

        public float magnitude {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        /// <summary>
        /// Zero when the magnitude is below 1e-5.
        /// </summary>
        public Vector3 normalized {
            get {
                float length = magnitude;
                return length > 1e-5f ? this / length : zero;
            }
        }

        public void Normalize() {
            this = normalized;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>
        /// Equal within 1e-5, as in Unity.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

        /// <summary>
        /// A critically damped spring toward target over Time.deltaTime, solved exactly.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
            float omega = 2f / smoothTime;
            float dt = Time.deltaTime;
            Vector3 offset = current - target;
            Vector3 drift = (currentVelocity + omega * offset) * dt;
            float decay = (float)Math.Exp(-omega * dt);
            currentVelocity = (currentVelocity - omega * drift) * decay;
            return target + (offset + drift) * decay;
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }

        internal Numerics.Vector3 ToNumerics() {
            return new Numerics.Vector3(x, y, z);
        }
    }

    public struct Quaternion {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        private Quaternion(Numerics.Quaternion q) : this(q.X, q.Y, q.Z, q.W) {
        }

        private Numerics.Quaternion ToNumerics() {
            return new Numerics.Quaternion(x, y, z, w);
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>
        /// Rotates around z first, then x, then y.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) {
            return AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, Vector3.right) * AngleAxis(euler.z, Vector3.forward);
        }

        private static Quaternion AngleAxis(float degrees, Vector3 axis) {
            return new Quaternion(Numerics.Quaternion.CreateFromAxisAngle(axis.ToNumerics(), degrees * (float)Math.PI / 180f));
        }

        public static Quaternion Inverse(Quaternion rotation) {
            return new Quaternion(Numerics.Quaternion.Inverse(rotation.ToNumerics()));
        }

        /// <summary>
        /// Normalised, with t clamped to 0 to 1.
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
            return new Quaternion(Numerics.Quaternion.Lerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp01(t)));
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
            Vector3 axisZ = forward.normalized;
            Vector3 axisX = Vector3.Cross(upwards, axisZ).normalized;
            Vector3 axisY = Vector3.Cross(axisZ, axisX);
            var basis = new Numerics.Matrix4x4(axisX.x, axisX.y, axisX.z, 0f, axisY.x, axisY.y, axisY.z, 0f, axisZ.x, axisZ.y, axisZ.z, 0f, 0f, 0f, 0f, 1f);
            return new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(basis));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(a.ToNumerics() * b.ToNumerics());
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point) {
            Numerics.Vector3 rotated = Numerics.Vector3.Transform(point.ToNumerics(), rotation.ToNumerics());
            return new Vector3(rotated.X, rotated.Y, rotated.Z);
        }
    }

    public static class Mathf {
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    /// <summary>
    /// An axis-aligned box.
    /// </summary>
    public struct Bounds {
        public Vector3 min;
        public Vector3 max;

        public Bounds(Vector3 center, Vector3 size) {
            min = center - size / 2f;
            max = center + size / 2f;
        }

        public Vector3 center { get { return (min + max) / 2f; } }
        public Vector3 size { get { return max - min; } }

        public void Encapsulate(Vector3 point) {
            min = Vector3.Min(min, point);
            max = Vector3.Max(max, point);
        }

        /// <summary>
        /// Touching counts.
        /// </summary>
        public bool Intersects(Bounds other) {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
        }

        public Vector3 ClosestPoint(Vector3 point) {
            return Vector3.Max(min, Vector3.Min(max, point));
        }
    }

    /// <summary>
    /// Seeded, so that a run of the example repeats.
    /// </summary>
    public static class Random {
        private static readonly System.Random generator = new System.Random(2018);

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f); } }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
        }
    }
}
