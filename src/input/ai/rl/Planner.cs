/*
 * An empty class with only a parameterless constructor and no state.
 */
using Cursed.gob.mob.kob;
using Cursed.gob.mob;
using Cursed.input;

namespace Cursed.input.ai.rl
{
	class Planner
	{
		public Planner()
		{
		}

	}
}
