/*
 * Shows a timed speech line over a labeled mob. The info's Line holds text that is split on ';'
 * into pages. Load builds a dialog render and finds the speaker by label. Each Update pins the
 * text above that speaker and moves to the next page once the line's Length in seconds has passed.
 * When the pages run out, the mob removes itself from the game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.gob.mob;
using Cursed.geom;
using Cursed.view.renders;

namespace Cursed.gob.mob
{
    public class DialogMobInfo : MobInfo
    {
        private Line line;

        public DialogMobInfo()
            : base()
        {
            this.Depth = Const.DialogDepth;
        }

        public override Gob Create(CursedGame game)
        {
            return new DialogMob(game, this);
        }

        public Line Line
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
    }

    public class DialogMob : Mob
    {
        private Mob target;
        private string textLeft;
        private float elapsedTime = 0;

        public DialogMob(CursedGame game, DialogMobInfo info) : base(game, info) {
            this.IsEffect = true;
            this.Transcendent = true;
            this.Transient = true;
        }

        /// <summary>
        /// Consumes one ';'-separated page from textLeft. For "Hi;Bye" it returns "Hi" and keeps
        /// "Bye", then returns "Bye" and sets textLeft to null; every later call returns null.
        /// </summary>
        private string nextText() {
            if (this.textLeft == null)
                return null;

            int caret = this.textLeft.IndexOf(';');
            string current = this.textLeft;

            if (caret == -1) {
                this.textLeft = null;
                return current;
            } else {
                current = this.textLeft.Substring(0, caret);
                this.textLeft = this.textLeft.Substring(caret + 1);
                return current;
            }
        }

        public override void Load()
        {
            // Load must run before Update: it primes textLeft and shows the first page at once, so
            // later pages come from Update.
            this.textLeft = this.DialogMobInfo.Line.Text;
            this.clearRenders();

            DialogRenderInfo info = new DialogRenderInfo();
            info.Texture = CursedGame.textureLib.GetTexture("square");
            info.Mask = new Color(.25f, .25f, .25f, .7f);
            info.Line = this.nextText();

            this.renderInfo = info;
            
            this.addRender(this.CursedGame.getRender(Render.RenderType.DialogRender), info);

			Gob maybe = this.CursedGame.GetFirstLabeledGob ( this.DialogMobInfo.Label );
			// The cast yields null when the labeled gob is missing or is not a Mob.
			this.target = maybe as Mob;
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            ((DialogRenderInfo)renderInfo).Pos = target.GobInfo.Loc
                + new Vector2(0, target.MobInfo.Scale / .9f);

            // elapsedTime counts seconds since the current page appeared. Each page lasts
            // Line.Length seconds, and reaching that with no pages left removes the dialog.
            this.elapsedTime += (float)gameTime.ElapsedGameTime.Milliseconds * 0.001f;
            if (this.elapsedTime > this.DialogMobInfo.Line.Length) {
                string nextLine = this.nextText();
                if (nextLine == null) 
                    this.CursedGame.RemoveGob(this);
                else {
                    ((DialogRenderInfo)renderInfo).Line = nextLine;
                    this.elapsedTime = 0;
                }
            }

            // hardcoded
            this.shape = new Rect(CursedGame.Camera.Position, CursedGame.Camera.ScreenSize, CursedGame.Camera.ScreenSize);
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public DialogMobInfo DialogMobInfo
        {
            get
            {
                return this.info as DialogMobInfo;
            }
        }

        public override void Unload()
        {
            base.Unload();
        }
    }
}
