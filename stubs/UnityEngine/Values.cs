// Stand-in for the Unity engine, written for this project from what its scripts call: not Unity's code.
// Vectors, rotations, time, input, randomness, logging and the other small engine types.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Prints only x and y, unlike Unity, whose Vector3 shows all three components.
        /// </summary>
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees, applied z, then x, then y, as Unity does.
        public static Quaternion Euler(float x, float y, float z)
        {
            float h = MathF.PI / 360f;
            return new Quaternion(0, MathF.Sin(y * h), 0, MathF.Cos(y * h))
                * new Quaternion(MathF.Sin(x * h), 0, 0, MathF.Cos(x * h))
                * new Quaternion(0, 0, MathF.Sin(z * h), MathF.Cos(z * h));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// deltaTime is a fixed 0.02 seconds times timeScale, unlike Unity, where it is the
        /// measured length of the last frame, and fixedDeltaTime here cannot be set.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
        internal static int frameCount;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to the console, where Unity writes to its own log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct LayerMask
    {
        public int value;
        // The project's layer names, set by the host.
        public static readonly string[] names = new string[32];
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum KeyCode { A, D, G, H, J, S, W, Y, UpArrow, DownArrow, RightArrow, LeftArrow, Keypad4, Keypad5, Keypad6, Keypad8, LeftControl }

    public static class Input
    {
        // The keys that the host holds this frame, and the axes that it names.
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, (KeyCode negative, KeyCode positive)> axes = new Dictionary<string, (KeyCode, KeyCode)>();
        static HashSet<KeyCode> last = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && last.Contains(key);

        public static float GetAxisRaw(string axisName)
        {
            var axis = axes[axisName];
            return (GetKey(axis.positive) ? 1 : 0) - (GetKey(axis.negative) ? 1 : 0);
        }

        internal static void EndFrame() => last = new HashSet<KeyCode>(keys);
    }

    public enum CursorLockMode { None, Locked }

    /// <summary>
    /// Both fields are only stored here; unlike Unity, setting them hides or locks no real cursor.
    /// </summary>
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }
}
