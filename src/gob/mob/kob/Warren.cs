/*
 * Defines a mob whose settings carry a number that picks the AI controller driving it.
 * WarrenInfo.Create builds the Warren. Load gives it a circle of radius 0.5, runs the base load,
 * then creates a controller for the chosen number and registers it with the game. Unload removes
 * that controller before the base teardown. Every update zeroes energy before the base update
 * runs, and incoming damage has no effect.
 */
using Cursed.gob.tile;
using Cursed.geom;
using Cursed.view;
using Microsoft.Xna.Framework;

namespace Cursed.gob.mob.kob
{
    public class WarrenInfo : KobInfo
    {
        /// <summary>
        /// Number read by Warren.Load to choose a controller; the constructor starts it at 0, which
        /// selects Warren0.
        /// </summary>
        int which;

        public WarrenInfo()
        {
            Thrust = 15;
            Drag = 3;
            which = 0;
            ViewRange = 10;
            Label = "Warren";
            Preset = "Warren";
            Depth = -1.1f;
        }
        public override Gob Create(CursedGame game)
        {
            return new Warren(game, this);
        }
        public int Which
        { 
            get { return which; }
            set { which = value; }
        }
    }

    public class Warren : Kob
    {
        Cursed.input.Controller controller;
        public Warren(CursedGame game, WarrenInfo info)
            : base(game, info)
        {
            Inert = false;
            IsEffect = false;
            Transient = false;
            Transcendent = false;
            controller = null;
        }
        /// <summary>
        /// The value of WarrenInfo.Which decides the controller. For 0, 2 and 3, a controller bound
        /// to this Warren is created and registered with the game. Any other value leaves
        /// controller null.
        /// </summary>
        public override void Load()
        {
            shape = new Circle(new Vector2(), 0.5f);

            base.Load();
            switch(WarrenInfo.Which)
            {
                case 0:
                    controller = new Cursed.input.ai.Warren0(this);
                    CursedGame.AddController(controller);
                    break;
                case 2:
                    controller = new Cursed.input.ai.Warren02(this);
                    CursedGame.AddController(controller);
                    break;
                case 3:
                    controller = new Cursed.input.ai.Warren03(this);
                    CursedGame.AddController(controller);
                    break;
            }
        }
        /// <summary>
        /// Removes whichever controller Load registered, then clears the field before the base
        /// teardown.
        /// </summary>
        public override void Unload()
        {
            CursedGame.RemoveController(controller);
            controller = null;
            base.Unload();
        }
        /// <summary>
        /// Empty override, so damage from any source leaves this Warren unchanged.
        /// </summary>
        public override void takeDamage(float damage, Gob source)
        {
        }
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Energy is reset to zero on each update, before the base update sees it.
            WarrenInfo.Energy = 0;
            base.Update(gameTime);
        }

        /// <summary>
        /// Casts the stored info record; the only constructor takes a WarrenInfo.
        /// </summary>
        public WarrenInfo WarrenInfo
        {
            get { return (WarrenInfo)info; }
        }
    }
}
