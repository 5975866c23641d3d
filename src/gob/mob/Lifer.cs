/*
 * Periodically spawns life blobs. LiferInfo creates a Lifer, whose Update adds frame time until
 * more than rate seconds have passed. It then places a new life blob at a random vector from
 * CursedGame scaled by range, and restarts the count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.geom;
using Cursed.view.renders;

namespace Cursed.gob.mob
{
    public class LiferInfo : MobInfo
    {
        public override Gob Create(CursedGame game)
        {
            return new Lifer(game, this);
        }
    }

    public class Lifer : Mob
    {
        private float rate = 4f;
        private float range = 5f;
        /// <summary>
        /// Because the count starts at 3 and rate is 4, the first blob appears after just over one
        /// second, then one about every four seconds.
        /// </summary>
        private float elapsedTime = 3f;

        public Lifer(CursedGame game, MobInfo info)
            : base(game, info)
        {
            Transcendent = true;
            Inert = false;
            Transient = false;
            IsEffect = true;
        }

        public override void Load()
        {
            shape = new Rect(Vector2.Zero, 1f, 1f);
            rate = 4f;
            range = 5f;
        }

        public override void Update(GameTime gameTime)
        {
            elapsedTime += ((float)gameTime.ElapsedGameTime.Milliseconds) * 0.001f;

            if (elapsedTime > rate)
            {
                LifeBlobInfo info = new LifeBlobInfo();
                info.Loc = CursedGame.RandomVector2 * range;
                CursedGame.AddGob(info.Create(CursedGame.TheGame));

                elapsedTime = 0;
            }
        }
    }
}
