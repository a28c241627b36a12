// Small replacement of the physics library the game used on the phone, written from
// the game's calls: rigid bodies.
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Dynamics;

public class Body
{
    internal PhysicsSimulator Simulator;
    internal bool Disposed;
    internal float AngularVelocity, Torque;
    internal Vector2 Force;

    internal Body(float mass, float momentOfInertia)
    {
        Mass = mass;
        MomentOfInertia = momentOfInertia;
    }

    public Vector2 Position { get; set; }
    public float Rotation { get; set; }
    public Vector2 LinearVelocity { get; set; }
    public bool IsStatic { get; set; }
    public object Tag { get; set; }
    public float Mass { get; set; }
    // Positive infinity: the body never turns.
    public float MomentOfInertia { get; set; }

    // Contacts treat static bodies and bodies in no simulator as immovable; they push without
    // turning, so only torque turns a body.
    internal bool Moves => Simulator != null && !IsStatic;
    internal float InverseMass => Moves ? 1 / Mass : 0;

    public void ApplyForce(Vector2 force) => Force += force;
    public void ApplyTorque(float torque) => Torque += torque;
    public void ApplyImpulse(Vector2 impulse) => LinearVelocity += Vector2.Mul(impulse, 1 / Mass);

    public void Dispose()
    {
        Disposed = true;
        Simulator?.Bodies.Remove(this);
        Simulator = null;
    }
}
