// Stand-in for the Unity engine (not the engine itself): vectors, bounds, random numbers and time.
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

        public static Vector2 up => new Vector2(0, 1);

        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static float Distance(Vector2 a, Vector2 b) => ((Vector3)a - b).magnitude;

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) =>
            Vector3.MoveTowards(current, target, maxDistanceDelta);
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

        public static Vector3 left => new Vector3(-1, 0, 0);

        public static Vector3 right => new Vector3(1, 0, 0);

        public float this[int axis]
        {
            get => axis == 0 ? x : axis == 1 ? y : z;
            set
            {
                if (axis == 0) x = value;
                else if (axis == 1) y = value;
                else z = value;
            }
        }

        internal float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // Equal when closer than 1e-5, as Unity compares them.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Here identity is the default value, while Unity's identity is (0, 0, 0, 1) and its
        /// default is all zeros.
        /// </summary>
        public static Quaternion identity => default;
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min => center - size * 0.5f;

        public Vector3 max => center + size * 0.5f;
    }

    public static class Random
    {
        // A fixed seed, so the same input plays the same game.
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed) => generator = new System.Random(seed);

        // max excluded
        public static int Range(int min, int max) => generator.Next(min, max);

        // both ends included
        public static float Range(float min, float max) => min + (max - min) * (generator.Next(0x1000001) / (float)0x1000000);
    }

    public static class Time
    {
        public static float timeScale = 1;

        // The frame's time times timeScale.
        public static float deltaTime { get; internal set; }
    }
}
