using Microsoft.Xna.Framework;
using Cursed.gob;

namespace Cursed.gob.mob {
    /// <summary>
    /// Data of a movable gob: motion, size and how the ground and water affect it.
    /// </summary>
    public class MobInfo : GobInfo {
        public MobInfo() {
            Scale = 1;
            Mass = 1;
        }

        public override Gob Create(CursedGame game) {
            return new Mob(game, this);
        }

        public Vector2 Vel { get; set; }

        /// <summary>
        /// Facing in radians.
        /// </summary>
        public float Theta { get; set; }

        /// <summary>
        /// Another name for Theta.
        /// </summary>
        public float AcutallySetThetaSeriouslyGuys {
            get { return Theta; }
            set { Theta = value; }
        }

        /// <summary>
        /// Turning speed in radians per second.
        /// </summary>
        public float Omega { get; set; }
        public float Scale { get; set; }
        public float Mass { get; set; }
        public float Drag { get; set; }
        public float Thrust { get; set; }
        public float LungeFactor { get; set; }
        public float LungeDuration { get; set; }
        public bool Stuck { get; set; }
        public bool Flying { get; set; }
        public bool Aquaphobic { get; set; }
    }
}
