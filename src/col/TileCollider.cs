/*
 * Indexes tiles and mobs in a grid of integer cells so collision checks look only at nearby cells.
 * Tiles are stored per cell in tileGrid, which repackTiles sizes to the bounding box of all tile
 * coordinates. mobGrid has the same shape and is cleared and refilled on every handleCollisions
 * call. That call resets touch state, places each mob in every cell its padded bounds cover while
 * testing it against tiles there, and then tests mob pairs through MobsInBounds, which reads the
 * mobGrid filled earlier in the same pass.
 */
using System.Collections.Generic;
using Cursed.gob;
using Cursed.gob.mob;
using Cursed.geom;
using Cursed.gob.tile;
using Microsoft.Xna.Framework;

namespace Cursed.col
{
    public class TileCollider : ICollider
    {
        CursedGame game;
        ICollection<Mob> mobs;
        ICollection<Tile> tiles;
        /// <summary>
        /// Both grids are indexed by world cell minus minTileX and minTileY, so index 0 is the
        /// lowest tile coordinate.
        /// </summary>
        ICollection<Tile>[,] tileGrid;
        ICollection<Mob>[,] mobGrid;
        ICollection<Tile> emptyTiles;
        ICollection<Mob> emptyMobs;
        int minTileX;
        int maxTileX;
        int spanTileX;
        int minTileY;
        int maxTileY;
        int spanTileY;

        public TileCollider(CursedGame game)
        {
            this.game = game;
            mobs = new List<Mob>();
            tiles = new List<Tile>();
            emptyTiles = new List<Tile>();
            emptyMobs = new List<Mob>();
            repackTiles();
        }

        /// <summary>
        /// Recomputes the tile bounding box and rebuilds both grids from scratch, so mob cell lists
        /// stay empty until the next handleCollisions. The first tile replaces the starting
        /// sentinels. Example: tiles with X from 3 to 7 give spanTileX 5, and each column index is
        /// tile.X - 3, in 0..4.
        /// </summary>
        void repackTiles()
        {
            minTileX = int.MaxValue;
            maxTileX = int.MinValue+1;
            minTileY = int.MaxValue;
            maxTileY = int.MinValue+1;
            foreach (Tile tile in tiles)
            {
                if (tile.X < minTileX)
                    minTileX = tile.X;
                if (tile.Y < minTileY)
                    minTileY = tile.Y; 
                if (tile.X > maxTileX)
                    maxTileX = tile.X;
                if (tile.Y > maxTileY)
                    maxTileY = tile.Y;
            }
            spanTileX = maxTileX - minTileX + 1;
            spanTileY = maxTileY - minTileY + 1;
            tileGrid = new ICollection<Tile>[spanTileX, spanTileY];
            mobGrid = new ICollection<Mob>[spanTileX, spanTileY];
            for (int x = 0; x < spanTileX; x++)
                for (int y = 0; y < spanTileY; y++)
                {
                    tileGrid[x, y] = new List<Tile>();
                    mobGrid[x, y] = new List<Mob>();
                }
            foreach (Tile tile in tiles)
            {
                tileGrid[tile.X - minTileX, tile.Y - minTileY].Add(tile);
            }
        }

        public void AddMob(Mob mob)
        {
            mobs.Add(mob);
        }

        public void RemoveMob(Mob mob)
        {
            mobs.Remove(mob);
        }

        /// <summary>
        /// A tile outside the current bounds forces a full repack, which already places the new
        /// tile, so the method returns early; otherwise the tile goes straight into its cell.
        /// </summary>
        public void AddTile(Tile tile)
        {
            tiles.Add(tile);
            if (tile.TileInfo.X > maxTileX || tile.TileInfo.Y > maxTileY
                || tile.TileInfo.X < minTileX || tile.TileInfo.Y < minTileY)
            {
                repackTiles();
                return;
            }
            tileGrid[tile.X - minTileX, tile.Y - minTileY].Add(tile);
        }

        public void RemoveTile(Tile tile)
        {
            tiles.Remove(tile);
            tileGrid[tile.X - minTileX, tile.Y - minTileY].Remove(tile);
        }

        /// <summary>
        /// Takes world cell coordinates, which callers clamp to the tile bounds before calling.
        /// </summary>
        ICollection<Tile> tilesAt(int x, int y)
        {
            return tileGrid[x - minTileX, y - minTileY];
        }

        ICollection<Mob> mobsAt(int x, int y)
        {
            return mobGrid[x - minTileX, y - minTileY];
        }

