/*
 * Mirrors game objects into a Box2D physics world with no gravity, so tiles and mobs collide
 * through the physics engine while the base collider keeps its own collections. Adding a mob or
 * tile first registers it with the base, then builds a body with a solid and a sensor fixture and
 * stores that body in the gob's collision info; removal destroys the body before the base removal.
 * Each Update copies mob state into the bodies, records the current contacts on both gobs, steps
 * the world, then copies positions and velocities back unless the mob is stuck. Region queries
 * share the collectionBounds, collection and onlyMobs fields with the AddToCollection callback.
 */
using System.Collections.Generic;
using Cursed.gob;
using Cursed.geom;
using Cursed.gob.mob;
using Cursed.gob.tile;
using Box2D.XNA;
using Microsoft.Xna.Framework;

namespace Cursed.col {
    public class Box2DCollider : QTCollider {

        /// <summary>
        /// Rebuilt by Clear, which discards every body along with the old world.
        /// </summary>
        private World world;

        /// <summary>
        /// Query state: each query method sets these three before calling QueryAABB, and
        /// AddToCollection reads them during the query, so only the most recent query's values
        /// remain afterwards.
        /// </summary>
        private Bounds collectionBounds;
        private ICollection<Gob> gobCollection;
        private ICollection<Mob> mobCollection;
        private bool onlyMobs;

        public Box2DCollider(CursedGame game) : base(game) {
            // A zero gravity vector means bodies move only from the velocities and forces copied
            // in from the mobs.
            world = new World(new Vector2(), true);
            world.ContactFilter = new B2DContactFilter();
            world.ContactListener = new B2DContactListener();
        }

        /// <summary>
        /// Builds the body for one gob; isFixed gives it maximal mass so contacts cannot push it.
        /// It returns without a body when world is null or the shape is neither Rect nor Circle,
        /// leaving CollisionInfo unset, which is why Update and the remove methods check
        /// CollisionInfo for null.
        /// </summary>
        private void b2dAddGob(Gob gob, bool isFixed) {

            if (world == null) {
                return;
            }

            IShape shape = gob.Shape;
            // Puts the shape at the origin with no rotation and unit scale so the fixture is built
            // in body-local coordinates; the body position set further down places it in the
            // world.
            shape.setTransform(new Vector2(), 0, 1f);

            FixtureDef fixtureDef = new FixtureDef();

            // Apply scale if gob is a mob
            float scale = 1f;
            if(gob is Mob) {
                scale = (gob as Mob).MobInfo.Scale;
            }

            // Set the fixture shape
            if (shape is Rect) {
                Rect rect = (shape as Rect);
                PolygonShape polyShape = new PolygonShape();
                // Width, height and center are scaled, so a mob with scale 2 and a 1x1 rect gets
                // a 1 half-width and a 1 half-height.
                polyShape.SetAsBox(rect.Width*scale/2, rect.Height*scale/2, rect.Center*scale, 0);
                // SetAsBox with an offset center moves the centroid to that center; zeroing it
                // keeps the mass centre at the body origin.
                polyShape._centroid = new Vector2();
                fixtureDef.shape = polyShape;
                fixtureDef.friction = 0;
            } else if (shape is Circle) {
                Circle circle =  (shape as Circle);
                CircleShape circleShape = new CircleShape();
                // Scaled the same way as the rectangle: a mob with scale 2 and a radius 0.5 circle
                // gets radius 1, and the center offset doubles as well.
                circleShape._radius = circle.Radius * scale;
                circleShape._p = circle.Center * scale;
                fixtureDef.shape = circleShape;
                fixtureDef.friction = 0;
            } else {
                return;
            }

            // Tiles are static and never move, effects are kinematic (moved by their velocity but
            // not by forces or contacts), and everything else is dynamic.
            BodyDef bodyDef = new BodyDef();
            if(gob is Tile) {
                bodyDef.type = BodyType.Static;
            } else if(gob.IsEffect) {
                bodyDef.type = BodyType.Kinematic;
            } else {
                bodyDef.type = BodyType.Dynamic;
            }
            Body body = world.CreateBody(bodyDef);
            body.SetUserData(gob);
            Fixture solidFixture = body.CreateFixture(fixtureDef);
            solidFixture.SetUserData(gob);

            // The same definition is reused with isSensor set, so each body gets a second fixture
            // of identical shape that reports overlaps without a collision response. Both fixtures
            // carry the gob, so a region query can report the same gob once per fixture.
            fixtureDef.isSensor = true;
            Fixture sensorFixture = body.CreateFixture(fixtureDef);
            sensorFixture.SetUserData(gob);

            MassData massData;
            // A non-fixed gob is cast to Mob, so only mobs may be added with isFixed false; tiles
            // always pass true. Inertia is float.MaxValue in both branches, so contacts barely
            // change a body's spin.
            if (isFixed) {
                massData = new MassData();
                massData.mass = float.MaxValue;
                massData.i = float.MaxValue;
            } else {
                massData = new MassData();
                massData.mass = (gob as Mob).MobInfo.Mass;
                massData.i = float.MaxValue;
            }
            body.SetMassData(ref massData);

            // Init coordinates properly
            body.Position = gob.GobInfo.Loc;

            // Update, the remove methods and the contact loop all reach the body through this
            // object.
            gob.CollisionInfo = new B2DCollisionInfo(body);
        }

