/*
 * Draws dialog text on screen. DialogRenderInfo carries a world position, the text and its
 * measured size. DialogRender converts the position, relative to the camera, into pixels and draws
 * the string centred on that point, scaled to the window width. format rewrites a line in place:
 * it substitutes control names for placeholders, wraps the words to MaxWidth, pads each row with
 * spaces so it reads centred, then stores the measured size.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed;
using Cursed.geom;
using System;
using Cursed.input;

namespace Cursed.view.renders
{
    class DialogRenderInfo : RenderInfo
    {
        private Vector2 pos;
        private string line;
        private float maxWidth;

        public Vector2 Pos
        {
            get
            {
                return this.pos;
            }
            set
            {
                this.pos = value;
            }
        }

        public string Line
        {
            get
            {
                return this.line;
            }
            set
            {
                this.line = value;
            }
        }

        public float MaxWidth
        {
            get
            {
                return this.maxWidth;
            }
            set
            {
                this.maxWidth = value;
            }
        }

        public Vector2 Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        Vector2 size = Vector2.Zero;

    }

    class DialogRender : Render
    {
        private SpriteFont font;
        private CursedGame game;
        private OrthoCamera camera;

        private Dictionary<char, float> charsizes;
        private float scale;

        public DialogRender(CursedGame game)
            : base(null, null)
        {
            font = game.Content.Load<SpriteFont>("fonts/Message");
            this.game = game;

            this.charsizes = new Dictionary<char, float>();

            // Text is scaled relative to an 800-pixel-wide window, so a 1200-pixel window gives
            // 1.5.
            this.scale = (float)game.Window.ClientBounds.Width / 800;
        }

        public override void Reposition(OrthoCamera camera)
        {
            // Draw and format use this camera, so Reposition must have been called first.
            this.camera = camera;
        }

        public override void Begin(RenderInfo info)
        {
        }

        public override void End()
        {
        }

        public override void Draw(GameTime gt, RenderInfo info)
        {
            DialogRenderInfo diagInfo = (DialogRenderInfo)info;

            int[] p = this.getScreenCoordinates(diagInfo.Pos - this.camera.Position);
            int x = p[0];
            int y = p[1];

            // Using half of Size as the origin centres the text block on the point; Size is the
            // unscaled measure set by format.
            Vector2 origin = diagInfo.Size / 2.0f;
            // SaveState restores the device state after End, so other renders are not affected by
            // this batch.
            game.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            game.SpriteBatch.DrawString(font, diagInfo.Line, new Vector2(x, y), info.Mask, 0, origin, this.scale, SpriteEffects.None, 0);
            game.SpriteBatch.End();
        }

        private int[] getScreenCoordinates(Vector2 pos)
        {
            int[] retVal = new int[2];

            // Get physical screen width in pixels
            int winWidth = this.game.Window.ClientBounds.Width;
            int winHeight = this.game.Window.ClientBounds.Height;

            // Get Window view width in world coordinates
            float viewWidth = camera.ViewWidth;
            float viewHeight = camera.ViewHeight;

            // Determine the ratio of pixels per coordinate unit
            float pixPerCoordX = winWidth / viewWidth;
            float pixPerCoordY = winHeight / viewHeight;

            // Make sure the point is translated properly
            retVal[0] = winWidth / 2 + (int)(pos.X * pixPerCoordX + .5);
            // Y is negated because world Y grows upward and screen Y grows downward: with 600
            // pixels over 15 units, Y -1 maps to 300 + 40 = 340.
            retVal[1] = winHeight / 2 + (int)(pos.Y * pixPerCoordY * -1 + .5);

            return retVal;
        }

        public void format(DialogRenderInfo info)
        {
            info.Line = this.replace(info.Line);
            // MaxWidth is in world units and becomes pixels of an 800-wide screen: a view 20 units
            // wide gives 40 per unit, so MaxWidth 5 becomes 200.
            float maxWidth = this.floatToPixel(info.MaxWidth);

            string formatted = "";
            string currentLine = "";
            float currentLineWidth = 0;
            string nextWord = "";
            float nextWordSize = 0;
            string[] words = info.Line.Split(' ');
            for (int n = 0; n < words.Length; n++)
            {
                nextWord = words[n];
                // Every word after the first carries its leading space, so the measured width
                // includes the gap.
                if (n > 0)
                    nextWord = " " + nextWord;

                nextWordSize = this.getStringLength(nextWord);
                // A word that alone exceeds maxWidth still starts a new line, or the first; it is
                // never split.
                if (nextWordSize + currentLineWidth < maxWidth || n == 0)
                {
                    currentLine += nextWord;
                    currentLineWidth += nextWordSize;
                }
                else
                {
                    formatted += this.center(currentLineWidth, maxWidth) + currentLine + "\n";
                    // The overflowing word starts the new line without its leading space.
                    currentLine = nextWord.Substring(1);
                    currentLineWidth = nextWordSize - 1;
                }
            }

            formatted += this.center(currentLineWidth, maxWidth) + currentLine;
            info.Line = formatted;
            // Size is measured after the padding and newlines are added, so it covers the whole
            // centred block.
            info.Size = font.MeasureString(formatted);
        }

        /// <summary>
        /// Unscaled size of the text in the message font, in the units format() stores in Size.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            return font.MeasureString(text);
        }

        private string replace(string line)
        {
            // Placeholders are replaced by the names of the controls for the active input, either
            // gamepad or mouse and keyboard.
            if (GamePadController.USING_GAMEPAD)
            {
                line = line.Replace("[LIFE]", "RIGHT TRIGGER");
                line = line.Replace("[WOOD]", "LEFT TRIGGER");
                line = line.Replace("[RECALL]", "A BUTTON");
                line = line.Replace("[MOVE]", "LEFT CONTROL STICK");
            }
            else
            {
                line = line.Replace("[LIFE]", "LEFT MOUSE BUTTON");
                line = line.Replace("[WOOD]", "RIGHT MOUSE BUTTON");
                line = line.Replace("[RECALL]", "SPACE BAR");
                line = line.Replace("[MOVE]", "W, A, S, and D KEYS");
            }
            return line;
        }

        private string center(float lineWidth, float maxWidth)
        {
            // Half the spare width, counted in space widths: maxWidth 200, a line of 140 and a
            // 6-pixel space give 60 / 12 = 5 spaces. A line wider than maxWidth gets none.
            int count = (int)((maxWidth - lineWidth) / (2*this.getCharLength(' ')));
            string padding = "";
            for (int i = 0; i < count; i++)
            {
                padding += " ";
            }
            return padding;
        }

        private float floatToPixel(float value)
        {
            float coordWidth = this.camera.ViewWidth;
            float mult = 800 / coordWidth;
            return value * mult;
        }

        private float getStringLength(string line)
        {
            float retVal = 0;
            char[] chars = line.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                retVal += this.getCharLength(chars[i]);
            }
            return retVal;
        }

        private float getCharLength(char c)
        {
            // Each character's width is measured from the font once, then cached.
            if ( this.charsizes.ContainsKey(c))
            {
                return this.charsizes[c];
            }
            else
            {
                this.charsizes.Add(c, this.font.MeasureString("" + c).X);
                return this.charsizes[c];
            }
        }
    }

}
