// Stand-in for Unity's math types (Vector3, Quaternion, Mathf, Ray, RaycastHit, Rect), handing the work
// on to System.Numerics. Euler angles follow Unity: applied in Z, X, Y order, read back in 0 to 360.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return N.Vector3.Lerp(a, b, Math.Clamp(t, 0, 1));
        }

        public static implicit operator N.Vector3(Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
        public static implicit operator Vector3(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        const float Deg = MathF.PI / 180;
        N.Quaternion q;

        public static implicit operator N.Quaternion(Quaternion r) { return r.q; }
        public static implicit operator Quaternion(N.Quaternion q) { return new Quaternion { q = q }; }

        public static Quaternion Euler(Vector3 euler)
        {
            return N.Quaternion.CreateFromYawPitchRoll(euler.y * Deg, euler.x * Deg, euler.z * Deg);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
                float y = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3((x / Deg + 360) % 360, (y / Deg + 360) % 360, (z / Deg + 360) % 360);
            }
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return N.Quaternion.Lerp(a, b, Math.Clamp(t, 0, 1));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return N.Quaternion.Slerp(a, b, Math.Clamp(t, 0, 1));
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        /// <summary>The shortest signed angle from current to target, in -180 to 180.</summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = ((target - current) % 360 + 360) % 360;
            return delta > 180 ? delta - 360 : delta;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
