// Stand-in of the Unity engine: vectors, rotations and Mathf, with the meaning Unity documents
// for each member that the game's scripts call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>Length 1 in the same direction, or zero for a vector too small to normalize.</summary>
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => FormattableString.Invariant($"({x:0.0}, {y:0.0}, {z:0.0})");
    }

    /// <summary>A rotation as a unit quaternion.</summary>
    public struct Quaternion
    {
        float x, y, z, w;
        Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            float half = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        /// <summary>Rotates z degrees around the z axis, then x around the x axis, then y around the y axis.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            Mul(Mul(Axis(y, 0, 1, 0), Axis(x, 1, 0, 0)), Axis(z, 0, 0, 1));

        /// <summary>The angles that Euler takes back, each in 0..360; at a pitch of ±90 the roll is 0.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                float sinPitch = Math.Clamp(2 * (w * x - y * z), -1f, 1f);
                float pitch = MathF.Asin(sinPitch), yaw, roll = 0;
                if (MathF.Abs(sinPitch) > 0.9999f)
                    yaw = MathF.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
                else
                {
                    yaw = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    roll = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                }
                return new Vector3(Wrap(pitch), Wrap(yaw), Wrap(roll));
            }
        }

        static float Wrap(float radians)
        {
            float d = radians * Mathf.Rad2Deg % 360;
            d = d < 0 ? d + 360 : d;
            return d >= 359.9995f ? 0 : d;
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(u × v) + 2u × (u × v), u being the vector part.
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        /// <summary>Where value lies between a and b, as 0..1.</summary>
        public static float InverseLerp(float a, float b, float value) => a == b ? 0 : Clamp01((value - a) / (b - a));

        /// <summary>
        /// Moves an angle toward target along the shorter way round, as a critically damped spring
        /// that takes about smoothTime to arrive; currentVelocity carries its speed between frames.
        /// </summary>
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime, omega = 2 / MathF.Max(0.0001f, smoothTime);
            float offset = current - (target = current + DeltaAngle(current, target));
            // Exact step of x'' = -2ωx' - ω²x over dt.
            float decay = MathF.Exp(-omega * dt), slope = (currentVelocity + omega * offset) * dt;
            currentVelocity = (currentVelocity - omega * slope) * decay;
            return target + (offset + slope) * decay;
        }

        static float DeltaAngle(float current, float target)
        {
            float d = (target - current) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }
}
