// Small replacement of the physics library the game used on the phone, written from
// the game's calls: body and geom makers.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Factories;

public class BodyFactory
{
    BodyFactory() { }

    public static BodyFactory Instance { get; } = new BodyFactory();

    // In no simulator: only the code moves it.
    public Body CreateBody(float mass, float momentOfInertia) => new Body(mass, momentOfInertia);

    public Body CreateRectangleBody(PhysicsSimulator simulator, float width, float height, float mass) =>
        Add(simulator, new Body(mass, mass * (width * width + height * height) / 12));

    public Body CreateCircleBody(PhysicsSimulator simulator, float radius, float mass) =>
        Add(simulator, new Body(mass, mass * radius * radius / 2));

    public Body CreatePolygonBody(PhysicsSimulator simulator, Vertices vertices, float mass) =>
        Add(simulator, CreatePolygonBody(vertices, mass));

    public Body CreatePolygonBody(Vertices vertices, float mass)
    {
        // Moment about the origin, summed over the triangles from the origin.
        float sum = 0, area = 0;
        for (int i = 0; i < vertices.Count; i++)
        {
            Vector2 a = vertices[i], b = vertices[(i + 1) % vertices.Count];
            float twice = Math.Abs(Vector2.Cross(a, b));
            sum += twice * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b));
            area += twice;
        }
        return new Body(mass, area == 0 ? mass : mass * sum / (6 * area));
    }

    static Body Add(PhysicsSimulator simulator, Body body)
    {
        body.Simulator = simulator;
        simulator.Bodies.Add(body);
        return body;
    }
}

public class GeomFactory
{
    GeomFactory() { }

    public static GeomFactory Instance { get; } = new GeomFactory();

    // In no simulator: it never collides.
    public Geom CreateRectangleGeom(Body body, float width, float height)
    {
        float x = width / 2, y = height / 2;
        return new Geom(null, body, new Vertices(new Vector2[] { new(-x, -y), new(x, -y), new(x, y), new(-x, y) }));
    }

    // The vertices are copied; polygon collision needs no grid.
    public List<Geom> CreateSATPolygonGeom(PhysicsSimulator simulator, Body body, Vertices vertices, float collisionGridSize) =>
        new List<Geom> { new Geom(simulator, body, new Vertices(vertices.ToArray())) };

    public Geom CreateCircleGeom(PhysicsSimulator simulator, Body body, float radius, int numberOfEdges)
    {
        Vertices v = new Vertices();
        for (int i = 0; i < numberOfEdges; i++)
        {
            double angle = 2 * Math.PI * i / numberOfEdges;
            v.Add(new(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle)));
        }
        return new Geom(simulator, body, v);
    }
}
