// Part of the plain stand-in of the Unity engine (stubs/UnityEngine): Mathf, the float math helpers.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float NaN = float.NaN;
        /// <summary>
        /// Internal in this stub, so scripts cannot use it, unlike Unity's public Mathf.Rad2Deg.
        /// </summary>
        internal const float Rad2Deg = 57.29578f;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Log(float f) { return (float)Math.Log(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min) value = min; else if (value > max) value = max;
            return value;
        }
        public static int Clamp(int value, int min, int max)
        {
            if (value < min) value = min; else if (value > max) value = max;
            return value;
        }
        /// <summary>
        /// Internal in this stub, unlike Unity's public Mathf.Clamp01.
        /// </summary>
        internal static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        // Shortest signed difference between two angles in degrees, in (-180, 180]; NaN stays NaN.
        public static float DeltaAngle(float current, float target)
        {
            float t = target - current;
            float d = Clamp(t - (float)Math.Floor(t / 360f) * 360f, 0f, 360f);
            if (d > 180f) d -= 360f;
            return d;
        }
    }
}
