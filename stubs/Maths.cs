// Stand-in for the engine's maths types, with the members that the scripts and the host use and
// the engine's conventions: y up, z forward, Euler angles in degrees applied z, then x, then y.
using System;
using System.Globalization;

namespace UnityEngine;

/// <summary>
/// Every struct here holds public fields, and each operator returns a new value; Physics and the
/// tests use Vector3 and Quaternion for positions and rotations, and compare results through the
/// two-decimal ToString forms.
/// </summary>
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public void Set(float newX, float newY, float newZ) => (x, y, z) = (newX, newY, newZ);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => a * -1f;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => a * (1f / d);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public static Quaternion Euler(float x, float y, float z)
    {
        static Quaternion Axis(float deg, Vector3 a)
        {
            Vector3 v = a * MathF.Sin(deg * MathF.PI / 360);
            return new Quaternion(v.x, v.y, v.z, MathF.Cos(deg * MathF.PI / 360));
        }
        return Axis(y, Vector3.up) * Axis(x, Vector3.right) * Axis(z, Vector3.forward);
    }

    // With the world's up there is no roll: a yaw and a pitch toward the direction.
    public static Quaternion LookRotation(Vector3 forward)
    {
        Vector3 f = forward.normalized;
        return f.magnitude == 0f ? identity : Euler(-MathF.Asin(f.y) * 180 / MathF.PI, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
    }

    public Vector3 eulerAngles
    {
        get
        {
            static float Deg(double a) => (float)((a * 180 / Math.PI % 360 + 360) % 360);
            return new Vector3(Deg(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
                Deg(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))), Deg(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
        }
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color clear => new Color(0, 0, 0, 0);
    public static Color red => new Color(1, 0, 0, 1);

    public static Color Lerp(Color x, Color y, float t)
    {
        t = Math.Clamp(t, 0f, 1f);
        return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
    }
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
}
