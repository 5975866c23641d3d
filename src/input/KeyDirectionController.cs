/*
 * Each act reads the W, A, S and D keys and adds one unit axis per pressed key, so opposite keys
 * cancel. A nonzero sum is normalized, so W plus D gives about (0.707, 0.707), the same speed as a
 * single key.
 */
using System;
using Microsoft.Xna.Framework;
using Cursed.view;
using Microsoft.Xna.Framework.Input;

namespace Cursed.input
{
	class KeyDirectionController : Controller
	{
		private bool up;
		private bool down;
		private bool left;
		private bool right;

		private void getKeys()
		{
			KeyboardState ks = Keyboard.GetState();

			up = (ks[Keys.W] == KeyState.Down);
			left = (ks[Keys.A] == KeyState.Down);
			down = (ks[Keys.S] == KeyState.Down);
			right = (ks[Keys.D] == KeyState.Down);
		}

		public override void act(GameTime time)
		{
			getKeys();
			DirectionControlInfo dci = new DirectionControlInfo();


			if (up) dci.Direction += Vector2.UnitY;
			if (down) dci.Direction -= Vector2.UnitY;
			if (right) dci.Direction += Vector2.UnitX;
			if (left) dci.Direction -= Vector2.UnitX;
			// Skipping a zero vector avoids normalizing it to NaN.
			if (dci.Direction != Vector2.Zero)
			{
				Vector2 v = dci.Direction;
				v.Normalize();
				dci.Direction = v;
			}

			if (Target != null) Target.control(dci);

		}


		public override void cleanup()
		{
		}
	}
}
