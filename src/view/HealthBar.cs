using Cursed.gob.mob.kob;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view
{
    /// <summary>
    /// The druid's health as a fraction of its maximum.
    /// </summary>
    public class HealthBar : HUDBar
    {
        public HealthBar(Rectangle screenRect, Druid druid)
            : base(screenRect, druid, Color.Red)
        {
        }

        protected override float Fraction
        {
            get
            {
                return druid.DruidInfo.CurrentHealth / druid.DruidInfo.MaxHealth;
            }
        }
    }
}