        /// <summary>
        /// Swapping in a fresh world drops every body at once; the filter and listener are set
        /// again because they belonged to the old world.
        /// </summary>
        public override void Clear() {
            world = new World(new Vector2(), true);
            world.ContactFilter = new B2DContactFilter();
            world.ContactListener = new B2DContactListener();
            base.Clear();
        }

        /// <summary>
        /// Collisions are resolved by world.Step inside Update.
        /// </summary>
        public override void HandleCollisions() {

        }

        /// <summary>
        /// The order matters: mob state is pushed into the bodies, contacts are recorded, the world
        /// is stepped, and only then are results pulled back into the mobs.
        /// </summary>
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime) {

            // Removes forces left on the bodies, so only the forces applied below act during this
            // step.
            world.ClearForces();

            // The whole elapsed time in seconds, so a 16 ms frame gives a step of 0.016 seconds.
            float timeStep = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Update positions before collisions
            foreach (Mob mob in mobs) {
                if (mob.CollisionInfo == null) continue;
                Body body = (mob.CollisionInfo as B2DCollisionInfo).body;
                // The game-side state overrides the body before the step, so any change made to a
                // mob outside the physics is kept.
                body.Position = mob.GobInfo.Loc;
                body.SetLinearVelocity(mob.MobInfo.Vel);
                body.Rotation = mob.MobInfo.Theta;
                body.SetAngularVelocity(mob.MobInfo.Omega);

                // The force is applied at the mob's location, which is the body position just set,
                // so it adds no torque.
                body.ApplyForce(mob.Force, mob.GobInfo.Loc);
                mob.UpdatePosition(timeStep);
            }

            // Update contact lists
            Contact contact = world.GetContactList();
            Gob gob1;
            Gob gob2;
            B2DCollisionInfo collision1;
            B2DCollisionInfo collision2;
            while (contact != null) {
                gob1 = contact.GetFixtureA().GetBody().GetUserData() as Gob;
                gob2 = contact.GetFixtureB().GetBody().GetUserData() as Gob;
                collision1 = gob1.CollisionInfo as B2DCollisionInfo;
                collision2 = gob2.CollisionInfo as B2DCollisionInfo;
                collision1.contacts.Add(contact);
                collision2.contacts.Add(contact);
                contact = contact.GetNext();
            }
            
            // Five velocity iterations and five position iterations per step.
            world.Step(timeStep, 5, 5);

            // Update positions after collisions
            foreach (Mob mob in mobs) {
                if (mob.CollisionInfo == null) continue;
                Body body = (mob.CollisionInfo as B2DCollisionInfo).body;
                // A stuck mob keeps its game-side state; the simulated result is ignored, and the
                // next Update resets the body to the mob's location again.
                if (!mob.MobInfo.Stuck) {
                    mob.GobInfo.Loc = body.Position;
                    mob.MobInfo.Vel = body.GetLinearVelocity();
                    mob.MobInfo.Theta = body.GetAngle();
                    mob.MobInfo.Omega = body.GetAngularVelocity();
                }
            }
        }

        /// <summary>
        /// A gob that is neither a Mob nor a Tile is not added anywhere, not even to the base
        /// collections.
        /// </summary>
        public override void AddGob(Gob gob) {
            // Handle for mobs and tiles only
            if (gob is Mob) {
                AddMob(gob as Mob);
            }
            if (gob is Tile) {
                AddTile(gob as Tile);
            }
        }

