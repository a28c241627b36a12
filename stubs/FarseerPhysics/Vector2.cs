// Small replacement of the physics library the game used on the phone, written from
// the game's calls: 2D vector.
using System;

namespace FarseerGames.FarseerPhysics.Mathematics;

public struct Vector2
{
    public float X;
    public float Y;

    public Vector2(float x, float y)
    {
        X = x;
        Y = y;
    }

    public static Vector2 Zero => new(0, 0);

    public float Length() => (float)Math.Sqrt(X * X + Y * Y);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.X + b.X, a.Y + b.Y);
    public static bool operator ==(Vector2 a, Vector2 b) => a.X == b.X && a.Y == b.Y;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public override bool Equals(object obj) => obj is Vector2 && this == (Vector2)obj;
    public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397);

    // For the simulator only.
    internal static Vector2 Sub(Vector2 a, Vector2 b) => new(a.X - b.X, a.Y - b.Y);
    internal static Vector2 Mul(Vector2 a, float s) => new(a.X * s, a.Y * s);
    internal static float Dot(Vector2 a, Vector2 b) => a.X * b.X + a.Y * b.Y;
    internal static float Cross(Vector2 a, Vector2 b) => a.X * b.Y - a.Y * b.X;
}
