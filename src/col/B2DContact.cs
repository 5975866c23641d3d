/*
 * Tracks which game objects touch or see each other, using two paths. Box2D calls the contact
 * listener and filter for physics fixtures. A fixture's user data is either a gob or a
 * ViewUserData, which marks that fixture as its owner's field of view. Contacts between two gobs
 * update both gobs' touch state and their B2DCollisionInfo contact sets. Contacts between a view
 * and a mob update the view owner's SeenMobs. QTCollider is a separate grid-based collider: each
 * Update rebuilds a quadtree of mobs, looks up tiles in a grid, records touches, and then moves
 * the mobs.
 */
using System;
using System.Collections.Generic;

using Box2D.XNA;

using Microsoft.Xna.Framework;

using Cursed.geom;
using Cursed.gob;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;
using Cursed.gob.tile;

namespace Cursed.col
{
    /// <summary>
    /// Marks a fixture as the field of view of the wrapped gob, so the listener and filter treat it
    /// as a viewer and not as a body.
    /// </summary>
    public class ViewUserData
    {
        public Gob gob;
        public ViewUserData(Gob gob)
        {
            this.gob = gob;
        }
    }

    /// <summary>
    /// Per-gob Box2D state: the gob's body and the set of contacts it currently has. BeginContact
    /// fills the set and EndContact empties it.
    /// </summary>
    public class B2DCollisionInfo
    {
        public Body body;
        public HashSet<Contact> contacts;
        public B2DCollisionInfo(Body body)
        {
            this.body = body;
            contacts = new HashSet<Contact>();
        }
    }
    /// <summary>
    /// BeginContact and EndContact mirror each other, so every Add here has a matching Remove.
    /// ShouldCollide rejects pairs of two views, so only view–mob pairs and gob–gob pairs are
    /// expected to reach these methods.
    /// </summary>
    public class B2DContactListener : IContactListener
    {
        public void BeginContact(Contact contact)
        {
            Fixture fixtureA = contact.GetFixtureA();
            Fixture fixtureB = contact.GetFixtureB();
            bool viewA = fixtureA.GetUserData() is ViewUserData;
            bool viewB = fixtureB.GetUserData() is ViewUserData;
            // Exactly one side is a view. A mob entering it is recorded in the owner's SeenMobs;
            // any other gob is ignored.
            if (viewA != viewB)
            {
                if (viewA && fixtureB.GetUserData() is Mob)
                {
                    (((ViewUserData)fixtureA.GetUserData()).gob).SeenMobs.Add((Mob)fixtureB.GetUserData());
                }
                if (viewB && fixtureA.GetUserData() is Mob)
                {
                    (((ViewUserData)fixtureB.GetUserData()).gob).SeenMobs.Add((Mob)fixtureA.GetUserData());
                }
            }
            else
            {
                // Both sides are gobs here. Each one is told about the other, and the same Contact
                // is added to both gobs' contact sets, so a gob can read its current contacts from
                // CollisionInfo.
                Gob A = (Gob)fixtureA.GetUserData();
                Gob B = (Gob)fixtureB.GetUserData();
                A.Touch(B);
                B.Touch(A);

                ((B2DCollisionInfo)A.CollisionInfo).contacts.Add(contact);
                ((B2DCollisionInfo)B.CollisionInfo).contacts.Add(contact);

            }

        }
        /// <summary>
        /// Undoes BeginContact for the same pair. It removes the mob from SeenMobs, or untouches
        /// both gobs and drops the contact from both sets.
        /// </summary>
        public void EndContact(Contact contact)
        {
            Fixture fixtureA = contact.GetFixtureA();
            Fixture fixtureB = contact.GetFixtureB();

            bool viewA = fixtureA.GetUserData() is ViewUserData;
            bool viewB = fixtureB.GetUserData() is ViewUserData;
            if (viewA != viewB)
            {
                if (viewA && fixtureB.GetUserData() is Mob)
                {
                    (((ViewUserData)fixtureA.GetUserData()).gob).SeenMobs.Remove((Mob)fixtureB.GetUserData());
                }
                if (viewB && fixtureA.GetUserData() is Mob)
                {
                    (((ViewUserData)fixtureB.GetUserData()).gob).SeenMobs.Remove((Mob)fixtureA.GetUserData());
                }
            }
            else
            {
                Gob A = (Gob)fixtureA.GetUserData();
                Gob B = (Gob)fixtureB.GetUserData();

                A.Untouch(B);
                B.Untouch(A);

                ((B2DCollisionInfo) A.CollisionInfo).contacts.Remove(contact);
                ((B2DCollisionInfo) B.CollisionInfo).contacts.Remove(contact);
            }
        }
        public void PostSolve(Contact contact, ref ContactImpulse impulse)
        {
        }
        public void PreSolve(Contact contact, ref Manifold oldManifold)
        {
        }
    }
    /// <summary>
    /// Decides which fixture pairs Box2D lets into contact. Returning false here means BeginContact
    /// and EndContact are never called for that pair.
    /// </summary>
    public class B2DContactFilter : IContactFilter
    {
        /// <summary>
        /// Ray casts are allowed to hit every fixture.
        /// </summary>
        public bool RayCollide(object userData, Fixture fixture)
        {
            return true;
        }
        public bool ShouldCollide(Fixture fixtureA, Fixture fixtureB)
        {
            // `is` binds tighter than `!=`, so this compares the two "is a view" results. It is
            // true when exactly one fixture is a view.
            if (fixtureA.GetUserData() is ViewUserData != fixtureB.GetUserData() is ViewUserData)
            {
                // Only writes a message to the console for a familiar–life blob pair; it does not
                // change the result.
                if((fixtureA.GetUserData() is Familiar || fixtureB.GetUserData() is Familiar))
                {
                    if(fixtureA.GetUserData() is LifeBlob || fixtureB.GetUserData() is LifeBlob)
                    {
                        Console.WriteLine("familiar and life blob");
                    }
                }
                // A view only registers mobs. A view over a tile or another non-mob gob never
                // produces a contact.
                return fixtureA.GetUserData() is Mob || fixtureB.GetUserData() is Mob;
            }
            else
            {
                // Two views give no gobs, so they fall to the null check below.
                Gob A = fixtureA.GetUserData() as Gob;
                Gob B = fixtureB.GetUserData() as Gob;

                if (A == null || B == null)
                    return false;

                //two tiles/effects never collide
                if (A is Tile && B is Tile)
                    return false;

                if (A.IsEffect || B.IsEffect)
                    return false;

                // A sensor against a non-sensor always collides, checked before the Transcendent
                // rule. For example, a sensor still registers a transcendent gob.
                if (fixtureA.IsSensor() != fixtureB.IsSensor())
                {
                    return true;
                }

                //transcendent objects never collide
                if (A.Transcendent || B.Transcendent)
                    return false;
                // Both sides must accept the other; either one can veto.
                return A.CanTouch(B) && B.CanTouch(A);
            }
        }

    }
    /// <summary>
    /// Keeps mobs in a quadtree that is rebuilt each frame, and tiles in a dense grid indexed by
    /// tile coordinates. Other gob kinds are dropped by AddGob.
    /// </summary>
    public class QTCollider : ICollider
    {
        // a collider that consists of mobs and tiles. Does NOT support any other kinds of gob.

