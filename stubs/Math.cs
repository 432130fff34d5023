// Stand-in for Unity's engine, written for this project: not Unity's code.
// Vectors, rotations about z, and the maths the scripts call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 up => new Vector2(0f, 1f);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0f ? this * (1f / magnitude) : new Vector2();

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    }

    /// <summary>Only rotations about z occur, so x and y stay 0.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>All zeros, as new Quaternion(0,0,0,0) gives, reads as no turn.</summary>
        public Vector3 eulerAngles => new Vector3(0f, 0f, Mathf.Repeat(MathF.Atan2(z, w) * 360f / MathF.PI, 360f));

        public static Quaternion Euler(float x, float y, float z)
        {
            float half = z * MathF.PI / 360f;
            return new Quaternion(0f, 0f, MathF.Sin(half), MathF.Cos(half));
        }

        /// <summary>The turn that points the local up axis along upwards.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) =>
            Euler(0f, 0f, MathF.Atan2(-upwards.x, upwards.y) * 180f / MathF.PI);

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float a = from.eulerAngles.z, delta = Mathf.DeltaAngle(a, to.eulerAngles.z);
            return Math.Abs(delta) <= maxDegreesDelta ? to : Euler(0f, 0f, a + Math.Sign(delta) * maxDegreesDelta);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;

        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            return delta > 180f ? delta - 360f : delta;
        }

        public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color Lerp(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public class Gradient
    {
        /// <summary>Keys in order of time.</summary>
        public GradientColorKey[] colorKeys = { new GradientColorKey(new Color(1f, 1f, 1f), 0f) };

        public Color Evaluate(float time)
        {
            for (int i = 0; i < colorKeys.Length - 1; i++)
            {
                GradientColorKey from = colorKeys[i], to = colorKeys[i + 1];
                if (time <= to.time)
                    return Color.Lerp(from.color, to.color, Mathf.Clamp((time - from.time) / (to.time - from.time), 0f, 1f));
            }
            return colorKeys[colorKeys.Length - 1].color;
        }
    }
}
