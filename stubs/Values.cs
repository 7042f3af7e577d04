// Stand-in for the Unity engine (not the real thing): value types (vectors, a 2D rotation, colours,
// bounds), Mathf, Random, Screen and RuntimePlatform, with only the members the game uses.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A 2D vector.</summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public float sqrMagnitude { get { return x * x + y * y; } }

        /// <summary>Unit vector in the same direction; zero when the vector is (almost) zero.</summary>
        public Vector2 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? new Vector2(x / m, y / m) : zero;
            }
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (a - b).magnitude;
        }

        public static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

        // Equal when closer than 1e-5, as in Unity.
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }
        public override bool Equals(object obj) { return obj is Vector2 && Equals((Vector2)obj); }
        public override int GetHashCode() { return HashCode.Combine(x, y); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    /// <summary>A 3D vector (z is mostly 0 in this 2D game).</summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0f;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }

        /// <summary>Unit vector in the same direction; zero when the vector is (almost) zero.</summary>
        public static Vector3 Normalize(Vector3 value)
        {
            float m = value.magnitude;
            return m > 1e-5f ? value / m : zero;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        // Equal when closer than 1e-5, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public bool Equals(Vector3 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z); }
        public override bool Equals(object obj) { return obj is Vector3 && Equals((Vector3)obj); }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    /// <summary>
    /// A rotation, 2D only: it holds one angle about z, in degrees. Rotations about x or y are dropped.
    /// </summary>
    public struct Quaternion : IEquatable<Quaternion>
    {
        /// <summary>
        /// Unity's Quaternion holds four components, x, y, z and w. Here only this one angle in
        /// degrees is kept, stored as given and not wrapped, so 370 and 10 are kept as different
        /// values.
        /// </summary>
        internal float angle;

        internal Quaternion(float angle)
        {
            this.angle = angle;
        }

        public static Quaternion identity { get { return new Quaternion(0f); } }

        /// <summary>(0, 0, angle) with the angle in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get { return new Vector3(0f, 0f, Normalize360(angle)); }
        }

        /// <summary>Rotation by angle degrees about axis: only the z sign of the axis counts.</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            if (axis.z > 0f)
            {
                return new Quaternion(angle);
            }
            if (axis.z < 0f)
            {
                return new Quaternion(-angle);
            }
            return identity;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion(euler.z);
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(z);
        }

        /// <summary>Rotates a point about z; z itself is kept.</summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double rad = q.angle * Math.PI / 180.0;
            float c = (float)Math.Cos(rad);
            float s = (float)Math.Sin(rad);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        /// <summary>
        /// Unity compares two quaternions through their dot product. Here the difference of the
        /// angles is wrapped into [0, 360) and counted equal within 1e-3 degrees on either side, so
        /// 359.9995 and 0 give a difference of 359.9995, above 359.999, and compare equal.
        /// </summary>
        public static bool operator ==(Quaternion a, Quaternion b)
        {
            float d = Normalize360(a.angle - b.angle);
            return d < 1e-3f || d > 360f - 1e-3f;
        }

        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        /// <summary>
        /// Compares the stored angles exactly, without wrapping, so angles 10 and 370 are == yet
        /// not Equals.
        /// </summary>
        public bool Equals(Quaternion other) { return angle.Equals(other.angle); }
        public override bool Equals(object obj) { return obj is Quaternion && Equals((Quaternion)obj); }
        public override int GetHashCode() { return angle.GetHashCode(); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(z {0:F2})", Normalize360(angle));
        }

        private static float Normalize360(float a)
        {
            float r = a % 360f;
            if (r < 0f)
            {
                r += 360f;
            }
            return r >= 360f ? 0f : r;
        }
    }

    /// <summary>Float maths helpers.</summary>
    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    }

    /// <summary>Random numbers from one shared generator.</summary>
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>An int from min up to max, max excluded; min when max is not above min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return generator.Next(min, max);
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            float t = (float)(generator.Next(0, 16777217) / 16777216.0);
            return min + (max - min) * t;
        }
    }

    /// <summary>An RGBA colour, each channel 0..1.</summary>
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }

        public static bool operator ==(Color x, Color y)
        {
            float dr = x.r - y.r;
            float dg = x.g - y.g;
            float db = x.b - y.b;
            float da = x.a - y.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color x, Color y) { return !(x == y); }

        public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
        public override bool Equals(object obj) { return obj is Color && Equals((Color)obj); }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    /// <summary>An axis-aligned box.</summary>
    public struct Bounds
    {
        public Vector3 center;
        private Vector3 halfSize;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            halfSize = size * 0.5f;
        }

        /// <summary>
        /// Read-only here, as is extents; in Unity both size and extents can also be set.
        /// </summary>
        public Vector3 size
        {
            get { return halfSize * 2f; }
        }

        public Vector3 extents
        {
            get { return halfSize; }
        }

        public Vector3 min { get { return center - halfSize; } }
        public Vector3 max { get { return center + halfSize; } }

        /// <summary>Grows the box so that it holds the point.</summary>
        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            lo = new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z));
            hi = new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z));
            center = (lo + hi) * 0.5f;
            halfSize = (hi - lo) * 0.5f;
        }
    }

    /// <summary>The screen of a portrait phone.</summary>
    public static class Screen
    {
        /// <summary>
        /// In Unity, Screen.width and Screen.height are read-only properties that give the real
        /// window size. Here they are plain fields that start at 1080 by 1920 and that any code can
        /// assign.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>Where the game runs.</summary>
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13
    }
}
