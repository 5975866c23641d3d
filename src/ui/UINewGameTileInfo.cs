using Cursed.gob.tile;
using Cursed.gob;
using Microsoft.Xna.Framework.Graphics;
using Cursed.gob.mob.kob;

namespace Cursed.ui
{
    /// <summary>
    /// Exit data for the menu tile. It always targets level "Test1" at the "Portal" preset and is
    /// tinted blue.
    /// </summary>
    public class UINewGameTileInfo : ExitInfo
    {
        public UINewGameTileInfo(int x, int y)
            : base(x, y)
        {
            Level = "Test1";
            Preset = "Portal";
            Mask = new Color(0.2f, 0.2f, 1f, 1f);
        }

        public override Gob Create(CursedGame game)
        {
            return new UINewGameTile(game, this);
        }
    }

    public class UINewGameTile : Exit
    {
        private bool warped;

        public UINewGameTile(CursedGame game, UINewGameTileInfo info)
            : base(game, info)
        {
            Inert = false;
            Transcendent = true;
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // The first familiar found touching the tile creates a new player druid and warps, only
            // once: LoadLevel restarts the fade-out, so a warp every frame would never load. The
            // method then returns, so the base Exit update does not run during that frame.
            foreach (Gob gob in TouchedGobs)
            {
                if (gob is UIFamiliar && !warped)
                {
                    warped = true;
                    DruidInfo info = new DruidInfo();
                    info.IsPlayer = true;
                    // The player has to be created before doWarp, because loading the level
                    // replaces the current one.
                    CursedGame.DruidPlayer = (Druid)info.Create(CursedGame);
                    doWarp();
                    return;
                }
            }
            base.Update(gameTime);
        }
        /// <summary>
        /// The spawn label is set before LoadLevel so that the new level can read it while it
        /// loads.
        /// </summary>
        protected override void doWarp()
        {
            CursedGame.SpawnLabel = ExitInfo.Label;
            CursedGame.LoadLevel(ExitInfo.Level);
        }
    }
}
