/*
 * Water tiles are ground tiles that place a paired wall gob on their own cell to decide which gobs
 * it blocks. Water.Load creates that AquaWall, adds it to the game and links it back to the water.
 * It then layers a second render preset over the first, and Unload removes the wall again.
 * AquaWall.CanTouch asks the linked Water whether it is deep and whether any Bridge tile shares
 * its cell.
 */
using Cursed.input;
using Cursed.gob.mob;
using Cursed.geom;
using Cursed.view;
using Microsoft.Xna.Framework;
using Cursed.gob.mob.kob;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.gob.tile
{
    public class WaterInfo : GroundInfo
    {
        /// <summary>
        /// Read by AquaWall.CanTouch. When false, only aquaphobic mobs get a true result. The
        /// constructor defaults it to true.
        /// </summary>
        bool deep;
        /// <summary>
        /// Name of the second render preset that Water.Load adds on top of Preset.
        /// </summary>
        string preset2;

        public WaterInfo(int x, int y)
            : base(x, y)
        {
            deep = true;
            Depth = Const.WaterDepth;
            Drag = 5;
            Preset = "Water1";
            preset2 = "Water2";
        }

        public override Gob Create(CursedGame game)
        {
            return new Water(game, this);
        }


        public string Preset2
        {
            get { return preset2; }
            set { preset2 = value; }
        }

        public bool Deep
        {
            get { return deep; }
            set { deep = value; }
        }
    }

    public class Water : Ground
    {
        AquaWall aquaWall;
        Cursed.view.renders.RenderInfo renderInfo2;

        public Water(CursedGame game, WaterInfo info)
            : base(game, info)
        {
        }

        public override void Load()
        {
            // The wall gets this water's tile X and Y. Its Water back-link is set here, so
            // CanTouch depends on Load having run first.
            AquaWallInfo aquaWallInfo = new AquaWallInfo(TileInfo.X, TileInfo.Y);
            CursedGame.AddGob(aquaWall = (AquaWall)aquaWallInfo.Create(CursedGame));
            aquaWall.Water = this;

            base.Load();
            // The second preset is fetched after base.Load(), so it is drawn over the first, and
            // its transform is refreshed before each base update.
            renderInfo2 = RenderPresets.GetPreset(WaterInfo.Preset2);
            addRender(renderInfo2.Render, renderInfo2);
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            updateRenderTransform(renderInfo2);
            base.Update(gameTime);
        }

        public override void Unload()
        {
            // Removes the wall gob that Load added, before the base teardown.
            CursedGame.RemoveGob(aquaWall);

            base.Unload();

        }

        /// <summary>
        /// True when any tile reported at this water's cell is a Bridge. The tile lookup runs on
        /// every read, so a bridge added or removed later is seen at once.
        /// </summary>
        public bool IsBridged
        {
            get
            {
                foreach (Tile tile in CursedGame.TilesAt(TileInfo.X, TileInfo.Y))
                    if (tile is Bridge) return true;

                return false;
            }
        }

        public WaterInfo WaterInfo
        {
            get { return (WaterInfo)info; }
        }
    }

    public class AquaWallInfo : WallInfo
    {
        public AquaWallInfo(int x, int y)
            : base(x, y)
        {
            Preset = "";
        }

        public override Gob Create(CursedGame game)
        {
            return new AquaWall(game, this);
        }
    }

    public class AquaWall : Wall
    {
        // the water it is bound to
        Water water;

        public AquaWall(CursedGame game, AquaWallInfo info)
            : base(game, info)
        {
            Transient = true;
        }

        public Water Water
        {
            get { return water; }
            set { water = value; }
        }

        /// <summary>
        /// The checks run in order, so a mob that is both aquaphobic and flying gets true from the
        /// first branch. Any other gob, including non-mobs, gets true only when the water is deep
        /// and unbridged. Shallow water, or deep water with a bridge, returns false.
        /// </summary>
        public override bool CanTouch(Gob other)
        {
            if (other is Mob && ((Mob)other).MobInfo.Aquaphobic)
            {
                // mobs that fear water are always kept out
                return true;
            }
            else if (other is Mob && ((Mob)other).MobInfo.Flying)
            {
                // not affect anything that can fly
                return false;
            }
            else
                return Water.WaterInfo.Deep && !Water.IsBridged;
        }

    }
}
