/*
 * Draws an overlay text console as a translucent band. control copies the lines, the in-progress
 * input and the line limit from a TextInputInfo, then enables the console. Draw renders it once
 * and disables it again, so control must be called every frame to keep it on screen.
 */
using Cursed.input;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Cursed.view
{
    class Console: IControllable
    {
        List<String> lines;
        String currentLine;
        bool enabled;

        SpriteFont font;
        Texture2D background;
        Microsoft.Xna.Framework.Graphics.Color backColor;
        int lineLimit;
        CursedGame game;

        public Console(CursedGame game)
        {
            // Content loads in the constructor. lines stays null until the first control call;
            // Draw returns early until then.
            this.font = game.Content.Load<SpriteFont>(@"fonts\console");
            this.background = game.Content.Load<Texture2D>(@"Images\square");
            enabled = false;
            this.game = game;
            this.backColor = new Microsoft.Xna.Framework.Graphics.Color(0.7f, 1, 0.7f, 0.1f);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!enabled) return;
            int w = game.Window.ClientBounds.Width;
            // Band height is lineLimit times the line spacing, e.g. 10 lines at 20 px gives 200
            // px. Stored lines are not cut to the limit.
            int h = this.font.LineSpacing * lineLimit;
            game.SpriteBatch.Draw(background, new Microsoft.Xna.Framework.Rectangle(0, 0, w, h), backColor);

            int position = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                spriteBatch.DrawString(font, lines[i], new Vector2(0, position), Microsoft.Xna.Framework.Graphics.Color.White);
                position += this.font.LineSpacing;
            }
            if(currentLine != null)
                spriteBatch.DrawString(font, currentLine, new Vector2(0, position), Microsoft.Xna.Framework.Graphics.Color.White);

            // Disables itself after each draw, so the console shows only on frames where control
            // ran.
            enabled = false;
        }

        public void control(ControlInfo info)
        {
            // Input must be a TextInputInfo; any other type throws InvalidCastException.
            TextInputInfo t = (TextInputInfo)info;
            // The ">" prompt appears only while input is active.
            if (t.Active) currentLine = ">";
            else currentLine = "";
            currentLine += t.InProgress;
            lines = t.Lines;
            lineLimit = t.LineLimit;
            enabled = true;
        }
    }
}
