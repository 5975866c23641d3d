using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.gob.mob.kob;
using Microsoft.Xna.Framework.Input;

namespace Cursed.view
{
	/// <summary>
	/// A clickable menu button that runs its game action by type.
	/// </summary>
	public class MenuButton
	{
		private string text;
		private Color color;
		private Color textColor;
		private SpriteFont font;
		private ButtonType type;
		private Rectangle bounds;

		/// <summary>
		/// Text this button displays
		/// </summary>
		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Is the button currently pressed down
		/// </summary>
		public bool IsPressed 
		{
			get { return isPressed; }
			set { isPressed = value; }
		}
		private bool isPressed = false;

		/// <summary>
		/// [Button _color] The color the button is displayed as given menu as
		/// </summary>
		public Color Color
		{
			get { return color; }
		}

		/// <summary>
		/// the bounding box of this button on screen (0-1)
		/// </summary>
		public Rectangle Bounds
		{
			get { return bounds; }
		}
		
		/// <summary>
		/// The center position of this button on screen (0-1)
		/// </summary>
		public Vector2 Center
		{
			get
			{
				// Uses float halves, so odd sizes give a .5 centre.
				return new Vector2(bounds.X + bounds.Width * 0.5f, bounds.Y + bounds.Height * 0.5f);
			}
		}

		/// <summary>
		/// the bounding box of the text in the button on screen (0-1)
		/// </summary>
		public Rectangle TextBounds
		{
			get
			{
				// Centres the measured text on the button; the cast to int truncates to whole
				// pixels.
				return new Rectangle(
					(int)(Center.X - font.MeasureString(text).X / 2), 
					(int)(Center.Y - font.MeasureString(text).Y / 2), 
					(int)(font.MeasureString(text).X),
					(int)(font.MeasureString(text).Y ));
			}
		}

		public MenuButton(string text, Color color, Color textColor, SpriteFont font, Rectangle bounds, ButtonType type)
		{
			this.text = text;
			this.color = color;
			this.textColor = textColor;
			this.font = font;
			this.bounds = bounds;
			this.type = type;
		}

		public void OnPressed(CursedGame game)
		{
			switch (type)
			{
				case ButtonType.MAIN_MENU:
					game.MainMenu();
					game.Paused = false;
					game.currentMenu = null;
					break;
				// New game and tutorial each build a fresh player druid before loading, so no old
				// player state carries over.
				case ButtonType.NEW_GAME:
					DruidInfo di = new DruidInfo();
					di.IsPlayer = true;
					game.DruidPlayer = (Druid)di.Create(game);
					game.SpawnLabel = "entrance1";
					game.LoadLevel("NewIslands");
					game.currentMenu = null;
					break;
				case ButtonType.TUTORIAL:
					DruidInfo di2 = new DruidInfo();
					di2.IsPlayer = true;
					game.DruidPlayer = (Druid)di2.Create(game);
					game.SpawnLabel = "start";
					game.LoadLevel("tutorial");
					game.currentMenu = null;
					break;
				case ButtonType.QUIT_GAME:
					// The confirmation menu is set, but Exit is called straight after in the same
					// step.
					game.currentMenu = new Menu(MenuType.EXIT_CONFIRMATION, game);
					game.Exit();
					break;
				case ButtonType.RESTART_LEVEL:
					game.ReloadLevel();
					game.Paused = false;
					game.currentMenu = null;
					break;
				case ButtonType.RESUME:
					game.Paused = false;
					game.currentMenu = null;
					break;
			}
		}

		/// <summary>
		/// Draws this button to specified spritebatch
		/// </summary>
		/// <param name="spriteBatch">spritebatch to draw to</param>
		public void Draw(SpriteBatch spriteBatch)
		{
			// When pressed, the button and text are drawn at half brightness.
			spriteBatch.Draw(CursedGame.textureLib.GetTexture("button"), bounds,
				(!isPressed) ? Color : new Color((byte)(Color.R * 0.5f), (byte)(Color.G * 0.5f), (byte)(Color.B * 0.5f)));
			spriteBatch.DrawString(font, text, new Vector2(TextBounds.X, TextBounds.Y), 
				(!isPressed) ? textColor : new Color((byte)(textColor.R * 0.5f), (byte)(textColor.G * 0.5f), (byte)(textColor.B * 0.5f)));
		}

		/// <summary>
		/// if the vector falls within the boundaries for a button
		/// </summary>
		/// <param name="pos">vector to check against</param>
		public bool checkPressed(Vector2 pos)
		{
			// Strict bounds: a point on an edge does not count as a press.
			if (pos.X > bounds.X && pos.X < bounds.X + bounds.Width && pos.Y > bounds.Y && pos.Y < bounds.Y + bounds.Height)
				return true;
			return false;
		}

	}
}
