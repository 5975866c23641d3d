/*
 * Floor tiles and foot switches. GroundInfo holds drag and friction values for a stone floor.
 * FootSwitch is a floor tile that sets its own Triggered flag once a solid mob stands on it. From
 * then on it sets Triggered on every Door sharing its label, which defaults to "door", as
 * DoorInfo's does.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Cursed.geom;
using Cursed.view.renders;

namespace Cursed.gob.tile
{
    /// <summary>
    /// A simple floor tile.  Nothing remarkable.
    /// </summary>
    public class GroundInfo : TileInfo
    {
        private float drag;
        private float friction;

        public GroundInfo(int x, int y)
            : base(x, y)
        {
            this.drag = 0;
            this.friction = 1;
            this.Depth = Const.GroundDepth;

            this.Texture = "StoneFloor";
            this.Preset = "StoneFloor";
        }

        public override Gob Create(CursedGame game)
        {
            return new Ground(game, this);
        }

        public float Drag
        {
            get
            {
                return this.drag;
            }
            set
            {
                this.drag = value;
            }
        }

        public float Friction
        {
            get
            {
                return this.friction;
            }
            set
            {
                this.friction = value;
            }
        }
    }

    public class FootSwitchInfo : GroundInfo
    {
        public FootSwitchInfo(int x, int y)
            : base(x, y)
        {
            this.Label = "door";
            this.Depth = Const.FootSwitchDepth;
            this.Preset = "FootSwitch";
        }

        public override Gob Create(CursedGame game)
        {
            return new FootSwitch(game, this);
        }
    }

    public class Ground : Tile
    {
        public Ground(CursedGame game, GroundInfo info)
            : base(game, info)
        { 
            this.Transcendent = true;
            this.Inert = true;
        }

        public GroundInfo GroundInfo
        {
            get
            {
                return this.info as GroundInfo;
            }
        }
    }

    public class FootSwitch : Ground
    {
        public FootSwitch(CursedGame game, FootSwitchInfo info)
            : base(game, info)
        {
            this.Transcendent = true;
            // Unlike plain Ground, the switch is not Inert.
            this.Inert = false;
        }

        public FootSwitchInfo SwitchInfo
        {
            get
            {
                return this.info as FootSwitchInfo;
            }
        }

        public override void Update(GameTime gameTime)
        {
            foreach (Gob g in this.touchedGobs)
            {
                // Only non-Transcendent mobs count, and Wood is excluded, so effects and passable
                // objects do not press the switch.
                if (g is Cursed.gob.mob.Mob && !g.Transcendent && !(g is Cursed.gob.mob.Wood))
                {
                    // Nothing in this class resets Triggered, so the switch stays pressed after
                    // the mob leaves.
                    this.GobInfo.Triggered = true;
                    break;
                }
            }

            if (this.GobInfo.Triggered)
            {
                // Every Door with the same label is triggered; other labeled gobs are ignored.
                // This repeats each frame while Triggered holds.
                System.Collections.Generic.ICollection<Gob> targetGobs = this.CursedGame.GetLabeledGobs(this.SwitchInfo.Label);
                foreach (Gob g in targetGobs)
                {
                    if (g is Door)
                    {
                        g.GobInfo.Triggered = true;
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
