// Stand-in for the Unity engine, not the engine: the vector and quaternion math the scripts call,
// handed on to System.Numerics where it does the work.
using Numerics = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 left => new Vector2(-1, 0);
    public static Vector2 right => new Vector2(1, 0);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => default;
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static implicit operator Numerics.Vector3(Vector3 v) => new Numerics.Vector3(v.x, v.y, v.z);
    public static implicit operator Vector3(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
}

public struct Quaternion
{
    private Numerics.Quaternion _value;

    private Quaternion(Numerics.Quaternion value) => _value = value;

    public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

    // Turns about z, then x, then y, in degrees; z turns counter-clockwise.
    public static Quaternion Euler(float x, float y, float z)
    {
        return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
    }

    /// <summary>
    /// A zero forward normalizes to NaN here, while Unity returns the identity rotation.
    /// </summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Numerics.Vector3 z = Numerics.Vector3.Normalize(forward);
        Numerics.Vector3 x = Numerics.Vector3.Normalize(Numerics.Vector3.Cross(upwards, z));
        Numerics.Vector3 y = Numerics.Vector3.Cross(z, x);
        return new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(new Numerics.Matrix4x4(
            x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        return new Quaternion(Numerics.Quaternion.Slerp(a._value, b._value, System.Math.Clamp(t, 0, 1)));
    }

    public static Quaternion Inverse(Quaternion rotation) => new Quaternion(Numerics.Quaternion.Inverse(rotation._value));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a._value * b._value);
    public static Vector3 operator *(Quaternion rotation, Vector3 point) => Numerics.Vector3.Transform(point, rotation._value);
}

public static class Mathf
{
    public const float Rad2Deg = (float) (180 / System.Math.PI);
    public const float Deg2Rad = (float) (System.Math.PI / 180);

    public static float Atan2(float y, float x) => (float) System.Math.Atan2(y, x);
    public static int Clamp(int value, int min, int max) => System.Math.Clamp(value, min, max);
}