        protected ICollection<Mob> mobs;
        /// <summary>
        /// Stays null until the first buildQT call that finds at least one mob. Queries return
        /// nothing while it is null.
        /// </summary>
        private QTNode root;

        /// <summary>
        /// Shared result for out-of-range tile lookups. Callers must not add to it, since every
        /// miss returns the same list.
        /// </summary>
        private ICollection<Tile> empty;

        protected ICollection<Tile> tiles;
        /// <summary>
        /// The cell for tile (x, y) is tileGrid[x - minTileX, y - minTileY].
        /// </summary>
        private ICollection<Tile>[,] tileGrid;

        /// <summary>
        /// Inclusive tile bounds of the grid. Clear sets them to an inverted range (min above max),
        /// so the first AddTile always falls outside and triggers repackTiles.
        /// </summary>
        private int minTileX;
        private int maxTileX;
        private int spanTileX;

        private int minTileY;
        private int maxTileY;
        private int spanTileY;

        private CursedGame game;

        public QTCollider(CursedGame game)
        {
            this.game = game;
            empty = new List<Tile>();
            Clear();
        }

        /// <summary>
        /// Resets mobs, tiles and bounds. The old tileGrid is kept until the next repack replaces
        /// it.
        /// </summary>
        public virtual void Clear()
        {
            mobs = new HashSet<Mob>();
            root = null;
            tiles = new HashSet<Tile>();
            minTileX = int.MaxValue;
            maxTileX = -int.MaxValue;
            minTileY = int.MaxValue;
            maxTileY = -int.MaxValue;
        }

