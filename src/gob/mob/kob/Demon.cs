/*
 * Defines a demon kob that fights with a directional claw attack and a spin attack around itself,
 * driven by three AI controllers it creates in Load and removes in Unload. control turns
 * BasicAttackInfo into one of the two attacks; each runs only when Ready, restarts its sound,
 * spawns an attack gob with strength scaled by StrengthFactor, and adds cooldown divided by
 * AttackSpeed. Each Update adds the masters of seen familiars to SeenMobs, claws opposing kobs it
 * touches while lunging, and refreshes the animated sprite and trail before the base update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.input;
using Cursed.view;
using Cursed.view.renders;
using Cursed.geom;
using Cursed.input.ai;
namespace Cursed.gob.mob.kob
{
    public class Demon : Kob
    {

        protected TrailRenderInfo trailInfo;
        protected Cursed.sound.Sound basicAttackSound;
        protected Cursed.sound.Sound spinAttackSound;

        private DruidSeeker seekerControl;
        private DruidAttacker attackerControl;
        private WoodChopper chopperControl;


        public DemonInfo DemonInfo { get { return (DemonInfo)info; } }


        public Demon(CursedGame game, DemonInfo info) : base(game,info)
        {

            basicAttackSound = null;
            spinAttackSound = null;

            Transient = false;
            Transcendent = false;

            seekerControl = null;
            attackerControl = null;
            chopperControl = null;

            HasHands = true;

            HandPreset = "DemonArm";
            

        }

        public override void Load()
        {

            trailInfo = new Cursed.view.renders.TrailRenderInfo();
            addRender(CursedGame.getRender(Cursed.view.renders.Render.RenderType.TrailRender),trailInfo);

            base.Load();

            shape = new Cursed.geom.Circle(Vector2.Zero,0.5f);


            hitSound = Cursed.sound.SoundIDs.DemonHit(CursedGame);
            basicAttackSound = Cursed.sound.SoundIDs.FamiliarBasicAttack(CursedGame);
            spinAttackSound = Cursed.sound.SoundIDs.FamiliarSpinAttack(CursedGame);
            deathSound = Cursed.sound.SoundIDs.DemonDeath(CursedGame);

            addLifeBar();

            addControllers();

            
        }

        public TrailRenderInfo TrailInfo
        {
            get { return trailInfo; }
            set { trailInfo = value; }
        }

        /// <summary>
        /// Subclasses may override this; each controller is registered with the game and has the
        /// demon pushed onto it.
        /// </summary>
        protected virtual void addControllers()
        {
            seekerControl = new DruidSeeker(this);
            CursedGame.AddController(seekerControl);
            seekerControl.Push(this);

            attackerControl = new DruidAttacker(this);
            CursedGame.AddController(attackerControl);
            attackerControl.Push(this);

            chopperControl = new WoodChopper();
            CursedGame.AddController(chopperControl);
            chopperControl.Push(this);

            

        }

        /// <summary>
        /// Expects a unit direction: acos of X gives the angle from the x axis and is negated when
        /// Y is negative, so (0,-1) gives -π/2 and (-1,0) gives π. The claw spawns 0.75 units
        /// ahead, hands and facing use that angle, and the attack itself is turned a further
        /// quarter turn back.
        /// </summary>
        protected virtual void performBasicAttack(Vector2 direction)
        {

            

            if(Ready)
            {

                // Stopping first restarts the sound if it is still playing from an earlier attack.
                basicAttackSound.stop();
                basicAttackSound.play();

                Vector2 loc = GobInfo.Loc + direction*0.75f;

                

                float theta = (float)Math.Acos(direction.X);
                if (direction.Y<0) theta *= -1;

                this.ClapHands(theta);

                this.MobInfo.Theta = theta;


                theta -= (float)Math.PI / 2;

                AttackInfo info = new AttackInfo();
                info.Loc = loc;
                info.Vel = MobInfo.Vel;
                info.Theta = theta;
                info.Energy = KobInfo.Energy;
                info.Strength = Const.DemonClawStrength * DemonInfo.StrengthFactor;
                info.Duration = Const.DemonClawAttackDuration;

                Circle shape = new Circle(Vector2.Zero,0.5f);

                Attack attack = new ClawsAttack(CursedGame, info,this, shape);

                

                CursedGame.AddGob(attack);

                // Cooldown is divided by AttackSpeed, so an AttackSpeed of 2 halves it.
                CoolDown += Const.DemonClawAttackCoolDown/DemonInfo.AttackSpeed;

            }

            

        }

        /// <summary>
        /// Aims from the inherited direction field rather than a parameter; the attack circle is
        /// centred on the demon with radius 0.75 times its scale, so a scale of 2 gives 1.5.
        /// </summary>
        protected void performSpinAttack()
        {

            float theta = (float)Math.Acos(direction.X);
            if (direction.Y<0) theta *= -1;
            theta -= (float)Math.PI / 2;

            if(Ready)
            {

                spinAttackSound.stop();
                spinAttackSound.play();

                AttackInfo info = new AttackInfo();
                info.Loc = GobInfo.Loc;
                info.Vel = MobInfo.Vel;
                info.Theta = theta;
                info.Energy = KobInfo.Energy;
                info.Strength = Const.DemonSpinStrength*DemonInfo.StrengthFactor;
                info.Duration = Const.DemonSpinAttackDuration;

                Circle shape = new Circle(Vector2.Zero, KobInfo.Scale*0.75f);

                Attack attack = new SpinAttack(CursedGame, info, this, shape);
                CursedGame.AddGob(attack);

                CoolDown += Const.DemonSpinAttackCoolDown / DemonInfo.AttackSpeed;
            }

            

        }

        /// <summary>
        /// Runs the base handling first; a BasicAttackInfo whose type is neither NORMAL nor SPIN
        /// does nothing here.
        /// </summary>
        public override void control(ControlInfo cInfo)
        {
            base.control(cInfo);

            if (cInfo is BasicAttackInfo)
            {
                if(((BasicAttackInfo)cInfo).Type == BasicAttackInfo.ATTACKTYPE.NORMAL)
                performBasicAttack(((BasicAttackInfo)cInfo).Direction);
                else if (((BasicAttackInfo)cInfo).Type == BasicAttackInfo.ATTACKTYPE.SPIN)
                {
                        performSpinAttack();
                    
                }

            }

            
        }

        public override void Update(GameTime gameTime)
        {

            // Masters are gathered into a separate set and merged after the loop, because adding
            // to SeenMobs while enumerating it would break the enumeration.
            HashSet<Mob> seen = new HashSet<Mob>();

            foreach(Mob mob in SeenMobs)
            {
                if(mob is Familiar)
                {
                    Familiar f = (Familiar)mob;
                    if(f.Master!=null)
                    seen.Add(f.Master);
                }
            }

            SeenMobs.UnionWith(seen);

           

            // While lunging, every touched kob whose Mean differs from the demon's gets a claw
            // aimed at its centre; Ready still gates each attack.
            if(Lunging)
            {

                foreach (Gob gob in TouchedGobs)
                {

                    if(gob is Kob && ((Kob)gob).Mean != Mean)
                    {
                        Vector2 toTarget = gob.GobInfo.Loc - GobInfo.Loc;
                        toTarget.Normalize();
                        performBasicAttack(toTarget);
                    }


                }

            }

            if (renderInfo is AnimatedSpriteRenderInfo)
                ((AnimatedSpriteRenderInfo)renderInfo).Update(GobInfo.Loc,direction,gameTime);

            // The cast requires renderInfo to be a SpriteRenderInfo whenever a trail exists.
            if (trailInfo != null && renderInfo != null)
                trailInfo.Update((SpriteRenderInfo)renderInfo);

            base.Update(gameTime);

        }

        /// <summary>
        /// Energy capped at 1 blends the mask from grey to green: 0 gives (0.3, 0.3, 0.3), 0.5
        /// gives (0.15, 0.45, 0.15) and 1 gives (0, 0.6, 0), with alpha from Transparency.
        /// </summary>
        public virtual void updateColor()
        {
            float v = Math.Min(1f,DemonInfo.Energy);

            renderInfo.Mask = new Color((1-v)*0.3f, (1-v)*0.3f + v * 0.6f, (1 - v) * 0.3f,DemonInfo.Transparency);
        }




        /// <summary>
        /// Removes the three controllers added by addControllers before the base unload.
        /// </summary>
        public override void Unload()
        {

            CursedGame.RemoveController(seekerControl);
            CursedGame.RemoveController(attackerControl);
            CursedGame.RemoveController(chopperControl);

            base.Unload();
        }

    }

    
    
}