        public override void RemoveGob(Gob gob) {
            if (gob is Mob) {
                RemoveMob(gob as Mob);
            }
            if (gob is Tile) {
                RemoveTile(gob as Tile);
            }
        }

        public override void AddMob(Mob mob) {
            base.AddMob(mob);
            // Stuck is read only here to choose fixed mass; changing Stuck later changes whether
            // Update copies results back, not the body's mass.
            b2dAddGob(mob, mob.MobInfo.Stuck);
        }

        public override void RemoveMob(Mob mob) {
            // A gob that never got a body has none to destroy; it leaves the base collections.
            if (mob.CollisionInfo == null) { base.RemoveMob(mob); return; }
            Body body = (mob.CollisionInfo as B2DCollisionInfo).body;
            // The body is taken from CollisionInfo, so it is destroyed before CollisionInfo is
            // cleared.
            world.DestroyBody(body);
            mob.CollisionInfo = null;
            base.RemoveMob(mob);
        }

        public override void AddTile(Tile tile) {
            base.AddTile(tile);
            b2dAddGob(tile, true);
        }

        public override void RemoveTile(Tile tile) {
            if (tile.CollisionInfo == null) { base.RemoveTile(tile); return; }
            Body body = (tile.CollisionInfo as B2DCollisionInfo).body;
            world.DestroyBody(body);
            tile.CollisionInfo = null;
            base.RemoveTile(tile);
        }

        /// <summary>
        /// QueryAABB calls this for every fixture whose broad-phase box overlaps the query box; the
        /// exact Bounds test then filters them. Returning true in every case makes the query
        /// continue through all candidates.
        /// </summary>
        private bool AddToCollection(Fixture fixture) {
            Gob gob = ((Gob)fixture.GetUserData());
            if(!gob.Bounds.Intersects(collectionBounds)) return true;
            if(onlyMobs) {
                if (gob is Mob) mobCollection.Add((Mob)gob);
            } else {
                gobCollection.Add(gob);
            }
            return true;
        }

        /// <summary>
        /// A new HashSet per call collapses the duplicate report from each body's two fixtures; the
        /// caller owns the returned set.
        /// </summary>
        public override ICollection<Gob> GobsInBounds(Bounds bounds) {
            collectionBounds = bounds;
            gobCollection = new HashSet<Gob>();
            onlyMobs = false;
            AABB aabb = new AABB();
            aabb.lowerBound = new Vector2(bounds.MinX, bounds.MinY);
            aabb.upperBound = new Vector2(bounds.MaxX, bounds.MaxY);
            world.QueryAABB(AddToCollection, ref aabb);
            return gobCollection;
        }

        /// <summary>
        /// Same as GobsInBounds, but onlyMobs makes the callback drop anything that is not a Mob.
        /// </summary>
        public override ICollection<Mob> MobsInBounds(Bounds bounds) {
            collectionBounds = bounds;
            mobCollection = new HashSet<Mob>();
            onlyMobs = true;
            AABB aabb = new AABB();
            aabb.lowerBound = new Vector2(bounds.MinX, bounds.MinY);
            aabb.upperBound = new Vector2(bounds.MaxX, bounds.MaxY);
            world.QueryAABB(AddToCollection, ref aabb);
            return mobCollection;
        }

        /// <summary>
        /// Adds to the caller's pool without clearing it, so earlier contents stay; whether a gob
        /// reported by both its fixtures appears twice depends on the pool's own Add.
        /// </summary>
        public override void CollectMobsInBounds(Bounds bounds, ICollection<Mob> pool) {
            collectionBounds = bounds;
            mobCollection = pool;
            onlyMobs = true;
            AABB aabb = new AABB();
            aabb.lowerBound = new Vector2(bounds.MinX, bounds.MinY);
            aabb.upperBound = new Vector2(bounds.MaxX, bounds.MaxY);
            world.QueryAABB(AddToCollection, ref aabb);
        }

        /// <summary>
        /// Fills the caller's pool with gobs of every kind, with the same duplicate behaviour as
        /// CollectMobsInBounds.
        /// </summary>
        public override void CollectGobsInBounds(Bounds bounds, ICollection<Gob> pool) {
            collectionBounds = bounds;
            gobCollection = pool;
            onlyMobs = false;
            AABB aabb = new AABB();
            aabb.lowerBound = new Vector2(bounds.MinX, bounds.MinY);
            aabb.upperBound = new Vector2(bounds.MaxX, bounds.MaxY);
            world.QueryAABB(AddToCollection, ref aabb);
        }
    }
}
