// Stand-in for Box2D.XNA's World, holding only what the game uses.

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    /// <summary>
    /// Bodies, their contacts and the step that moves them. Contacts exist only between fixtures
    /// of two bodies, at least one of them dynamic, that overlap and that the contact filter
    /// allows; solid (non-sensor) contacts push the bodies apart.
    /// </summary>
    public class World
    {
        // Fixtures closer than this still touch, so bodies pushed apart to just touching keep
        // their contact instead of ending and beginning it every step.
        private const float Skin = 0.005f;

        private Vector2 gravity;
        private IContactFilter contactFilter;
        private IContactListener contactListener;
        private readonly List<Body> bodies = new List<Body>();
        private readonly List<Contact> contacts = new List<Contact>();
        private readonly Dictionary<long, Contact> contactsByKey = new Dictionary<long, Contact>();
        private int nextFixtureId;

        /// <summary>
        /// The stand-in never puts bodies to sleep, so doSleep changes nothing.
        /// </summary>
        public World(Vector2 gravity, bool doSleep)
        {
            this.gravity = gravity;
        }

        public IContactFilter ContactFilter
        {
            set { contactFilter = value; }
        }

        public IContactListener ContactListener
        {
            set { contactListener = value; }
        }

        internal int NextFixtureId()
        {
            return nextFixtureId++;
        }

        public Body CreateBody(BodyDef def)
        {
            Body body = new Body(this, def);
            bodies.Add(body);
            return body;
        }

        /// <summary>
        /// Ends the body's contacts (EndContact for each), then drops it.
        /// </summary>
        public void DestroyBody(Body body)
        {
            foreach (Contact contact in contacts.ToArray())
            {
                if (contact.fixtureA.body == body || contact.fixtureB.body == body)
                    EndContact(contact);
            }
            Relink();
            bodies.Remove(body);
        }

        public void ClearForces()
        {
            foreach (Body body in bodies)
            {
                body.force = Vector2.Zero;
                body.torque = 0;
            }
        }

        /// <summary>
        /// The first current contact, the rest following through GetNext(); null when none.
        /// </summary>
        public Contact GetContactList()
        {
            return contacts.Count > 0 ? contacts[0] : null;
        }

        /// <summary>
        /// Moves the bodies, updates the contacts (BeginContact, EndContact), then for each solid
        /// contact calls PreSolve, pushes the pair apart and calls PostSolve; forces are cleared
        /// at the end. With dt = 0 only the contacts are updated (and PreSolve called).
        /// Iteration counts other than positionIterations change nothing.
        /// </summary>
        public void Step(float dt, int velocityIterations, int positionIterations)
        {
            if (dt > 0)
                Integrate(dt);
            UpdateContacts();

            List<Contact> solid = new List<Contact>();
            foreach (Contact contact in contacts)
            {
                if (!contact.fixtureA.IsSensor() && !contact.fixtureB.IsSensor())
                    solid.Add(contact);
            }
            Manifold manifold = new Manifold();
            foreach (Contact contact in solid)
                contactListener?.PreSolve(contact, ref manifold);
            if (dt > 0)
            {
                foreach (Contact contact in solid)
                    StopApproach(contact);
                for (int i = 0; i < positionIterations; ++i)
                {
                    foreach (Contact contact in solid)
                        PushApart(contact);
                }
                ContactImpulse impulse = new ContactImpulse();
                foreach (Contact contact in solid)
                    contactListener?.PostSolve(contact, ref impulse);
            }
            ClearForces();
        }

        /// <summary>
        /// Reports each fixture whose box overlaps aabb until the callback returns false.
        /// </summary>
        public void QueryAABB(Func<Fixture, bool> callback, ref AABB aabb)
        {
            foreach (Body body in bodies)
            {
                foreach (Fixture fixture in body.fixtures)
                {
                    AABB box = fixture.GetAABB();
                    if (AABB.Overlap(ref box, ref aabb) && !callback(fixture))
                        return;
                }
            }
        }

        /// <summary>
        /// Dynamic bodies: v += (g + F/m)·dt and the same for spin; dynamic and kinematic bodies
        /// then move by their velocities.
        /// </summary>
        private void Integrate(float dt)
        {
            foreach (Body body in bodies)
            {
                if (body.type == BodyType.Static)
                    continue;
                if (body.type == BodyType.Dynamic)
                {
                    body.linearVelocity = body.linearVelocity + (gravity + body.force * body.invMass) * dt;
                    body.angularVelocity += body.torque * body.invI * dt;
                }
                body.position = body.position + body.linearVelocity * dt;
                body.angle += body.angularVelocity * dt;
            }
        }

        /// <summary>
        /// Ends contacts whose fixtures no longer touch or that a flagged refiltering refuses, and
        /// begins one for each touching pair without a contact that the filter allows (asked again
        /// every step while a refused pair touches).
        /// </summary>
        private void UpdateContacts()
        {
            foreach (Body body in bodies)
            {
                foreach (Fixture fixture in body.fixtures)
                {
                    AABB box = fixture.GetAABB();
                    box.lowerBound = box.lowerBound - new Vector2(Skin, Skin);
                    box.upperBound = box.upperBound + new Vector2(Skin, Skin);
                    fixture.stepBox = box;
                }
            }

            List<Fixture> pairsA = new List<Fixture>(), pairsB = new List<Fixture>();
            HashSet<long> touching = new HashSet<long>();
            for (int i = 0; i < bodies.Count; ++i)
            {
                Body bodyA = bodies[i];
                if (bodyA.type != BodyType.Dynamic)
                    continue;
                for (int j = 0; j < bodies.Count; ++j)
                {
                    Body bodyB = bodies[j];
                    // Each pair of dynamic bodies is met once, from the earlier of the two.
                    if (j == i || (bodyB.type == BodyType.Dynamic && j < i))
                        continue;
                    foreach (Fixture a in bodyA.fixtures)
                    {
                        foreach (Fixture b in bodyB.fixtures)
                        {
                            Vector2 normal;
                            if (!AABB.Overlap(ref a.stepBox, ref b.stepBox) || Collision.Depth(a, b, out normal) < -Skin)
                                continue;
                            pairsA.Add(a);
                            pairsB.Add(b);
                            touching.Add(Key(a, b));
                        }
                    }
                }
            }

            foreach (Contact contact in contacts.ToArray())
            {
                if (!touching.Contains(contact.key))
                    EndContact(contact);
            }
            for (int k = 0; k < pairsA.Count; ++k)
            {
                Contact contact;
                if (contactsByKey.TryGetValue(Key(pairsA[k], pairsB[k]), out contact))
                {
                    if (contact.refilter)
                    {
                        contact.refilter = false;
                        if (!ShouldCollide(contact.fixtureA, contact.fixtureB))
                            EndContact(contact);
                    }
                }
                else if (ShouldCollide(pairsA[k], pairsB[k]))
                {
                    contact = new Contact(pairsA[k], pairsB[k], Key(pairsA[k], pairsB[k]));
                    contacts.Add(contact);
                    contactsByKey.Add(contact.key, contact);
                    contactListener?.BeginContact(contact);
                }
            }
            Relink();
        }

        private bool ShouldCollide(Fixture a, Fixture b)
        {
            return contactFilter == null || contactFilter.ShouldCollide(a, b);
        }

        private void EndContact(Contact contact)
        {
            contacts.Remove(contact);
            contactsByKey.Remove(contact.key);
            contactListener?.EndContact(contact);
        }

        private void Relink()
        {
            for (int i = 0; i < contacts.Count; ++i)
                contacts[i].next = i + 1 < contacts.Count ? contacts[i + 1] : null;
        }

        private static long Key(Fixture a, Fixture b)
        {
            return ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
        }

        /// <summary>
        /// Removes the velocity with which the two bodies close in along the contact normal,
        /// shared by inverse mass (all of it goes to the movable one against an immovable one).
        /// </summary>
        private void StopApproach(Contact contact)
        {
            Body a = contact.fixtureA.body, b = contact.fixtureB.body;
            float weight = a.invMass + b.invMass;
            if (weight == 0)
                return;
            Vector2 normal;
            Collision.Depth(contact.fixtureA, contact.fixtureB, out normal);
            float approach = Vector2.Dot(b.linearVelocity - a.linearVelocity, normal);
            if (approach >= 0)
                return;
            a.linearVelocity = a.linearVelocity + normal * (approach * a.invMass / weight);
            b.linearVelocity = b.linearVelocity - normal * (approach * b.invMass / weight);
        }

        /// <summary>
        /// Moves overlapping bodies apart until they just touch, the lighter one the more.
        /// </summary>
        private void PushApart(Contact contact)
        {
            Body a = contact.fixtureA.body, b = contact.fixtureB.body;
            float weight = a.invMass + b.invMass;
            if (weight == 0)
                return;
            Vector2 normal;
            float depth = Collision.Depth(contact.fixtureA, contact.fixtureB, out normal);
            if (depth <= 0)
                return;
            a.position = a.position - normal * (depth * a.invMass / weight);
            b.position = b.position + normal * (depth * b.invMass / weight);
        }
    }
}