        /// <summary>
        /// Rebuilds the grid from scratch to fit every tile. It is only called from AddTile after
        /// the tile is added, so the tile set is non-empty here.
        /// </summary>
        private void repackTiles()
        {
            minTileX = int.MaxValue;
            maxTileX = -int.MaxValue;
            minTileY = int.MaxValue;
            maxTileY = -int.MaxValue;
            foreach (Tile t in tiles)
            {
                if (t.X < minTileX) minTileX = t.X;
                if (t.Y < minTileY) minTileY = t.Y;
                if (t.X > maxTileX) maxTileX = t.X;
                if (t.Y > maxTileY) maxTileY = t.Y;
            }
            // For example, tiles with X from 3 to 5 give spanTileX 3, and X 3 maps to column 0.
            spanTileX = maxTileX - minTileX + 1;
            spanTileY = maxTileY - minTileY + 1;
            if (spanTileX > 0)
            {
                tileGrid = new ICollection<Tile>[spanTileX, spanTileY];
                for (int x = 0; x < spanTileX; x++)
                {
                    for (int y = 0; y < spanTileY; y++)
                    {
                        tileGrid[x, y] = new HashSet<Tile>();
                    }
                }
                foreach (Tile t in tiles)
                {
                    tileGrid[t.X - minTileX, t.Y - minTileY].Add(t);
                }
            }
        }

        /// <summary>
        /// Coordinates outside the grid bounds return the shared empty collection rather than
        /// throwing.
        /// </summary>
        public ICollection<Tile> TilesAt(int x, int y)
        {
            if (x < minTileX || y < minTileY || x > maxTileX || y > maxTileY)
                return empty;
            return tileGrid[x - minTileX, y - minTileY];
        }

        /// <summary>
        /// Rebuilds the quadtree from the mobs that overlap the active region. Mobs outside the
        /// region are left out of the tree, so tree queries cannot find them.
        /// </summary>
        protected void buildQT()
        {
            Bounds boundingBox = game.ActiveRegion;

            // With no mobs, root is left null or emptied of the mobs it held.
            if (mobs.Count == 0)
            {
                if (root != null) root.Clear();
                return;
            }
            // The root box is sized to the union of the in-region mobs' bounds, so every mob added
            // below fits inside it.
            Bounds box = Bounds.Nothing;

            foreach (Mob mob in mobs)
            {
                if (!boundingBox.Intersects(mob.Bounds))
                {
                    continue;
                }

                box = Bounds.Union(box, mob.Bounds);
            }

            if (root == null)
                root = new QTNode();

            // The node is reused across frames; it is cleared and re-initialised with this frame's
            // box.
            root.Clear();
            root.Initialize(box);
            foreach (Mob mob in mobs)
            {
                if (!boundingBox.Intersects(mob.Bounds))
                {
                    continue;
                }

                root.Add(mob);
            }
        }

