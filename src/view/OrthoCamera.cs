/*
 * Orthographic camera that follows the IFocus on top of a focus stack, snapping to it or moving a
 * tenth of the way toward it per trackFocus call. Setting Position rebuilds the view and
 * projection; the shorter window axis spans screenSize divided by Zoom and the longer one is
 * stretched by the aspect ratio. Zoom and Position3 only store values, so their effect on the
 * matrices appears on the next Position set.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.gob.mob;

namespace Cursed.view
{
    public class OrthoCamera    : ICamera
    {

        /// <summary>
        /// Used as the far plane and as the Z of the look target the Position setter places, while
        /// the eye stays at Z 0.
        /// </summary>
        private const float maxDepth = -50f;
        private const float minDepth = 50f;

        private GameWindow window;
        private Vector3 position;

        private Matrix projection;
        private Matrix view;

        private float screenSize;
        private float zoom;
        private float aspect;

        private Stack<IFocus> focusStack;

        public OrthoCamera(float screenSize, GameWindow window)
        {

            this.screenSize = screenSize;
            this.window = window;

            zoom = 1;

            focusStack = new Stack<IFocus>();

            updateView(window);

        }

        public void PushFocus(IFocus focus)
        {
            focusStack.Push(focus);
        }

        /// <summary>
        /// Pops only when the given focus is on top; otherwise the stack is unchanged and it
        /// returns false.
        /// </summary>
        public bool PopFocus(IFocus focus)
        {
            if (Focus == focus)
            {
                focusStack.Pop();
                return true;
            }
            else return false;
        }

        public IFocus Focus
        {
            get
            {
                if (focusStack.Count==0) return null;
                else return focusStack.Peek();
            }
        }

        public float Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }



        public Vector2 Position
        {
            get { return new Vector2(position.X,position.Y); }
            set { position.X = value.X; position.Y = value.Y;
            position.Z = maxDepth;
            updateView(window); }
        }

        public Vector3 Position3
        {
            get { return position; }
            set { position = value; }
        }

        public float ScreenSize
        {
            get { return screenSize; }
        }

        public float Aspect
        {
            get { return aspect; }
        }

        /// <summary>
        /// For a 1600 by 900 window with screenSize 20 and zoom 1, aspect is about 1.78, giving a
        /// width of about 35.6 and a height of 20; a 900 by 1600 window swaps them.
        /// </summary>
        public float ViewWidth
        {
            get
            {
                if (aspect<1) 
                {
                    return ViewSize;
                }
                else return ViewSize * aspect ;
            }
        }

        public float ViewHeight
        {
            get
            {
                if (aspect < 1)
                {
                    return ViewSize/aspect;
                }
                else return ViewSize;
            }
        }

        public float ViewSize
        {
            get { return screenSize / Zoom; }
        }

        public void updateView(GameWindow window)
        {


            this.view = Matrix.CreateLookAt(new Vector3
                (position.X, position.Y,0f),
                position, Vector3.Up);

            // Aspect is recomputed from the window on every call, so a resize is picked up on the
            // next Position set.
            aspect = (float)window.ClientBounds.Width / (float)window.ClientBounds.Height;
            projection = Matrix.CreateOrthographic(ViewWidth, ViewHeight,minDepth,maxDepth);
        }

        public void SnapFocus()
        {

            Vector2 focus = Vector2.Zero;
            
            if(Focus!=null)
            {
                focus = Focus.Loc;
            }

            Position = focus;
            
        }

        public void trackFocus ()
        {

            Vector2 focus = Vector2.Zero;

            if (Focus != null)
            {
                focus = Focus.Loc;
            }


            Vector2 loc = Position;

            // Covers a tenth of the remaining distance per call: from 0 toward a focus at 10 it
            // goes to 1, then 1.9; with no focus it drifts toward the origin.
            Position = (loc*0.9f + focus*0.1f);
        }

        public Matrix View
        {
            get { return this.view; }
        }

        public Matrix Projection
        {
            get { return projection; }
        }

        public Cursed.geom.Bounds Bounds
        {
            // Padded by 5 units in each dimension beyond the visible area.
            get { return new Cursed.geom.Bounds(Position, ViewWidth+5, ViewHeight+5); }
        }
    }

}
