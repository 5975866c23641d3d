/*
 * Runs an in-game level editor toggled by a tilde control: while active it pauses the game, takes
 * the camera's focus and shows a cursor gob whose location is cut to whole numbers. Mouse clicks
 * and drags place clones of a template GobInfo or remove gobs of the last placed type under the
 * cursor, and modifier drags zoom the camera or move the editor location the camera follows. Typed
 * text is split on semicolons into commands that pick the template, set its fields, or load and
 * save levels. activate and deactivate undo each other's steps.
 */
using System;
using Cursed.gob;
using Cursed.input;
using Cursed.view;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.editor
{
    /// <summary>
    /// Mob info whose only change is a Depth of -50; it is used for the editor cursor.
    /// </summary>
    class CursorInfo : Cursed.gob.mob.MobInfo
    {
        public CursorInfo()
        {
            Depth = -50;
        }
    }

    /// <summary>
    /// A 0.9 by 0.9 square drawn as a tinted, translucent sprite; the editor adds it to the game
    /// only while active.
    /// </summary>
    class Cursor : Cursed.gob.mob.Mob
    {

        public Cursor(CursedGame game) : base (game,new CursorInfo())
        {
            

            shape = new Cursed.geom.Rect(Vector2.Zero,0.9f,0.9f);


            renderInfo = new Cursed.view.renders.SpriteRenderInfo(shape.Bounds);
            ((Cursed.view.renders.SpriteRenderInfo)renderInfo).Mask = new Color(0.6f,0.6f,0.2f,0.7f);
            ((Cursed.view.renders.SpriteRenderInfo)renderInfo).Texture = CursedGame.textureLib.GetTexture("square");

            addRender(CursedGame.getRender(Cursed.view.renders.Render.RenderType.SpriteRender), renderInfo);

            Transient = true;
            Transcendent = true;

            

        }

        /// <summary>
        /// Setting truncates each coordinate toward zero through the int cast, so 3.8 becomes 3 and
        /// -0.4 becomes 0, then updateTransform moves the render to match.
        /// </summary>
        public Vector2 CursorLoc
        {
            get { return GobInfo.Loc; }
            set { value.X = (int)value.X;
            value.Y = (int)value.Y;
            GobInfo.Loc = value; updateTransform(); }
        }

    }

    class Editor : IFocus, IControllable
    {

        /// <summary>
        /// Static, so one flag is shared by every Editor instance; Active reads it.
        /// </summary>
        public static bool active;

        private CursedGame game;
        private ICamera camera;

        private Cursor cursor;

        /// <summary>
        /// The editor's own location, exposed through Loc as the IFocus position the camera follows
        /// while the editor is focused; direction controls and offensive modifier drags move it.
        /// </summary>
        private Vector2 loc;

        private MouseTrailController mouseTrailController;
        private KeyDirectionController directionController;
        private TildeControl tildeControl;
        private TextInputController textController;
        private Cursed.view.Console console;

        /// <summary>
        /// Template cloned on each placement; null until a ".=" command succeeds, and null again
        /// after one fails.
        /// </summary>
        private GobInfo currentInfo;

        private Vector2 dragStart;

        private float zoomStart;

        /// <summary>
        /// Type that destroy removes, matched by exact runtime type; starts as Wall and becomes the
        /// type of each newly placed gob.
        /// </summary>
        private Type destroyType = typeof(Cursed.gob.tile.Wall);


        #region init

        public Editor(CursedGame game, Vector2 loc)
        {

            this.game = game;

            camera = game.Camera;


            cursor = new Cursor(game);


            this.loc = loc;

            // Each controller is registered with the game and then has the editor pushed onto it,
            // so its ControlInfo reaches control; the editor stays subscribed while inactive,
            // which is how the tilde control can activate it.
            mouseTrailController = new MouseTrailController( camera, game.Window);
            game.AddController(mouseTrailController);
            mouseTrailController.Push(this);

            directionController = new KeyDirectionController();
            game.AddController(directionController);
            directionController.Push(this);


            tildeControl = new TildeControl();
            game.AddController(tildeControl);
            tildeControl.Push(this);

            textController = new TextInputController();
            game.AddController(textController);
            textController.Push(this);

            active = false;

            console = new Cursed.view.Console(game);
            

            currentInfo = null;


            



            
        }

        

        #endregion

        #region activation/deactivation

        public void activate()
        {
            

            // Starting from the camera's position means the focus the camera switches to is where
            // it already is.
            loc = camera.Position;
            game.AddGob(cursor);
            camera.PushFocus(this);
            game.Paused = true;

            active = true;

            // Text input is only allowed while the editor is active; deactivate turns it back off.
            textController.CanBeActive = true;

        }

        public void deactivate()
        {
           
            
            game.RemoveGob(cursor);
            camera.PopFocus(this);
            game.Paused = false;

            active = false;

            textController.CanBeActive = false;

        }

        #endregion

        public bool Active { get { return active; } }

        #region input handling

        /// <summary>
        /// While inactive, every control except tilde is ignored. While active, mouse, direction
        /// and tilde controls are handled only when the text controller is not active, but text
        /// input is always passed to the console and parsed.
        /// </summary>
        public void control(ControlInfo info)
        {


            if (!active)
            {
                if(info is TildeControlInfo)
                {
                    activate();
                }

                return;

            }

            

            if (!textController.Active)
            {


            if (info is MouseCursorInfo)
            {
                MouseCursorInfo mInfo = (MouseCursorInfo)info;

                

                cursor.CursorLoc = mInfo.Mouse;

                // A click places with firstClick true, which skips the duplicate check, so a click
                // can stack onto a gob of the same type.
                if(mInfo.Clicked && mInfo.Type == MouseType.Offensive)
                {
                    create(true);
                    
                }
                if(mInfo.Clicked && mInfo.Type == MouseType.Defensive)
                {
                    destroy();
                    
                }

                

                
            }

            if(info is MouseTrailInfo)
            {
                MouseTrailInfo mInfo = (MouseTrailInfo)info;


                // The first point of a modifier drag records the starting zoom for a defensive
                // drag and the current location for an offensive one.
                if(mInfo.Trail.Count==1)
                {

                    if(mInfo.Modifier)
                    {

                        if(mInfo.Type == MouseType.Defensive)
                        {
                            

                            zoomStart = camera.Zoom;

                        }
                        if(mInfo.Type == MouseType.Offensive)
                        {

                            dragStart = loc;


                        }


                    }
                    


                }

                // Drags act only once the trail holds five or more points. end is the last point
                // minus loc, so delta equals the first point minus the last point plus loc.
                if(mInfo.Trail.Count >= 5)
                {

                Vector2 start = mInfo.Trail[0];
                Vector2 end = mInfo.Trail[mInfo.Trail.Count-1] - loc;

                Vector2 delta = start - end;

                
                if(mInfo.Modifier)
                {

                    // Since delta.Y contains loc.Y, subtracting loc.Y leaves first.Y minus last.Y,
                    // so the zoom depends only on the trail and not on where the editor is.
                    if(mInfo.Type == MouseType.Defensive)
                    {
                        // Zoom is exponential in vertical drag: 20 units of drag multiplies the
                        // starting zoom by e, clamped to 0.05..2.
                        float zoom = zoomStart * (float) Math.Exp( 0.05 * (delta.Y - loc.Y));
                        if (zoom < 0.05f) zoom = 0.05f;
                        if (zoom > 2f) zoom = 2f;
                        camera.Zoom = zoom;
                    }
                    if(mInfo.Type == MouseType.Offensive)
                    {
                        // Panning shifts loc by the vector from the last trail point back to the
                        // first: with first point (3,2), last point (5,2) and loc (10,0), delta is
                        // (8,0), so loc moves two units left.
                        loc = delta;
                        
                    }

                }
                else
                {

                    // Without the modifier a drag paints: placements pass firstClick false, so a
                    // cell already holding a gob of the same info type is skipped.
                    if(mInfo.Type == MouseType.Offensive)
                    {
                        create(false);
                    }
                    if (mInfo.Type == MouseType.Defensive)
                    {
                        destroy();
                    }

                }
                }

            }

            if(info is DirectionControlInfo)
            {

                DirectionControlInfo dInfo = (DirectionControlInfo)info;


                
                // Each direction event moves the location a fifth of a unit along the direction.
                loc += dInfo.Direction*0.2f;



            }


            if(info is TildeControlInfo)
            {
                // Reached only while active, so this deactivates the editor.
                if (active) deactivate();
                else activate();

            }

            

            }

            // Each semicolon-separated command is trimmed and parsed; the error line quotes the
            // command untrimmed.
            if(info is TextInputInfo )
            {

                console.control(info);

                string text = ((TextInputInfo)info).TextInput;

                if (text != null && text.Length > 0)
                    foreach (string command in text.Split(';'))
                    {

                        if (!parseInput(command.Trim()))
                        {
                            report("Bad input \"" + command + "\"");
                        }

                    }

            }
            

            
        }

        #endregion

        public Vector2 Loc { get { return loc; } }

        #region editor methods

        /// <summary>
        /// Does nothing without a template. The clone leaves the template untouched; mobs take the
        /// cursor location as is, while tiles take it as integer X and Y.
        /// </summary>
        private void create(bool firstClick)
        {

            if (currentInfo != null)
            {
                GobInfo info = currentInfo.Clone();

                if(info is Cursed.gob.mob.MobInfo)
                {
                    Cursed.gob.mob.MobInfo mInfo = (Cursed.gob.mob.MobInfo)info;
                    mInfo.Loc = cursor.CursorLoc;

                }

                if(info is Cursed.gob.tile.TileInfo)
                {
                    Cursed.gob.tile.TileInfo tInfo = (Cursed.gob.tile.TileInfo)info;
                    tInfo.X =(int) cursor.CursorLoc.X;
                    tInfo.Y = (int)cursor.CursorLoc.Y;
                }

                if(!firstClick)
                {
                    // Drag placements stop if any gob under the cursor has a GobInfo of exactly
                    // the same runtime type.
                    foreach(Gob gob in game.GobsInBounds(cursor.Bounds))
                    {
                        if (gob.GobInfo.GetType() == info.GetType())
                            return;
                    }

                }

                Gob placed = info.Create(game);

                game.AddGob(placed);

                System.Console.WriteLine("added a " + placed.GetType().Name + " at " + placed.GobInfo.Loc);

                // Recording the placed type makes a following defensive click remove what was just
                // placed.
                destroyType = placed.GetType();
            }


        }

        /// <summary>
        /// Removes every gob in the cursor's bounds whose runtime type equals destroyType;
        /// subclasses do not match.
        /// </summary>
        private void destroy()
        {

            if (destroyType == null) return;
            

            foreach (Gob gob in game.GobsInBounds(cursor.Bounds))
            {

                if (gob.GetType() == destroyType)
                {

                    game.RemoveGob(gob);

                    System.Console.WriteLine("removed a " + gob.GetType().Name);
                }


            }

            
        }

        private void report(string txt)
        {

            // Errors are written as a line on the text controller with an "Error: " prefix.
            textController.addLine ("Error: " + txt);
            
        }

        #endregion

        #region drawing

        /// <summary>
        /// Only the console is drawn here; the cursor is drawn as an ordinary gob while it is in
        /// the game.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {
            console.Draw(batch);
        }

        #endregion
        #region parsing


        /// <summary>
        /// Returns false for malformed commands so the caller reports them; empty commands and
        /// inputs starting with any other character return true with no effect, so a doubled
        /// semicolon raises no error.
        /// </summary>
        private bool parseInput(string input)
        {

            if (input.Length == 0) return true;


            if(input[0] == '.')
            {
                

                if(input.Length == 1)
                {
                    
                    return false;
                }

                // ".=name" tries a preset of that name first, then instantiating the name as a
                // type; if both fail it reports, leaves currentInfo null and still returns true.
                if(input[1] == '=')
                {
                    string typeName = input.Substring(2);

                    currentInfo = GobInfo.getPresetInfo(typeName);

                    if (currentInfo == null) currentInfo = GobInfo.Instantiate(typeName);

                    if (currentInfo == null) report("bad typename '" + typeName + "'");

                }
                else
                {
                    
                    // ".field=value" needs a template and exactly one equals sign: ".a = 2" sets
                    // field "a" to "2", while ".a=b=c" splits into three parts and fails.
                    if (currentInfo == null) return false;

                    string[] split = input.Substring(1).Split('=');

                    if(split.Length!=2)
                    {
                        return false;
                    }

                    string field = split[0].Trim();
                    string value = split[1].Trim();


                    if (field.Length == 0 || value.Length == 0) return false;

                    currentInfo.SetField(field, value);


                }


            }

            // Only the first character is checked, so both "l name" and "load name" load; the rest
            // must be exactly one name after a single space, so a doubled space gives three parts
            // and fails.
            if(input[0]=='l')
            {

                string[] split = input.Split(' ');

                if(split.Length!=2)
                {
                    return false;
                }

                string name = split[1];

                game.LoadLevel(name);


            }

            // Saving follows the same rules as loading.
            if(input[0]=='s')
            {


                string[] split = input.Split(' ');

                if(split.Length!=2)
                {
                    return false;


                }

                string name = split[1];

                game.SaveLevel(name);


            }

            return true;



            
        }

        #endregion
    }
}
