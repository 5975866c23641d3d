// Stand-in for Box2D.XNA's Body, holding only what the game uses.

using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    /// <summary>
    /// A rigid body whose origin is its center of mass. Only dynamic bodies take forces and
    /// pushes; a mass or inertia of float.MaxValue makes that part immovable.
    /// </summary>
    public class Body
    {
        internal readonly World world;
        internal readonly BodyType type;
        internal readonly List<Fixture> fixtures = new List<Fixture>();
        internal Vector2 position;
        internal float angle;
        internal Vector2 linearVelocity;
        internal float angularVelocity;
        internal Vector2 force;
        internal float torque;
        internal float invMass;
        internal float invI;
        private object userData;

        internal Body(World world, BodyDef def)
        {
            this.world = world;
            type = def.type;
            // As in Box2D, a dynamic body weighs 1 until it is given a mass.
            invMass = type == BodyType.Dynamic ? 1f : 0f;
        }

        public void SetUserData(object data)
        {
            userData = data;
        }

        public object GetUserData()
        {
            return userData;
        }

        public Fixture CreateFixture(FixtureDef def)
        {
            Fixture fixture = new Fixture(this, def, world.NextFixtureId());
            fixtures.Add(fixture);
            return fixture;
        }

        /// <summary>
        /// Ignored by static and kinematic bodies, as in Box2D; a mass of zero or less becomes 1.
        /// </summary>
        public void SetMassData(ref MassData massData)
        {
            if (type != BodyType.Dynamic)
                return;
            float mass = massData.mass > 0 ? massData.mass : 1f;
            invMass = mass == float.MaxValue ? 0f : 1f / mass;
            invI = massData.i > 0 && massData.i != float.MaxValue ? 1f / massData.i : 0f;
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// The body's angle in radians.
        /// </summary>
        public float Rotation
        {
            set { angle = value; }
        }

        public float GetAngle()
        {
            return angle;
        }

        public void SetLinearVelocity(Vector2 v)
        {
            linearVelocity = v;
        }

        public Vector2 GetLinearVelocity()
        {
            return linearVelocity;
        }

        public void SetAngularVelocity(float omega)
        {
            angularVelocity = omega;
        }

        public float GetAngularVelocity()
        {
            return angularVelocity;
        }

        /// <summary>
        /// Adds a force at a world point until the forces are cleared; off the body origin it also
        /// adds torque.
        /// </summary>
        public void ApplyForce(Vector2 force, Vector2 point)
        {
            this.force = this.force + force;
            Vector2 arm = point - position;
            torque += arm.X * force.Y - arm.Y * force.X;
        }
    }
}
