/*
 * Solid walls and doors. A Wall is a non-Transcendent unit square one depth unit tall. A Door is a
 * Wall whose Update decides each frame whether it should be open, from its Triggered flag, its
 * Inverted and CanClose settings, and whether a solid mob stands in the doorway. On a change it
 * plays a sound; it also moves between the open and closed depths and is Transcendent while open.
 */
using Microsoft.Xna.Framework;
using Cursed.geom;
using Box2D.XNA;
using Cursed.gob.mob;
using Cursed.col;

namespace Cursed.gob.tile
{
    /// <summary>
    /// A simple wall.  Solid.
    /// </summary>
    public class WallInfo : TileInfo
    {
        private bool isShort;

        public WallInfo(int x, int y)
            : base(x, y)
        {
            this.isShort = false;
            this.Depth = Const.WallDepth;

            this.Texture = "RockWall";
            this.Preset = "StoneWall";
        }

        public override Gob Create(CursedGame game)
        {
            return new Wall(game, this);
        }

        public bool IsShort
        {
            get
            {
                return this.isShort;
            }
            set
            {
                this.isShort = value;
            }
        }
    }

    // Door, but like .. 3D
    public class DoorInfo : WallInfo
    {
        private bool open;
        private bool canClose;
        private bool inverted;

        public DoorInfo(int x, int y)
            : base(x, y)
        {
            this.open = false;
            this.canClose = true;
            this.inverted = false;

            this.Label = "door";
            this.Depth = Const.DoorClosedDepth;

            this.Preset = "StoneDoor";
        }

        public override Gob Create(CursedGame game)
        {
            return new Door(game, this);
        }
        
        public bool Open
        {
            get
            {
                return this.open;
            }
            set
            {
                this.open = value;
            }
        }

        public bool CanClose
        {
            get
            {
                return this.canClose;
            }
            set
            {
                this.canClose = value;
            }
        }

        public bool Inverted
        {
            get
            {
                return this.inverted;
            }
            set
            {
                this.inverted = value;
            }
        }

    }

    public class Wall : Tile
    {
        public Wall(CursedGame game, WallInfo info)
            : base(game, info)
        {
            this.Transcendent = false;
            this.Inert = true;
            this.DepthSpan = 1.0f;
        }

        public override void Load()
        {
            base.Load();

            this.shape = new Rect(new Vector2(0, 0), 1.0f, 1.0f);
        }

        public WallInfo WallInfo
        {
            get
            {
                return this.info as WallInfo;
            }
        }
    }

    public class Door : Wall
    {
        private Cursed.sound.Sound openSound;
        private Cursed.sound.Sound closeSound;
        
        public Door(CursedGame game, DoorInfo info) : base(game, info)
        {
            this.Inert = false;
        }

        public override void Load()
        {
            base.Load();
            this.renderInfo.Mask = new Microsoft.Xna.Framework.Graphics.Color(240, 200, 162);

            this.openSound = Cursed.sound.SoundIDs.DoorOpen ( this.CursedGame );
            this.closeSound = Cursed.sound.SoundIDs.DoorClose ( this.CursedGame );
        }

        public DoorInfo DoorInfo
        {
            get
            {
                return this.info as DoorInfo;
            }
        }

        public override void Update(GameTime gameTime)
        {
            bool mobInDoorway = false;
            // Any non-Transcendent mob touching the door blocks closing, so the door cannot shut
            // on top of the player or a creature.
            foreach (Gob g in this.touchedGobs)
            {
                if (g is mob.Mob && !g.Transcendent)
                {
                    mobInDoorway = true;
                }
            }

            // setOpen is Triggered, flipped for inverted doors, so an untriggered inverted door
            // wants to be open.
            bool setOpen = this.DoorInfo.Triggered;
            if (this.DoorInfo.Inverted)
            {
                setOpen = !setOpen;
            }

            // CanClose limits one direction only. With CanClose false, a normal door opens once
            // when triggered and never closes. An inverted door that starts open closes once when
            // triggered and never reopens.
            if (this.DoorInfo.Open && !setOpen && !mobInDoorway && (this.DoorInfo.Inverted || this.DoorInfo.CanClose))
            {
                this.DoorInfo.Open = false;
                // Sounds play only on a change of state, not every frame.
                this.closeSound.play();
            }
            else if (!this.DoorInfo.Open && setOpen && (!this.DoorInfo.Inverted || this.DoorInfo.CanClose))
            {
                this.DoorInfo.Open = true;
                this.openSound.play();
            }

            if (this.DoorInfo.Open)
            {
                // Depth switches between the closed and open constants each frame, following Open.
                this.DoorInfo.Depth = Const.DoorOpenDepth;
            }
            else
            {
                this.DoorInfo.Depth = Const.DoorClosedDepth;
            }

            // An open door becomes passable.
            this.Transcendent = this.DoorInfo.Open;

            B2DCollisionInfo info = this.CollisionInfo as B2DCollisionInfo;
            if (info != null)
            {
                foreach (Contact c in info.contacts)
                {
                    // Flags existing contacts so Box2D re-runs its contact filter on bodies
                    // already touching the door, after Transcendent may have changed above.
                    c.FlagForFiltering();
                }
            }

            base.Update(gameTime);
        }
    }
}
