/*
 * Converts the mouse position to world coordinates and sends a MouseCursorInfo to its target on
 * each act call. getMousePos ignores readings outside the window; otherwise it shifts the current
 * state into the previous one and maps pixels to world units using the camera's view size and
 * position. act drops events outside the camera bounds, reports a click only on the frame a button
 * changes from released to pressed, and reads the space bar as the modifier.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using Cursed.view;

namespace Cursed.input
{
	public class MouseController : Controller
	{
		ICamera camera;
		GameWindow window;
		MouseState mouseStateCurrent;
		MouseState mouseStatePrevious;
		Vector2 mousePosCurrent;
		Vector2 mousePosPrevious;
			
		public MouseController(ICamera camera, GameWindow window)
		{
			this.camera = camera;
			this.window = window;
			
			mouseStateCurrent = Mouse.GetState();
			mouseStatePrevious = Mouse.GetState();
		}
		
		public ICamera Camera {
			get{ return camera; }
			set{ camera = value; }
		}
		
		public Vector2 CurrentMousePosition { get {return mousePosCurrent; } }
		public Vector2 LastMousePosition { get {return mousePosPrevious; } }
		
		protected void getMousePos()
		{
			MouseState mouseState = Mouse.GetState();
			
			// A reading outside the client area returns early and leaves both the current and
			// previous state unchanged.
			int mouseX = mouseState.X, mouseY = mouseState.Y;
			if(mouseX < 0 || mouseY < 0 || mouseX >= window.ClientBounds.Width
			   || mouseY >= window.ClientBounds.Height)
				return;
			
			mouseStatePrevious = mouseStateCurrent;
			mousePosPrevious = mousePosCurrent;
			mouseStateCurrent = mouseState;
			
			int width = window.ClientBounds.Width;
			int height = window.ClientBounds.Height;
			
			float vw = camera.ViewWidth;
			float vh = camera.ViewHeight;
			
			// Example: an 800-pixel-wide window showing 20 world units gives .025 units per pixel.
			// A mouse at x 600 is 200 pixels right of centre, which is 5 units right of
			// camera.Position.X. Y is flipped because screen rows grow downward.
			float unitsPerPixelX = vw / width;
			float unitsPerPixelY = vh / height;
			
			mouseX -= width / 2;
			mouseY -= height / 2;
			
			float posX = mouseX * unitsPerPixelX;
			float posY = mouseY * unitsPerPixelY * -1;	//-1 because y is inverted
			Vector2 c = camera.Position;

			mousePosCurrent = new Vector2(c.X + posX, c.Y + posY);
			
			//Something occasionally goes wrong, check to
			//make sure both x and y are valid before continuing.
			if(float.IsNaN(mousePosCurrent.X)) mousePosCurrent.X = 0;
			if(float.IsNaN(mousePosCurrent.Y)) mousePosCurrent.Y = 0;
		}
		
		public override void act(Microsoft.Xna.Framework.GameTime time)
		{
			//Update the mouse position
			getMousePos();
			
			//If the mouse is not within the scope of the camera 
			//(dragged off the game window, for example) then don't bother sending
			//this control to children.
			if(!camera.Bounds.Contains(mousePosCurrent)) return;
			
			MouseCursorInfo mouseCursorInfo = new MouseCursorInfo();
			
			mouseCursorInfo.Mouse = mousePosCurrent;
			mouseCursorInfo.Clicked = false;
			mouseCursorInfo.Modifier = Keyboard.GetState()[Keys.Space] == KeyState.Down;
			
			// If both buttons are newly pressed in the same frame, the right-button branch runs
			// second and sets the type to Defensive.
			if(mouseStateCurrent.LeftButton == ButtonState.Pressed
					&& mouseStatePrevious.LeftButton == ButtonState.Released)
			{
				mouseCursorInfo.Clicked = true;
				mouseCursorInfo.Type = MouseType.Offensive;
			}
			if(mouseStateCurrent.RightButton == ButtonState.Pressed
					&& mouseStatePrevious.RightButton == ButtonState.Released)
			{
				mouseCursorInfo.Clicked = true;
				mouseCursorInfo.Type = MouseType.Defensive;
			}
			else mouseCursorInfo.Active = false;
			
			if(Target != null) Target.control(mouseCursorInfo);
		}
		
		public override void cleanup()
		{}
	}
}
