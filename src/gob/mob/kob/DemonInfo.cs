/*
 * Default settings for demons and cranium rats. DemonInfo sets the base tuning, and its Create
 * builds a Demon. CraniumRatInfo runs that constructor first, then shrinks scale, thrust and mass,
 * and its Create builds a CraniumRat.
 */
using Cursed.geom;
using Microsoft.Xna.Framework;
using Cursed.view;
using Cursed.view.renders;

namespace Cursed.gob.mob.kob
{
    public class DemonInfo : KobInfo
    {
        public DemonInfo()
        {
            lungeRange = 4;
            ViewRange = 5;
            Thrust = 5;
            Drag = 2;
            tailLength = 10;
            Transparency = 1;
            // Energy -1 makes log(Energy + 1) in LifeMap negative infinity, so demons add no life
            // density there.
            Energy = -1;
            // Mass copies Scale as it stands when this runs, before any subclass changes Scale.
            Mass = Scale;
            Depth = Const.DemonDepth;
            spinAttack = false;
            strength = 1;
            Preset = "Demon";
            attackSpeed = 1;
            Aquaphobic = false;
            Flying = true;
        }

        public override Gob Create(CursedGame game)
        {
            return new Demon(game, this);
        }

        float attackSpeed;
        public float AttackSpeed
        {
            set
            {
                attackSpeed = value;
            }
            get
            {
                return attackSpeed;
            }
        }

        float strength;
        public float StrengthFactor
        {
            set
            {
                strength = value;
            }
            get
            {
                return strength;
            }
        }

        int tailLength;
        public int TailLength
        {
            set
            {
                tailLength = value;
            }
            get
            {
                return tailLength;
            }

        }

        bool spinAttack;
        public bool SpinAttack
        {
            set
            {
                spinAttack = value;
            }
            get
            {
                return spinAttack;
            }
        }

        float lungeRange;
        public float LungeRange
        {
            set
            {
                lungeRange = value;
            }
            get
            {
                return lungeRange;
            }
        }
    }

    public class CraniumRatInfo : DemonInfo
    {
        public CraniumRatInfo()
            : base()
        {
            // Scale is set after the base constructor has already copied the old Scale into Mass,
            // so Mass is reset explicitly below.
            Scale = .5f;
            Thrust = 3;
            Mass = .2f;
        }

        public override Gob Create(CursedGame game)
        {
            return new CraniumRat(game, this);
        }
    }
}