        /// <summary>
        /// The tree is rebuilt first so queries see current positions. Mob touches are cleared and
        /// collected, then tile touches are cleared and added on top. Effects and mobs outside the
        /// active region skip clearTouch and keep their old touch state.
        /// </summary>
        public virtual void HandleCollisions()
        {
            buildQT();
            Bounds boundingBox = game.ActiveRegion;

            foreach (Mob mob in mobs)
            {
                if (mob.IsEffect || !boundingBox.Intersects(mob.Bounds))
                {
                    continue;
                }

                // The mob's own touch set is reset before mob touches are gathered. Tile touches
                // are added to it in the second pass below, so this order keeps both kinds of
                // touch.
                mob.clearTouch();

                HashSet<Gob> gobs = new HashSet<Gob>();
                // root is non-null here: mobs is non-empty inside this loop, so buildQT has
                // created it.
                root.Collect(gobs, mob.Bounds);

                foreach (Gob o in gobs)
                {
                    if (o.IsEffect || o == mob)
                    {
                        continue;
                    }
                    // The quadtree returns candidates by bounds only; touches() makes the finer
                    // test. Each mob records only its own side, and the other mob records its side
                    // on its own turn.
                    if (mob.touches(o))
                        mob.Touch(o);
                }
            }

            // Tile touch sets are cleared together, once, because several mobs may add to the same
            // tile.
            foreach (Tile tile in tiles)
            {
                tile.clearTouch();
            }

            foreach (Mob m in mobs)
            {
                if (m.IsEffect || !boundingBox.Intersects(m.Bounds))
                {
                    continue;
                }
                // Turns the mob's bounds into a range of tile coordinates. For example, MinX 2.3
                // gives Ceiling(1.8) = 2 and MaxX 4.7 gives Floor(5.2) = 5, so columns 2 to 5 are
                // tested.
                int MinX = (int)Math.Ceiling(m.Bounds.MinX - 0.5);
                int MinY = (int)Math.Ceiling(m.Bounds.MinY - 0.5);
                int MaxX = (int)Math.Floor(m.Bounds.MaxX + 0.5);
                int MaxY = (int)Math.Floor(m.Bounds.MaxY + 0.5);
                // The range is clamped to the grid bounds so the loops do not walk empty cells
                // outside it.
                if (MinX < minTileX) MinX = minTileX;
                if (MinY < minTileY) MinY = minTileY;
                if (MaxX > maxTileX) MaxX = maxTileX;
                if (MaxY > maxTileY) MaxY = maxTileY;
                Rect rect = new Rect(Vector2.Zero, 1, 1);
                for (int x = MinX; x <= MaxX; x++)
                {
                    for (int y = MinY; y <= MaxY; y++)
                    {
                        rect.setTransform(new Vector2(x, y), 0, 1);
                        // A unit rect is placed at each candidate cell and tested against the
                        // mob's exact shape. Only on a hit are the touches recorded, in both
                        // directions.
                        if (m.Shape.intersects(rect))
                        {
                            foreach (Tile tile in TilesAt(x, y))
                            {
                                m.Touch(tile);
                                tile.Touch(m);
                            }
                        }
                    }
                }
            }
            // Runs after all touches are recorded. It covers every mob, including effects and mobs
            // outside the active region.
            for (int i = 0; i < Const.PushIterations; i++)
            {
                foreach (Mob m in mobs)
                {
                    // push apart dense mobs
                    m.Push(Const.PushFactor);
                }
            }
        }

        /// <summary>
        /// Mobs go to AddMob and tiles to AddTile; other gobs are ignored.
        /// </summary>
        public virtual void AddGob(Gob gob)
        {
            if (gob is Mob)
                AddMob((Mob)gob);
            else if (gob is Tile)
                AddTile((Tile)gob);
        }

