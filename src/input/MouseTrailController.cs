using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Cursed.view;
using Microsoft.Xna.Framework.Input;

namespace Cursed.input
{
	/// <summary>
	/// A controller that handles mouse trails
	/// </summary>
	public class MouseTrailController : MouseController
	{
		/// <summary>
		/// The set driven by the mouse
		/// </summary>
		protected MouseTrailInfo trailInfo;
		bool mouseButtonPushed = false;

		public MouseTrailController(ICamera camera, GameWindow window) : base(camera, window)
		{
			trailInfo = new MouseTrailInfo();
		}



		/// <summary>
		/// Builds the trail from the mouse. A press starts it (left offensive, right defensive),
		/// the points are gathered while held, and release marks it finished.
		/// </summary>
		protected virtual void updateTrail()
		{
			// Ignores the mouse outside the camera bounds, so leaving the window pauses the trail
			// rather than ending it.
			getMousePos();

			// Mouse has not been hovering in camera's boundaries
			if (!Camera.Bounds.Contains(CurrentMousePosition))
				return;


			// The modifier and cleared trail are set only when idle, so Space is read once when
			// the drag begins.
			if (trailInfo.Type == MouseType.None)
			{
				trailInfo.Modifier = (Keyboard.GetState()[Keys.Space] == KeyState.Down);
				trailInfo.Trail.Clear();

				// Left takes priority when both buttons are down.
				if (Mouse.GetState().LeftButton == ButtonState.Pressed)
				{
					trailInfo.Type = MouseType.Offensive;
					mouseButtonPushed = true;
				}
				else if (Mouse.GetState().RightButton == ButtonState.Pressed)
				{
					trailInfo.Type = MouseType.Defensive;
					mouseButtonPushed = true;
				}
			}

			if (trailInfo.Type == MouseType.Offensive && mouseButtonPushed)
			{
				if (Mouse.GetState().LeftButton == ButtonState.Released)
				{
					// Mouse button released; attach!
					mouseButtonPushed = false;
					trailInfo.Finished = true;
				}
				else
				{
					// Continue dragging out the trail
					trailInfo.Trail.Add(CurrentMousePosition);
				}
			}

			if (trailInfo.Type == MouseType.Defensive && mouseButtonPushed)
			{
				if (Mouse.GetState().RightButton == ButtonState.Released)
				{
					// Mouse button released; attach!
					mouseButtonPushed = false;
					trailInfo.Finished = true;
				}
				else
				{
					// Continue dragging out the trail
					trailInfo.Trail.Add(CurrentMousePosition);
				}
			}
		}

		public override void act(GameTime time)
		{
			// After sending, a finished trail is swapped for a new one so the next press starts
			// from None.
			base.act(time);
			updateTrail();

			// If a target is specified, send the future info and render changes to it.
			if (Target != null && trailInfo.Trail.Count != 0)
				Target.control(trailInfo);

			// If it's been sent and used now we clear it blissfully.
			if (trailInfo.Finished)
			{
				trailInfo = new MouseTrailInfo();
			}
		}


	}
}