        /// <summary>
        /// Touch state and mob cells are cleared first so that the results reflect only this pass.
        /// </summary>
        public void handleCollisions()
        {
            foreach (Mob mob in mobs)
                mob.clearTouch();

            foreach (Tile tile in tiles)
                tile.clearTouch();

            foreach (var collection in mobGrid)
                if (null != collection)
                    collection.Clear();
            
            game.Profiler.Start("handleCollisions(Tiles)");
            foreach (Mob mob in mobs)
            {
                // The half size is padded by 0.5 so that cells the bounds only partly reach are
                // included. Example: a mob at (5.2, 5.2) with width 1 gets halfWidth 1.0, so minX
                // = (int)4.2 = 4 and maxX = (int)6.2 = 6, covering columns 4 to 6.
                float halfWidth = (float)mob.Bounds.Width * 0.5f + 0.5f;
                float halfHeight = (float)mob.Bounds.Height * 0.5f + 0.5f;
                Vector2 mobLoc = mob.Loc;
                int minX = (int)(mobLoc.X - halfWidth);
                int minY = (int)(mobLoc.Y - halfHeight);
                int maxX = (int)(mobLoc.X + halfWidth);
                int maxY = (int)(mobLoc.Y + halfHeight);
                // Clamping keeps the indexes inside the grid. A mob wholly beyond the tiles ends
                // with min above max, and the loops below then run zero times.
                if (minX < minTileX)
                    minX = minTileX;
                if (minY < minTileY)
                    minY = minTileY;
                if (maxX > maxTileX)
                    maxX = maxTileX;
                if (maxY > maxTileY)
                    maxY = maxTileY;
                game.Profiler.Start("handleCollisions(Tiles,Mob)");
                for (int tileX = minX; tileX <= maxX; tileX++)
                    for (int tileY = minY; tileY <= maxY; tileY++)
                    {
                        ICollection<Tile> tilesAtPos = tilesAt(tileX, tileY);
                        // The mob is registered in every covered cell, empty ones included, so
                        // MobsInBounds can find it later in this pass.
                        mobsAt(tileX, tileY).Add(mob);
                        if (tilesAtPos.Count > 0)
                        {
                            // Only the first tile in a cell is tested with touches; if it touches,
                            // every tile in that cell is touched in both directions.
                            IEnumerator<Tile> tilerator = tilesAtPos.GetEnumerator();
                            tilerator.MoveNext();
                            Tile occupyingTile = tilerator.Current;
                            game.Profiler.Start("handleCollisions(Tiles,Mob,Tile)");
                            if (mob.touches(occupyingTile))
                            {
                                foreach (Tile tile in tilesAtPos)
                                {
                                    mob.touch(tile);
                                    tile.touch(mob);
                                }
                            }
                            game.Profiler.Stop("handleCollisions(Tiles,Mob,Tile)");
                        }
                    }
                game.Profiler.Stop("handleCollisions(Tiles,Mob)");
            }
            game.Profiler.Stop("handleCollisions(Tiles)");
            game.Profiler.Start("handleCollisions(Mobs)");
            // This runs only after every mob is in mobGrid. Each mob records only its own touch
            // here, and other mobs record theirs on their own turn.
            foreach (Mob mob in mobs)
            {
                ICollection<Mob> mobsNearby = MobsInBounds(mob.Bounds);
                foreach (Mob other in mobsNearby)
                {
                    // The comparison is by reference, because MobsInBounds also returns the
                    // queried mob itself.
                    if ((object)mob != (object)other)
                        if (mob.touches(other))
                            mob.touch(other);
                }
            }
            game.Profiler.Stop("handleCollisions(Mobs)");
        }

        /// <summary>
        /// Uses the same padded, clamped cell range as handleCollisions, centred on the rect's
        /// midpoint, and reads mobGrid as the last handleCollisions filled it. The HashSet holds a
        /// mob that spans several cells only once.
        /// </summary>
        public ICollection<Mob> MobsInBounds(System.Windows.Rect bounds)
        {
            float halfWidth = (float)bounds.Width * 0.5f + 0.5f;
            float halfHeight = (float)bounds.Height * 0.5f + 0.5f;
            Vector2 centerLoc = new Vector2(
                (float)(bounds.X + bounds.Width / 2d),
                (float)(bounds.Y + bounds.Height / 2d));
            int minX = (int)(centerLoc.X - halfWidth);
            int minY = (int)(centerLoc.Y - halfHeight);
            int maxX = (int)(centerLoc.X + halfWidth);
            int maxY = (int)(centerLoc.Y + halfHeight);
            if (minX < minTileX)
                minX = minTileX;
            if (minY < minTileY)
                minY = minTileY;
            if (maxX > maxTileX)
                maxX = maxTileX;
            if (maxY > maxTileY)
                maxY = maxTileY;
            var resultCollection = new HashSet<Mob>();
            for (int tileX = minX; tileX <= maxX; tileX++)
                for (int tileY = minY; tileY <= maxY; tileY++)
                {
                    foreach (Mob mob in mobsAt(tileX, tileY))
                        resultCollection.Add(mob);
                }
            return resultCollection;
        }
    }
}
