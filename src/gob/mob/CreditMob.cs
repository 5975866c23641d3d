/*
 * Shows the end credits one entry at a time as a fading text line, then returns to the main menu.
 * CreditMobInfo holds the ordered entries and builds the CreditMob. Load sets up a single dialog
 * render for the first entry. Each Update then steps a fade-in, hold and fade-out cycle, swapping
 * in the next entry's text and measured size after every fade-out. Once the last entry has faded
 * out, the mob opens the main menu and removes itself from the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cursed.view.renders;
using Cursed.geom;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.gob.mob
{
    public class CreditMobInfo : MobInfo
    {
        /// <summary>
        /// Ordered credit entries; within each entry a newline separates the heading from the
        /// names, and the whole string is drawn as one block.
        /// </summary>
        private List<string> lines;

        public List<string> Lines
        {
            get { return lines; }
            set { lines = value; }
        }

        public CreditMobInfo()
        {
            // Entries are shown in the order they are added here, one per fade cycle of about four
            // seconds, so ten entries run for roughly forty seconds.
            this.lines = new List<string>();
            lines.Add("Lead Designer\nAlex Morgan");
            lines.Add("Engine Lead\nSam Carter");
            lines.Add("AI\nSam Carter");

            lines.Add("Art\nAlex Morgan");
            lines.Add("Graphics Lead\nJordan Lee");

            lines.Add("Narration Lead\nAlex Morgan");
            lines.Add("Level Design\nSam Carter\nAlex Morgan\nJordan Lee");

            lines.Add("Special Thanks\nChris Taylor");
            lines.Add("Special Thanks\nCS672\nAnd Our Testers");
            lines.Add("Thanks for Playing");

            Depth = -.11f;
        }

        public override Gob Create(CursedGame game)
        {
            return new CreditMob(game, this);
        }
    }

    public class CreditMob : Mob
    {
        /// <summary>
        /// Cycle order is FADEIN, HOLD, FADEOUT, then FADEIN again for the next entry; status
        /// starts at FADEIN as the enum default.
        /// </summary>
        enum STATUS { FADEIN, FADEOUT, HOLD }

        /// <summary>
        /// Index of the entry on screen; it reaches Lines.Count only on the frame the credits end.
        /// </summary>
        private int lineIndex;

        private STATUS status;
        private float elapsedTime;
        private float fadeTime = 1f;
        private float holdTime = 2f;

        public CreditMob(CursedGame game, CreditMobInfo info)
            : base(game, info)
        {
            Transcendent = true;
            Inert = false;
            Transient = false;
            IsEffect = true;
        }

        public override void Load()
        {
            shape = new Rect(Vector2.Zero, 1f, 1f);

            this.MobInfo.Depth = -.11f;

            // Leaves the dialog render as the mob's only render; Update later casts renderInfo
            // back to DialogRenderInfo.
            clearRenders();

            DialogRenderInfo dri = new DialogRenderInfo();
            dri.Mask = Color.White;
            // Lines must hold at least one entry, or this index throws.
            dri.Line = CreditMobInfo.Lines[0];
            dri.Pos = GobInfo.Loc;
            dri.MaxWidth = 10;

            renderInfo = dri;
            // Size is the dialog render's measurement of the same text, and it is measured again
            // whenever Update changes the text.
            dri.Size = ((DialogRender) CursedGame.getRender(Render.RenderType.DialogRender)).MeasureString(CreditMobInfo.Lines[lineIndex]);

            addRender(CursedGame.getRender(Render.RenderType.DialogRender), dri);

            updateTransform();
            updateRenderTransform(renderInfo);
        }

        public CreditMobInfo CreditMobInfo { get { return (CreditMobInfo)MobInfo; } }

        public override void Update(GameTime gameTime)
        {
            // Uses only the milliseconds part of the frame time, converted to seconds.
            elapsedTime += ((float)gameTime.ElapsedGameTime.Milliseconds) * 0.001f;

            float alpha = 0;
            switch (status)
            {
                case STATUS.FADEIN:
                    // Overshoot past fadeTime is dropped, because elapsedTime resets to zero
                    // instead of carrying over.
                    if (elapsedTime >= fadeTime)
                    {
                        alpha = 1f;
                        status = STATUS.HOLD;
                        elapsedTime = 0;
                    }
                    else
                    {
                        // For example, 0.25 seconds into the fade gives alpha 0.25, so the mask
                        // alpha becomes (byte)(255 * 0.25) = 63.
                        alpha = elapsedTime / fadeTime;
                    }
                    break;
                case STATUS.HOLD:
                    alpha = 1f;
                    if (elapsedTime >= holdTime)
                    {
                        status = STATUS.FADEOUT;
                        elapsedTime = 0;
                    }
                    break;
                case STATUS.FADEOUT:
                    if (elapsedTime >= fadeTime)
                    {
                        // Alpha stays 0 on this frame, so the old text is hidden while the new
                        // entry's text and size are swapped in.
                        lineIndex++;
                        if (lineIndex < CreditMobInfo.Lines.Count)
                        {
                            elapsedTime = 0;
                            status = STATUS.FADEIN;

                            DialogRenderInfo dri = (DialogRenderInfo)renderInfo;
                            dri.Line = CreditMobInfo.Lines[lineIndex];
                            dri.Size = ((DialogRender)CursedGame.getRender(Render.RenderType.DialogRender)).MeasureString(CreditMobInfo.Lines[lineIndex]);
                        }
                        else
                        {
                            // After the last entry, the menu is opened and this mob is removed;
                            // the alpha update and base update below still run on this final
                            // frame.
                            CursedGame.MainMenu();
                            CursedGame.RemoveGob(this);
                        }
                    }
                    else
                    {
                        alpha = 1f - (elapsedTime / fadeTime);
                    }
                    break;
            }

            Color color = renderInfo.Mask;
            // Only the alpha channel changes; the mask's colour stays the white set in Load.
            color.A = (byte) (255f * alpha);
            renderInfo.Mask = color;

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Skips drawing while no text is set.
            if (((DialogRenderInfo)renderInfo).Line == null)
                return;
            base.Draw(gameTime);
        }
    }
}
