// Small replacement of the physics library the game used on the phone, written from
// the game's calls: collision polygons.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Collisions;

// Returning false cancels the contact.
public delegate bool CollisionEventHandler(Geom geom1, Geom geom2, ContactList contactList);

public class Vertices : List<Vector2>
{
    public Vertices() { }

    public Vertices(Vector2[] vertices) : base(vertices) { }
}

public class ContactList
{
    internal ContactList() { }
}

public class Geom
{
    internal Body Body;
    internal PhysicsSimulator Simulator;
    // The polygon placed at the body's position and rotation.
    internal Vector2[] World;

    internal Geom(PhysicsSimulator simulator, Body body, Vertices vertices)
    {
        Body = body;
        LocalVertices = vertices;
        FrictionCoefficient = 0.2f;
        Simulator = simulator;
        simulator?.Geoms.Add(this);
    }

    public object Tag { get; set; }
    public float RestitutionCoefficient { get; set; }
    public float FrictionCoefficient { get; set; }
    public Vertices LocalVertices { get; private set; }
    public event CollisionEventHandler OnCollision;

    internal bool Accepts(Geom other) => OnCollision == null || OnCollision(this, other, new ContactList());

    internal void Place()
    {
        float c = (float)Math.Cos(Body.Rotation), s = (float)Math.Sin(Body.Rotation);
        Vector2 p = Body.Position;
        World = LocalVertices.ConvertAll(v => new Vector2(p.X + c * v.X - s * v.Y, p.Y + s * v.X + c * v.Y)).ToArray();
    }

    // Inside a convex polygon, of either winding, when on no edge's outer side.
    internal static bool Contains(Vector2[] polygon, Vector2 point)
    {
        bool left = false, right = false;
        for (int i = 0; i < polygon.Length; i++)
        {
            Vector2 a = polygon[i];
            float side = Vector2.Cross(Vector2.Sub(polygon[(i + 1) % polygon.Length], a), Vector2.Sub(point, a));
            left |= side < 0;
            right |= side > 0;
        }
        return polygon.Length > 2 && !(left && right);
    }

    public void Dispose()
    {
        Simulator?.Geoms.Remove(this);
        Simulator = null;
    }
}
