/*
 * A tile that sends the player to another level. When the druid player starts touching it, doWarp
 * sets the spawn label from the exit and loads the exit's level.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Cursed.geom;

namespace Cursed.gob.tile
{
    public class Exit : Tile
    {
        private bool touchingPlayer;

        public Exit(CursedGame game, ExitInfo info)
            : base(game, info)
        {
            this.Transcendent = true;
            this.Transient = false;
            this.Inert = false;
        }

        public override void Load()
        {
            this.shape = new Rect(Vector2.Zero, 1.0f, 1.0f);
            // Starting as touching means a player already standing on the exit when it loads is
            // not warped; the player must step off and back on.
            touchingPlayer = true;
            base.Load();
        }

        protected virtual void doWarp()
        {
            if (this.GobInfo.Label != "" && this.CursedGame.DruidPlayer.DruidInfo != null)
            {
                this.CursedGame.DruidPlayer.DruidInfo.Vel = Vector2.Zero;
            }
            this.CursedGame.SpawnLabel = this.ExitInfo.Label;
            this.CursedGame.LoadLevel(this.ExitInfo.Level);
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Frames with zero elapsed time leave touchingPlayer unchanged.
            if (gameTime.ElapsedGameTime.Milliseconds != 0)
            {
                if (this.TouchedGobs.Contains(this.CursedGame.DruidPlayer))
                {
                    // Warps only on the change from not touching to touching.
                    if (!touchingPlayer)
                        doWarp();
                    touchingPlayer = true;
                }
                else
                    touchingPlayer = false;
            }

            base.Update(gameTime);
        }

        public ExitInfo ExitInfo
        {
            get
            {
                return this.info as ExitInfo;
            }
        }
    }
}
