// Plain stand-in for the Unity engine: plain values, maths, chance, time, touches, logging and
// the data folder. Not Unity's code.
using System;
using System.IO;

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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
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

        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        public static Color gray => grey;

        public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
    }

    public enum TextAnchor { UpperLeft, UpperCenter, MiddleLeft, MiddleCenter }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
        // Takes doubles, as the scripts pass them.
        public static double Pow(double f, double p) => Math.Pow(f, p);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// The maximum is excluded.
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        /// The maximum is included.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)(random.Next(0, 1000001) / 1000000.0) * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        /// Writes to standard error.
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Time
    {
        /// The frame's step.
        public static float deltaTime { get; internal set; }
        internal static double now;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// The touches of the current frame, which the host hands to Engine.Frame.
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Application
    {
        static string dataPath;

        /// Set here, or by the environment variable PERSISTENT_DATA_PATH; else the user's
        /// local data folder, idle-clicker. Made when asked for.
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idle-clicker");
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }
    }
}
