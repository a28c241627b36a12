// Small replacement of the physics library the game used on the phone, written from
// the game's calls: the world that moves and collides.
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics;

public enum NarrowPhaseCollider
{
    SAT
}

public class PhysicsSimulator
{
    // Overlap left so that resting bodies stay touching (m); slower approaches do not bounce (m/s).
    const float Slop = 0.01f, BounceSpeed = 0.5f;

    internal List<Body> Bodies = new();
    internal List<Geom> Geoms = new();

    public PhysicsSimulator(Vector2 gravity)
    {
        Gravity = gravity;
        Iterations = 5;
    }

    /// <summary>
    /// This stub only stores these two settings and never reads them, while Farseer uses them to
    /// choose the narrow-phase test and to limit the contacts found per pair.
    /// </summary>
    public static NarrowPhaseCollider NarrowPhaseCollider { get; set; }
    public static int MaxContactsToDetect { get; set; }
    public Vector2 Gravity { get; set; }
    public int Iterations { get; set; }

    public void Update(float seconds)
    {
        foreach (Body b in Bodies)
        {
            if (!b.IsStatic)
            {
                b.LinearVelocity += Vector2.Mul(Gravity + Vector2.Mul(b.Force, 1 / b.Mass), seconds);
                b.AngularVelocity += b.Torque / b.MomentOfInertia * seconds;
                b.Position += Vector2.Mul(b.LinearVelocity, seconds);
                b.Rotation += b.AngularVelocity * seconds;
            }
            b.Force = Vector2.Zero;
            b.Torque = 0;
        }

        List<Contact> contacts = new();
        Geom[] geoms = Geoms.ToArray();
        foreach (Geom g in geoms)
        {
            g.Place();
        }
        for (int i = 0; i < geoms.Length; i++)
        {
            for (int j = i + 1; j < geoms.Length; j++)
            {
                Contact c = Find(geoms[i], geoms[j]);
                // The single & runs the OnCollision handlers of both geoms even after the first
                // refuses, and a refused pair gets no contact this step. The ContactList passed is
                // always empty here, unlike Farseer, which hands the handlers the contacts it
                // found.
                if (c != null && geoms[i].Accepts(geoms[j]) & geoms[j].Accepts(geoms[i]))
                {
                    contacts.Add(c);
                }
            }
        }

        for (int k = 0; k < Math.Max(1, Iterations); k++)
        {
            contacts.ForEach(c => c.Bounce());
        }
        // A few passes so that stacks settle.
        for (int k = 0; k < 4; k++)
        {
            contacts.ForEach(c => c.Push());
        }
    }

    // The geom whose polygon holds the point, or null.
    public Geom Collide(float x, float y)
    {
        foreach (Geom g in Geoms)
        {
            g.Place();
            if (!g.Body.Disposed && Geom.Contains(g.World, new(x, y)))
            {
                return g;
            }
        }
        return null;
    }

    // Separating axes: the edge normals of both polygons. The normal points from A to B
    // along the axis of the shortest push.
    static Contact Find(Geom ga, Geom gb)
    {
        Body a = ga.Body, b = gb.Body;
        if (a == b || a.Disposed || b.Disposed || !a.Moves && !b.Moves)
        {
            return null;
        }
        Contact c = new()
        {
            A = a, B = b, StartA = a.Position, StartB = b.Position, Depth = float.MaxValue,
            Restitution = (ga.RestitutionCoefficient + gb.RestitutionCoefficient) / 2,
            Friction = (ga.FrictionCoefficient + gb.FrictionCoefficient) / 2
        };
        foreach (Vector2[] p in new[] { ga.World, gb.World })
        {
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 edge = Vector2.Sub(p[(i + 1) % p.Length], p[i]), axis = Vector2.Mul(new(-edge.Y, edge.X), 1 / edge.Length());
                float forward = ga.World.Max(v => Vector2.Dot(v, axis)) - gb.World.Min(v => Vector2.Dot(v, axis));
                float backward = gb.World.Max(v => Vector2.Dot(v, axis)) - ga.World.Min(v => Vector2.Dot(v, axis));
                if (forward <= 0 || backward <= 0)
                {
                    return null;
                }
                if (Math.Min(forward, backward) < c.Depth)
                {
                    c.Depth = Math.Min(forward, backward);
                    c.Normal = Vector2.Mul(axis, forward < backward ? 1 : -1);
                }
            }
        }
        return c;
    }

    class Contact
    {
        public Body A, B;
        public Vector2 Normal, StartA, StartB;
        public float Depth, Restitution, Friction;

        void Apply(Vector2 impulse, float share)
        {
            A.LinearVelocity += Vector2.Mul(impulse, -A.InverseMass / share);
            B.LinearVelocity += Vector2.Mul(impulse, B.InverseMass / share);
        }

        // A change of speed along the normal, by restitution, then along the surface, by friction,
        // shared by inverse mass.
        public void Bounce()
        {
            Vector2 relative = Vector2.Sub(B.LinearVelocity, A.LinearVelocity), tangent = new(-Normal.Y, Normal.X);
            float approach = Vector2.Dot(relative, Normal), slide = Vector2.Dot(relative, tangent), share = A.InverseMass + B.InverseMass;
            if (approach < 0)
            {
                float push = -(1 + (-approach > BounceSpeed ? Restitution : 0)) * approach;
                Apply(Vector2.Mul(Normal, push), share);
                Apply(Vector2.Mul(tangent, -Math.Sign(slide) * Math.Min(Math.Abs(slide), Friction * push)), share);
            }
        }

        // Pushes apart by the depth that earlier pushes left.
        public void Push()
        {
            Vector2 moved = Vector2.Sub(Vector2.Sub(B.Position, StartB), Vector2.Sub(A.Position, StartA));
            float share = A.InverseMass + B.InverseMass, depth = Depth - Vector2.Dot(moved, Normal) - Slop;
            if (depth > 0)
            {
                Vector2 move = Vector2.Mul(Normal, depth / share);
                A.Position += Vector2.Mul(move, -A.InverseMass);
                B.Position += Vector2.Mul(move, B.InverseMass);
            }
        }
    }
}