        /// <summary>
        /// Mobs go to RemoveMob and tiles to RemoveTile; other gobs are ignored.
        /// </summary>
        public virtual void RemoveGob(Gob gob)
        {
            if (gob is Mob)
                RemoveMob((Mob)gob);
            else if (gob is Tile)
                RemoveTile((Tile)gob);
        }

        public virtual void AddMob(Mob mob)
        {
            mobs.Add(mob);
        }

        public virtual void RemoveMob(Mob mob)
        {
            mobs.Remove(mob);
        }

        /// <summary>
        /// A tile outside the current bounds, judged by its TileInfo coordinates, makes the whole
        /// grid be rebuilt around all tiles. Otherwise the tile goes straight into its existing
        /// cell.
        /// </summary>
        public virtual void AddTile(Tile tile)
        {
            tiles.Add(tile);
            if (tile.TileInfo.X > maxTileX || tile.TileInfo.Y > maxTileY || tile.TileInfo.X < minTileX || tile.TileInfo.Y < minTileY)
            {
                //need to repack tiles
                repackTiles();
            }
            else
            {
                tileGrid[tile.X - minTileX, tile.Y - minTileY].Add(tile);
            }
        }

        /// <summary>
        /// The grid is not shrunk. If the coordinates are outside the grid, TilesAt returns the
        /// shared empty list and the Remove there does nothing.
        /// </summary>
        public virtual void RemoveTile(Tile tile)
        {
            tiles.Remove(tile);
            TilesAt(tile.X, tile.Y).Remove(tile);
        }

        public virtual ICollection<Mob> MobsInBounds(Bounds bounds)
        {
            HashSet<Mob> pool = new HashSet<Mob>();
            CollectMobsInBounds(bounds, pool);
            return pool;
        }

        /// <summary>
        /// Results come from the tree built by the last buildQT, so mobs outside the active region
        /// at that time are not found.
        /// </summary>
        public virtual void CollectMobsInBounds(Bounds bounds, ICollection<Mob> pool)
        {
            if (root == null)
                return;
            root.Collect(pool, bounds);
        }

        public virtual ICollection<Gob> GobsInBounds(Bounds bounds)
        {
            HashSet<Gob> pool = new HashSet<Gob>();
            CollectGobsInBounds(bounds, pool);
            return pool;
        }

        /// <summary>
        /// Adds mobs from the tree and then tiles from the grid. If no tree has been built yet, it
        /// returns before the tile pass, so nothing is collected.
        /// </summary>
        public virtual void CollectGobsInBounds(Bounds bounds, ICollection<Gob> pool)
        {
            if (root == null)
                return;
            root.Collect(pool, bounds);
            // Uses the same cell rounding and clamping as HandleCollisions, but adds every tile in
            // range without a shape test.
            int MinX = (int)Math.Ceiling(bounds.MinX - 0.5);
            int MinY = (int)Math.Ceiling(bounds.MinY - 0.5);
            int MaxX = (int)Math.Floor(bounds.MaxX + 0.5);
            int MaxY = (int)Math.Floor(bounds.MaxY + 0.5);
            if (MinX < minTileX) MinX = minTileX;
            if (MinY < minTileY) MinY = minTileY;
            if (MaxX > maxTileX) MaxX = maxTileX;
            if (MaxY > maxTileY) MaxY = maxTileY;
            for (int x = MinX; x <= MaxX; x++)
            {
                for (int y = MinY; y <= MaxY; y++)
                {
                    foreach (Tile tile in TilesAt(x, y))
                        pool.Add(tile);
                }
            }
        }

        /// <summary>
        /// deltaTime is the frame time in seconds. For example, a 16 ms frame gives 0.016.
        /// </summary>
        public virtual void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;


            // Collisions are resolved and pushes applied before positions advance, so touch state
            // reflects positions from before this frame's movement.
            HandleCollisions();
            foreach (Mob mob in mobs)
            {
                mob.UpdatePosition(deltaTime);
            }
        }
    }
}
