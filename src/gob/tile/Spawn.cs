/*
 * A spawn tile that creates one creature when triggered. Load fetches the spawn sound. The first
 * Update that sees Triggered builds the creature from the preset named by InfoPreset ("minion" by
 * default), places it at the tile's location, adds it to the game and plays the sound.
 */
using Microsoft.Xna.Framework;
using Cursed.geom;
using Cursed.view.renders;
using Cursed.gob.mob;
using Box2D.XNA;
using Cursed.col;

namespace Cursed.gob.tile
{
    /// <summary>
    /// The info for a spawn location.
    /// </summary>
    public class SpawnInfo : TileInfo
    {
        private float spawnTime;
        private int maxSpawns;
        private string infoPreset;

        public SpawnInfo(int x, int y)
            : base(x, y)
        {
            this.spawnTime = 5.0f;
            this.maxSpawns = 3;

            this.infoPreset = "minion";

            this.Depth = Const.SpawnDepth;

        }

        public override Gob Create(CursedGame game)
        {
            return new Spawn(game, this);
        }

        public float SpawnTime
        {
            get
            {
                return this.spawnTime;
            }
            set
            {
                this.spawnTime = value;
            }
        }

        public int MaxSpawns
        {
            get
            {
                return this.maxSpawns;
            }
            set
            {
                this.maxSpawns = value;
            }
        }

        public string InfoPreset
        {
            get
            {
                return this.infoPreset;
            }
            set
            {
                this.infoPreset = value;
            }
        }
    }

    /// <summary>
    /// the actual spawn tile
    /// </summary>
    public class Spawn : Tile
    {
        private bool spawned;
        private Cursed.sound.Sound spawnSound;
               
        public Spawn(CursedGame game, SpawnInfo info)
            : base(game, info)
        {
            this.Inert = false;
            this.Transcendent = true;

            this.spawned = false;
        }

        public SpawnInfo SpawnInfo
        {
            get
            {
                return this.info as SpawnInfo;
            }
        }

        public override void Load()
        {
            base.Load();

            // Load must run before Update, which plays this sound.
            this.spawnSound = Cursed.sound.SoundIDs.Spawn(this.CursedGame);
        }

        public override void Update(GameTime gameTime)
        {
            // spawned latches after the first spawn, so a Triggered flag that stays set does not
            // spawn again.
            if (!spawned && this.GobInfo.Triggered)
            {
                this.spawned = true;

                spawnCreature();
                this.spawnSound.play();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Subclasses can override this to spawn something else; Update calls it at most once.
        /// </summary>
        protected virtual void spawnCreature()
        {
            // The preset name resolves to an info object. Its location is overwritten so the
            // creature appears on the tile, and the info's Create override picks the gob type.
            GobInfo info = GobInfo.getPresetInfo(this.SpawnInfo.InfoPreset);
            info.Loc = this.GobInfo.Loc; // The spawn point gets the loc data
            Gob g = info.Create(this.CursedGame);

            this.CursedGame.AddGob(g);
        }
    }
}
