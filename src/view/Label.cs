/*
 * Stores text with its position, color and font, and draws it through a SpriteBatch only while
 * Enabled is true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view
{
	public class Label
	{
		public string Text;
		public bool Enabled;
		public Vector2 Position;
		public Color Color;
		public SpriteFont Font;

		public Label(string text, Vector2 position, bool enabled, Color color, SpriteFont font)
		{
			Text = text;
			Position = position;
			Enabled = enabled;
			Color = color;
			Font = font;
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			if (!Enabled)
				return;

			// This must be called between the caller's SpriteBatch Begin and End.
			spriteBatch.DrawString(Font, Text, Position, Color);
				
		}
	}
}
