using System.Collections.Generic;

using Cursed.geom;
using Cursed.gob;
using Cursed.gob.mob;
using Cursed.gob.tile;

namespace Cursed.col
{
    /// <summary>
    /// Keeps the mobs and tiles of the level and answers what lies where.
    /// </summary>
    public interface ICollider
    {
        void Update(Microsoft.Xna.Framework.GameTime gameTime);

        void AddGob(Gob gob);

        void RemoveGob(Gob gob);

        void RemoveTile(Tile tile);

        void RemoveMob(Mob mob);

        void Clear();

        /// <summary>
        /// Returns a new collection, so callers may change the level while going through it.
        /// </summary>
        ICollection<Gob> GobsInBounds(Bounds bounds);

        ICollection<Mob> MobsInBounds(Bounds bounds);

        ICollection<Tile> TilesAt(int x, int y);

        void CollectMobsInBounds(Bounds bounds, ICollection<Mob> pool);

        void CollectGobsInBounds(Bounds bounds, ICollection<Gob> pool);
    }
}
