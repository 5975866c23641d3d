using Cursed.gob.mob.kob;
using Microsoft.Xna.Framework;

namespace Cursed.view
{
    /// <summary>
    /// The druid's mana as a fraction of its maximum.
    /// </summary>
    public class ManaBar : HUDBar
    {
        public ManaBar(Rectangle screenRect, Druid druid)
            : base(screenRect, druid, Const.Blue)
        {
        }

        protected override float Fraction
        {
            get
            {
                return druid.DruidInfo.CurrentMana / druid.DruidInfo.MaxMana;
            }
        }
    }
}
