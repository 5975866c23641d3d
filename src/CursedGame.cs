/*
 * Runs the whole game: it owns every live game object, the collider, the renders, the camera, the
 * menus and the fog post-process, and it drives them once per frame from Draw, which first calls
 * doUpdate and then renders. Level changes are staged: LoadLevel starts a fade-out and records a
 * name, loadReadyLevel turns that name into a list of GobInfo once the fade ends, and
 * checkLoadGobs clears the world and builds gobs from that list. Gob and controller additions and
 * removals are queued and only committed by updateGobList, so the live sets are not changed while
 * they are being iterated. Gobs join or leave the collider as the camera moves, and only gobs the
 * collider reports are drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml;
using System.Collections;

using Cursed.gob;
using Cursed.view;
using Cursed.input;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;
using Cursed.gob.tile;
using Cursed.col;
using Cursed.geom;
using Cursed.view.renders;
using Cursed.sound;
using Cursed.editor;

namespace Cursed {
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class CursedGame : Microsoft.Xna.Framework.Game {
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

        private OrthoCamera camera;
        private view.HUD hud;

        /// <summary>
        /// Holds one render per RenderType; getRender looks them up by key and throws for a type
        /// that was never registered.
        /// </summary>
        private Dictionary<Cursed.view.renders.Render.RenderType, Render> renders;

        /// <summary>
        /// Counts down the ticks until the next full activity sweep; when it reaches zero, every
        /// gob is rechecked against the active and inactive regions.
        /// </summary>
        private int ticksUntilActiveCheck;

        /// <summary>
        /// Held by updateGobList while it commits queued changes.
        /// </summary>
        private readonly object gobLock = new object();

        /// <summary>
        /// These are pending changes. AddGob and RemoveGob write here, so the live sets are only
        /// altered inside updateGobList and never while doUpdate or SaveLevel iterate them.
        /// </summary>
        private ICollection<Gob> gobsToAdd, gobsToRemove;
        private ICollection<Gob> gobs;
        private ICollection<Mob> mobs;
        private ICollection<Tile> tiles;

        /// <summary>
        /// Maps each label to the gobs carrying it. updateGobList keeps it in step with gobs, and
        /// GetLabeledGobs adds empty lists to it for labels it has not seen.
        /// </summary>
        private Dictionary<string, List<Gob>> labeledGobs;

        /// <summary>
        /// When this is not null, a level rebuild is pending: checkLoadGobs clears the world,
        /// creates a gob from each entry and then sets this back to null.
        /// </summary>
        private ICollection<GobInfo> incomingLoadGobInfos;
        /// <summary>
        /// Name of the level to load once the fade-out ends; the empty string means nothing is
        /// pending.
        /// </summary>
        private string loadLevelName;

        private Druid druidPlayer;
        /// <summary>
        /// Label of the Entrance where the player is placed after a load; when it is empty, the
        /// player goes to the origin.
        /// </summary>
        private string spawnLabel;

        private string currentLevel;

        private ICollection<Controller> controllersToAdd, controllersToRemove;
        private ICollection<Controller> controllers;

        private ICollider collider;
        private SoundBank soundBank;
        private SoundManager soundManager;

        private string music;

        private SaveUtil saveUtil;
        private view.Console console;
        private Editor editor = null;

        private Effect effect;
        private Effect lifeEffect;
         
        public static TextureLib textureLib;

        private bool paused;

        /// <summary>
        /// Tint of the full-screen fog layer; Draw steps its red channel back down whenever it is
        /// raised above the starting level.
        /// </summary>
        public static Color FogColor = new Color(.2f, .22f, .2f);
        /// <summary>
        /// True only while the level named "final" is loaded.
        /// </summary>
        public static bool final = false;

        private static Random random;

        /// <summary>
        /// Holds the F1 state from the previous tick, so the profiler prints once per press rather
        /// than on every tick the key is held.
        /// </summary>
        private bool f1down = false;

        private Profiler profiler;

        /// <summary>
        /// the probabilistic automata
        /// </summary>
        private LifeMap lifeMap;

        /// <summary>
        /// the post-processor for fog and water
        /// </summary>
        private LifePostProcessor lifePP;


        /// <summary>
        /// texture for lifePP
        /// </summary>
        private RenderTarget2D PPTarget;
        private Texture2D PPTexture;


        private List<Label> labels;
        private Label fpsLabel;
        /// <summary>
        /// Seconds left in the fade to black before a pending level is built; loadReadyLevel waits
        /// for it to reach zero.
        /// </summary>
        private float fadeOutCountDown;
        /// <summary>
        /// Seconds left in the fade back from black after a level is built.
        /// </summary>
        private float fadeInCountDown;
        private Texture2D fadeTexture;

        /// <summary>
        /// pause is available
        /// </summary>
        private bool pausable = false;

        /// <summary>
        /// current menu
        /// </summary>
        public Menu currentMenu = null;

        /// <summary>
        /// Reset to null before the gob draw loop; whatever render it holds after the loop has End
        /// called on it.
        /// </summary>
        public Render LastRender;

        /// <summary>
        /// Static handle to the running instance, assigned in the constructor.
        /// </summary>
        public static CursedGame TheGame;
        
        public CursedGame() {

            TheGame = this;
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            profiler = new Profiler(true);//here for safety due to being called in Draw
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize() {
            graphics.PreferredBackBufferWidth = 1000;
            graphics.PreferredBackBufferHeight = 750;
            // At 31.25 ms per tick, the game runs 32 fixed-step ticks per second.
            this.TargetElapsedTime = TimeSpan.FromMilliseconds(31.25);
            graphics.ApplyChanges();
            // Nothing is culled, so sprites draw whichever way their triangles wind.
            graphics.GraphicsDevice.RenderState.CullMode = CullMode.None;
            Window.Title = "Cursed!";

            renders = new Dictionary<Render.RenderType, Render>();

            // Every collection here is a HashSet, so a gob or controller queued twice is held only
            // once.
            gobs = new HashSet<Gob>();
            mobs = new HashSet<Mob>();
            tiles = new HashSet<Tile>();
            labeledGobs = new Dictionary<string, List<Gob>>();

            controllers = new HashSet<Controller>();
            gobsToAdd = new HashSet<Gob>();
            gobsToRemove = new HashSet<Gob>();
            controllersToAdd = new HashSet<Controller>();
            controllersToRemove = new HashSet<Controller>();
            
            incomingLoadGobInfos = null;

            paused = false;
            random = new Random();

            druidPlayer = null;
            spawnLabel = "";

            saveUtil = new SaveUtil(this);

            lifeMap = new LifeMap(this);

            fadeOutCountDown = 0f;

            loadLevelName = "";

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent() {
            ticksUntilActiveCheck = 0;
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Songs started by the Music setter loop.
            MediaPlayer.IsRepeating = true;

            // The camera must exist before MainMenu below, because the DruidPlayer setter it
            // triggers pushes focus onto the camera. It must also exist before lifePP, which takes
            // it as an argument.
            camera = new OrthoCamera(Const.ViewSize, Window);

            effect = Content.Load<Effect>("effects/BasicEffect");
            lifeEffect = Content.Load<Effect>("effects/LifeEffect");
            

            labels = new List<Label>();
            labels.Add(fpsLabel = new Label("hi", new Vector2(600, 10), true, Color.White, Content.Load<SpriteFont>("fonts/FPS")));

            textureLib = new TextureLib(Content);

            renders[Render.RenderType.SpriteRender] = new SpriteRender(GraphicsDevice, effect);
            renders[Render.RenderType.TrailRender] = new TrailRender(effect, GraphicsDevice);
            renders[Render.RenderType.DialogRender] = new DialogRender(this);
            renders[Render.RenderType.LifebarRender] = new LifebarRender(GraphicsDevice, effect);

            renders[Render.RenderType.WaterRender1] = new WaterRender(GraphicsDevice, effect);
            renders[Render.RenderType.WaterRender2] = new WaterRender(GraphicsDevice, effect);

            lifePP = new LifePostProcessor(10, 10, camera, lifeEffect);

            // The post-process target is sized to the viewport as it is at load time; Draw renders
            // every gob into it before the fog pass.
            PPTarget = new RenderTarget2D(GraphicsDevice, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height, 1, GraphicsDevice.DisplayMode.Format);

            fadeTexture = Content.Load<Texture2D>("Images/square");

            collider = new Box2DCollider(this);


            // This only queues the start screen. It clears the player, which also builds the first
            // HUD that Draw needs, and records the level name; the gobs themselves are built in a
            // later doUpdate after the fade-out.
            MainMenu();
            
            soundBank = new SoundBank(Content);
            soundManager = new SoundManager();

            console = new view.Console(this);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent() {
        }

        /// <summary>
        /// Left empty on purpose: all game logic runs in doUpdate, which Draw calls. The world
        /// therefore advances once per drawn frame, and not at all while Draw returns early for a
        /// minimized window.
        /// </summary>
        protected override void Update(GameTime gameTime) {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected void doUpdate(GameTime gameTime) {

            // A pending level is checked before the minimized test, but loadReadyLevel returns
            // early until the fade-out has finished, and that fade only counts down in Draw.
            if (loadLevelName != "") loadReadyLevel();

            //minimized
            if (Window.ClientBounds.Width == 0) return;

            #region Paused and Menus
            // While a pause key or button is held, a new pause menu is created on every tick; an
            // active editor blocks this.
            if (pausable)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.P) || Keyboard.GetState().IsKeyDown(Keys.Escape) || GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.Start))
                {
                    if (!(editor != null && Editor.active))
                    {
                        PauseMenu();
                    }
                }
            }

            if (currentMenu != null)
            {
                currentMenu.Update(this, Mouse.GetState());
            }

            #endregion

            #region Profiler
            // Printing is edge-triggered: it happens on the tick F1 goes down, using f1down from
            // the previous tick.
            if (!f1down && Keyboard.GetState().IsKeyDown(Keys.F1))
            {
                profiler.Print();
            }
            f1down = Keyboard.GetState().IsKeyDown(Keys.F1);
            if (Keyboard.GetState().IsKeyDown(Keys.F2)) profiler.Reset();
            profiler.Tick();

            // The FPS label shows only while F7 is held; otherwise its text is empty.
            if (Keyboard.GetState().IsKeyDown(Keys.F7)) fpsLabel.Text = "FPS: " + profiler.FPS;
            else fpsLabel.Text = "";
            #endregion

            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                Exit();
            }

            // When the millisecond component of the elapsed game time is zero, the world update is
            // skipped entirely, including pending gob loads.
            if (gameTime.ElapsedGameTime.Milliseconds == 0) return;//not enough time elapsed to do anything
            profiler.Start("doUpdate");
            // A pending level is built here. The updateGobList call that follows then commits
            // anything queued after checkLoadGobs made its own commit, such as a carried-over
            // player.
            checkLoadGobs();

            //add and remove as needed to pool of actives
            updateGobList();

            // Pausing keeps real time but zeroes game time, so the collider, gobs and controllers
            // all see no time pass while menus still run.
            if (Paused)
            {
                gameTime = new GameTime(TimeSpan.Zero, gameTime.ElapsedRealTime, TimeSpan.Zero, TimeSpan.Zero);
            }

            //update renders
            foreach (Render render in renders.Values)
            {
                render.Reposition(camera);
            }

            //colissions
            #region update collider
            profiler.Start("collider.Update");
            collider.Update(gameTime);
            profiler.Stop("collider.Update");
            #endregion

            #region update gobs
            // Gobs join the collider on entering ActiveRegion but leave only when fully outside
            // the larger InactiveRegion, so a gob near the edge does not churn in and out. Between
            // the two margins, a gob stays in the collider but is not updated.
            Bounds activeBounds = ActiveRegion;
            Bounds inactiveBounds = InactiveRegion;

            profiler.Start("gob updates");
            foreach (Gob g in gobs)
            {
                // This parses as (Active and not in the collider) or sweep tick. On ordinary
                // ticks, only active gobs lacking collision info are rechecked; on a sweep tick,
                // every gob is.
                if (g.Active && g.CollisionInfo == null || ticksUntilActiveCheck == 0)
                {
                    // The player, and any Wand owned by the player, always count as inside the
                    // active region, whatever the camera bounds.
                    bool inActiveRegion = g == DruidPlayer || g is Wand && ((Wand)g).Owner == DruidPlayer || activeBounds.Intersects(g.Bounds);
                    bool outsideInactiveRegion = !inactiveBounds.Intersects(g.Bounds);

                    bool addedToCollider = false;

                    if (inActiveRegion && g.CollisionInfo == null)
                    {
                        collider.AddGob(g);
                        addedToCollider = true;
                    }
                    else if (outsideInactiveRegion && g.CollisionInfo != null)
                    {
                        collider.RemoveGob(g);
                    }

                    // Any gob outside the active region is deactivated. An Inert gob also stays
                    // inactive, except on the tick it enters the collider, so it gets a single
                    // update when it comes into range.
                    if (!inActiveRegion || (g.Inert && !addedToCollider))
                    {
                        g.Active = false;
                        continue;
                    }
                    g.Active = true;


                }

                if (g.Active)
                {
                    g.PreUpdate();
                    g.Update(gameTime);
                    g.PostUpdate();
                }
            }
            profiler.Stop("gob updates");
            // The counter resets after each sweep, so sweeps come every TicksBetweenActiveChecks +
            // 1 ticks; with a value of 4, they fall on ticks 0, 5 and 10.
            if (ticksUntilActiveCheck == 0) ticksUntilActiveCheck = Const.TicksBetweenActiveChecks;
            else ticksUntilActiveCheck--;
            #endregion

            //update controllers
            foreach (Controller c in controllers)
            {
                c.act(gameTime);
            }

            // Camera tracking runs after gobs and controllers have moved, so the view follows this
            // tick's positions.
            camera.trackFocus();

            profiler.Start("lifeMap.UpdateDensities");
            lifeMap.UpdateDensities();
            profiler.Stop("lifeMap.UpdateDensities");

            base.Update(gameTime);

            profiler.Stop("doUpdate");
        }




        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime) {
            // A minimized window skips both drawing and the update that doUpdate performs.
            if (Window.ClientBounds.Width == 0) return;

            doUpdate(gameTime);

            profiler.Start("Draw");

            // Gobs are drawn off-screen into PPTarget so that lifePP can post-process the finished
            // image.
            GraphicsDevice.SetRenderTarget(0, PPTarget);

            GraphicsDevice.Clear(Const.PrimaryGreen);
            GraphicsDevice.RenderState.AlphaBlendEnable = true;
            GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            GraphicsDevice.RenderState.DepthBufferEnable = false;

            // Draw order comes from GobDepthComparer. Only gobs the collider reports inside the
            // camera bounds are drawn, so a gob that is not in the collider never appears.
            SortedList<Gob, Gob> drawOrder = new SortedList<Gob, Gob>(new GobDepthComparer());

            Bounds cameraBounds = camera.Bounds;
            profiler.Start("gobs grab");
            #region gobs grab
            
            profiler.Start("collider.GobsInBounds draw");
            ICollection<Gob> draw = collider.GobsInBounds(cameraBounds);
            profiler.Stop("collider.GobsInBounds draw");
            foreach (Gob g in draw)
                drawOrder.Add(g, g);
            #endregion
            profiler.Stop("gobs grab");

            
            profiler.Start("gobs draw");
            #region draw loop

            // Cleared before drawing, so that after the loop End is called only on the render left
            // here, if any.
            LastRender = null;
            foreach (KeyValuePair<Gob, Gob> kvp in drawOrder)
            {
                Gob g = kvp.Value;
                profiler.Start("gob.Draw");
                g.Draw(gameTime);
                profiler.Stop("gob.Draw");
            }
            if (LastRender != null) LastRender.End();
            profiler.Stop("gobs draw");
            #endregion

            #region post process
            profiler.Start("lifePP");
            
            // Switching back to the back buffer lets PPTarget's contents be read as a texture.
            GraphicsDevice.SetRenderTarget(0, null);

            PPTexture = PPTarget.GetTexture();            
                
            lifePP.draw(GraphicsDevice, lifeMap, PPTexture);
            profiler.Stop("lifePP");
			
            #endregion

            #region misc drawing; labels; console; fade in/out
            profiler.Start("misc draw");
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Texture, SaveStateMode.SaveState);
            spriteBatch.Draw(textureLib.GetTexture("fog"), new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), FogColor);
            spriteBatch.End();
            // Red is a byte, and the starting 0.2 red is about 51, so a raised red steps down by 5
            // per frame until it is at or below that level. For example, 61 goes to 56, then 51,
            // then stays.
            if (FogColor.R > 51.2)
            {
                FogColor = new Color((byte)(FogColor.R - 5), FogColor.G, FogColor.B);
            }

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            console.Draw(spriteBatch);
            
            foreach (Label label in labels)
            {
                label.Draw(spriteBatch);
            }
            hud.Draw(spriteBatch);
            float alpha;
            Color c;
            Rectangle r;

            // Fade-out alpha rises from 0 to 1 as the countdown falls: with a fade time of 1 and
            // 0.25 seconds left, alpha is 0.75. The countdown only drops here, so loadReadyLevel
            // depends on Draw running.
            if (fadeOutCountDown > 0f)
            {
                fadeOutCountDown -= gameTime.ElapsedGameTime.Milliseconds * 0.001f;
                alpha = 1 - (fadeOutCountDown / Const.LoadFadeOutTime);
                alpha = Math.Min(1f, Math.Max(0, alpha));
                c = new Color(0f, 0f, 0f, alpha);
                r = new Rectangle(0, 0, Window.ClientBounds.Width, Window.ClientBounds.Height);
                spriteBatch.Draw(fadeTexture, r, c);
            }
            // Fade-in alpha falls with the countdown and is clamped to the range 0 to 1: with a
            // fade time of 1 and 0.25 seconds left, alpha is 0.25.
            if (fadeInCountDown > 0f)
            {
                fadeInCountDown -= gameTime.ElapsedGameTime.Milliseconds * 0.001f;
                alpha = fadeInCountDown / Const.LoadFadeInTime;
                alpha = Math.Min(1f, Math.Max(0, alpha));
                c = new Color(0f, 0f, 0f, alpha);
                r = new Rectangle(0, 0, Window.ClientBounds.Width, Window.ClientBounds.Height);
                spriteBatch.Draw(fadeTexture, r, c);
            }
            #endregion
            #region menu drawing
            if (currentMenu != null)
            {
                currentMenu.Draw(spriteBatch);
                Vector2 mousePosition = new Vector2(Mouse.GetState().X, Mouse.GetState().Y);
                // While a menu is open, two textures form a 50 by 50 cursor centred on the mouse.
                spriteBatch.Draw(textureLib.GetTexture("WandCenter"), new Rectangle((int)mousePosition.X - 25, (int)mousePosition.Y - 25, 50, 50), Const.Blue);
                spriteBatch.Draw(textureLib.GetTexture("WandRing"), new Rectangle((int)mousePosition.X - 25, (int)mousePosition.Y - 25, 50, 50), Const.White);
            }
            #endregion
            #region editor
            if (this.editor != null)
                this.editor.Draw(spriteBatch);
            #endregion
            spriteBatch.End();

            profiler.Stop("misc draw");
            base.Draw(gameTime);

            profiler.Stop("Draw");

        }

        /// <summary>
        /// Drops the current player before queuing the start screen, so checkLoadGobs does not
        /// re-add an old player to it; the setter also rebuilds the HUD.
        /// </summary>
        public void MainMenu()
        {
            DruidPlayer = null;
            LoadLevel("StartScreen");
        }

        /// <summary>
        /// doUpdate calls this on every tick while a level name is pending. It does nothing until
        /// the fade-out has finished, then fills incomingLoadGobInfos and clears the name, so the
        /// load runs once.
        /// </summary>
        public void loadReadyLevel()
        {
            if (fadeOutCountDown > 0f) return;
            fadeInCountDown = Const.LoadFadeInTime;
            currentMenu = null;

            // The name "new" gives an empty level.
            if (loadLevelName == "new")
            {
                incomingLoadGobInfos = new List<GobInfo>();
                loadLevelName = "";
            }
            else if (loadLevelName == "StartScreen")
            {
                // Start screen gobs come from code rather than XML and bring up the main menu;
                // pausing is turned off here after LoadLevel turned it on.
                incomingLoadGobInfos = Cursed.ui.Levels.StartScreen();
                loadLevelName = "";
                currentMenu = new Menu(MenuType.MAIN_MENU, this);
                pausable = false;
            }
            else
            {

                XmlDocument doc = new XmlDocument();
                // With no resolver set, external references in the level file are not fetched.
                doc.XmlResolver = null;
                try
                {
                    doc.Load("Content/levels/" + loadLevelName + ".xml");
                }
                catch (System.IO.FileNotFoundException)
                {
                    // A missing file falls back to the start screen's gobs, and no menu is created
                    // on this path.
                    System.Console.WriteLine("Couldn't find level " + loadLevelName);
                    incomingLoadGobInfos = Cursed.ui.Levels.StartScreen();
                    loadLevelName = "";
                    return;
                }
                XmlNode cursedNode = doc.FirstChild;
                // Skips leading siblings, such as an XML declaration, until the CursedSave root is
                // reached.
                while (cursedNode.Name != "CursedSave")
                {
                    cursedNode = cursedNode.NextSibling;
                }

                incomingLoadGobInfos = new List<GobInfo>();
                foreach (XmlNode node in cursedNode)
                {
                    GobInfo gobInfo = GobInfo.CreateGobInfoFromXML(node);
                    incomingLoadGobInfos.Add(gobInfo);
                }
                // The existing player's info is appended so that the player is rebuilt in the new
                // level.
                if (DruidPlayer != null) incomingLoadGobInfos.Add(DruidPlayer.DruidInfo);

                currentLevel = loadLevelName;
                // This HUD holds only a mana bar; if checkLoadGobs then assigns DruidPlayer, the
                // setter replaces it with the health-and-mana HUD.
                hud = new HUD();
                hud.AddComponent(new ManaBar(new Rectangle(0, 0, 200, 25), druidPlayer));

                // Forces a full activity sweep on the first tick of the new level.
                ticksUntilActiveCheck = 0;

                // allGreen is true only for "tutorial".
                if (!loadLevelName.Equals("tutorial"))
                    Cursed.LifeMap.allGreen = false;
                else
                    Cursed.LifeMap.allGreen = true;

                if (loadLevelName.Equals("final"))
                    final = true;
                else
                    final = false;

                loadLevelName = "";
            }
        }

        /// <summary>
        /// Opens the pause menu and stops game time; doUpdate feeds zero elapsed time to the world
        /// while Paused holds.
        /// </summary>
        public void PauseMenu()
        {
            currentMenu = new Menu(MenuType.PAUSE, this);
            Paused = true;
        }

        /// <summary>
        /// Starts a level change: the fade-out begins, and doUpdate hands the name to
        /// loadReadyLevel once it ends. Pausing is enabled here, though the start screen turns it
        /// off again.
        /// </summary>
        public void LoadLevel(string identifier)
        {
            fadeOutCountDown = Const.LoadFadeOutTime;
            loadLevelName = identifier;
            pausable = true;
        }

        /// <summary>
        /// Reloads the last level read from XML, by name, so the file is read again and the current
        /// player is carried in.
        /// </summary>
        public void ReloadLevel()
        {
            LoadLevel(currentLevel);
        }

        /// <summary>
        /// Writes the XML of each gob inside a CursedSave root, skipping Transient gobs and the
        /// player. The path is three folders above the working directory, whereas loadReadyLevel
        /// reads from Content/levels under it.
        /// </summary>
        public void SaveLevel(string identifier)
        {
            TextWriter tw = new StreamWriter("../../../Content/levels/" + identifier + ".xml");
            tw.Write("<CursedSave>\n");
            foreach (Gob gob in gobs)
            {
                if (gob.Transient)
                {
                    continue;
                }
                if (gob == DruidPlayer)
                {
                    continue; //gests handled in PlayerInfo in a respawn point list
                }
                tw.Write(gob.GobInfo.XML);
            }
            tw.Write("</CursedSave>\n");
            tw.Close();
        }

        /// <summary>
        /// Setting this directly queues a rebuild from the given list on the next doUpdate, with no
        /// fade and no level name.
        /// </summary>
        public ICollection<GobInfo> IncomingLoadGobInfos
        {
            set { incomingLoadGobInfos = value; }
        }

        /// <summary>
        /// Rebuilds the world from incomingLoadGobInfos. Everything is cleared, each info creates a
        /// gob that is queued and committed at once, the player is chosen and placed at the spawn
        /// Entrance, and the camera focus and editor are reset.
        /// </summary>
        private void checkLoadGobs()
        {

            if (incomingLoadGobInfos != null)
            {
                clearAllObjects();
                // If several created Druids are marked as player, the last one wins.
                Druid levelPlayer = null;
                foreach (GobInfo gi in incomingLoadGobInfos)
                {
                    Gob g = gi.Create(this);
                    if (g is Druid)
                    {
                        Druid d = (Druid)g;
                        if (d.DruidInfo.IsPlayer) levelPlayer = d;
                    }
                    AddGob(g);
                }
                incomingLoadGobInfos = null;
                // Committed now so that labeled gobs are indexed before the spawn lookup below.
                updateGobList();
                Vector2 newPlayerLoc = Vector2.Zero;
                // When several Entrance gobs share SpawnLabel, the last one seen sets the
                // location; with no match or an empty label, the player goes to Vector2.Zero.
                if (SpawnLabel != "" && DruidPlayer != null)
                {
                    ICollection<Gob> spawns = GetLabeledGobs(SpawnLabel);
                    foreach (Gob g in spawns)
                    {
                        if (g is Entrance)
                        {
                            newPlayerLoc = g.GobInfo.Loc;
                        }
                    }
                }
                // DruidPlayer still holds the previous player here, because clearAllObjects leaves
                // it alone. If the level defines no player, the old one is queued again and joins
                // on the next updateGobList.
                if (levelPlayer == null && DruidPlayer != null)
                {
                    AddGob(DruidPlayer);
                }
                else
                {
                    // Assigning through the setter rebuilds the HUD and pushes camera focus, even
                    // when the value is null.
                    DruidPlayer = levelPlayer;
                }
                if (DruidPlayer != null)
                {
                    DruidPlayer.GobInfo.Loc = newPlayerLoc;
                    Camera.PushFocus(DruidPlayer);
                }
                Camera.SnapFocus();
                //Create the editor
                this.editor = new Editor(this, Vector2.Zero);
            }
        }


        /// <summary>
        /// Unloads every live gob and empties all collections, the label index, the queues and the
        /// collider. Queued additions and removals are dropped rather than processed, each
        /// controller gets cleanup before the set is cleared, and DruidPlayer is not reset.
        /// </summary>
        private void clearAllObjects()
        {

            foreach (Gob g in gobs)
            {

                g.Unload();
                g.Loaded = false;
            }

            gobs.Clear();
            mobs.Clear();
            tiles.Clear();

            labeledGobs.Clear();

            gobsToAdd.Clear();
            gobsToRemove.Clear();
            controllersToAdd.Clear();
            controllersToRemove.Clear();

            foreach (Controller c in controllers)
            {
                c.cleanup();
            }

            controllers.Clear();

            collider.Clear();
        }

        /// <summary>
        /// Controllers are removed before they are added, and gobs likewise, so an item queued for
        /// both ends up present. Removed gobs also leave the label index, and a Tile or Mob also
        /// leaves its typed set and the collider.
        /// </summary>
        private void updateGobList()
        {
            lock (gobLock)
            {
                foreach (Controller c in controllersToRemove)
                {
                    controllers.Remove(c);
                }
                controllersToRemove.Clear();
                foreach (Controller c in controllersToAdd)
                {
                    controllers.Add(c);
                }
                controllersToAdd.Clear();
                foreach (Gob g in gobsToRemove)
                {
                    if (g is Tile)
                    {
                        tiles.Remove((Tile)g);
                        collider.RemoveTile((Tile)g);
                    }
                    if (g is Mob)
                    {
                        mobs.Remove((Mob)g);
                        collider.RemoveMob((Mob)g);
                    }
                    if (g.GobInfo.Label != null)
                    {
                        if (labeledGobs.ContainsKey(g.GobInfo.Label))
                        {
                            labeledGobs[g.GobInfo.Label].Remove(g);
                        }
                    }
                    gobs.Remove(g);
                    g.Loaded = false;
                }
                gobsToRemove.Clear();
                foreach (Gob g in gobsToAdd)
                {
                    if (g is Tile)
                    {
                        tiles.Add((Tile)g);
                    }
                    if (g is Mob)
                    {
                        mobs.Add((Mob)g);
                    }
                    // New gobs are indexed under their label unless the label is the empty string.
                    if (g.GobInfo.Label != "")
                    {
                        if (!labeledGobs.ContainsKey(g.GobInfo.Label))
                        {
                            labeledGobs[g.GobInfo.Label] = new List<Gob>();
                        }
                        labeledGobs[g.GobInfo.Label].Add(g);
                    }
                    gobs.Add(g);
                }
                gobsToAdd.Clear();
            }


        }

        /// <summary>
        /// Null is ignored; the controller starts acting after the next updateGobList.
        /// </summary>
        public void AddController(Controller controller)
        {
            if (controller == null)
            {
                return;
            }
            controllersToAdd.Add(controller);
        }

        public void RemoveController(Controller controller)
        {
            if (controller == null) return;
            controllersToRemove.Add(controller);
            // Cleanup runs immediately, but the controller stays in the live set until the next
            // updateGobList.
            controller.cleanup();
        }

        /// <summary>
        /// The gob is loaded and given one update with an empty GameTime right away, but it joins
        /// gobs only at the next updateGobList.
        /// </summary>
        public void AddGob(Gob gob)
        {
            if (gob == null) return;
            gobsToAdd.Add(gob);
            gob.Loaded = true;
            gob.Load();
            gob.Update(new GameTime()); //fast forwards so gob not half updated
        }

        public void RemoveGob(Gob gob)
        {
            if (gob == null) return;
            // Removing the player clears DruidPlayer through its setter, which rebuilds the HUD
            // without a player.
            if (gob == DruidPlayer) DruidPlayer = null;
            gobsToRemove.Add(gob);
            gob.Unload();
        }

        /// <summary>
        /// An unknown label gets an empty list stored for it. The live list is returned, so gobs
        /// added later under that label appear in it.
        /// </summary>
        public ICollection<Gob> GetLabeledGobs(string label)
        {
            if (!labeledGobs.ContainsKey(label))
            {
                labeledGobs[label] = new List<Gob>();
            }
            return labeledGobs[label];
        }

        /// <summary>
        /// Returns the earliest-added gob with the label, or null when there is none; the lookup
        /// also registers an empty list for an unknown label.
        /// </summary>
        public Gob GetFirstLabeledGob(string label)
        {
            ICollection<Gob> labeled = GetLabeledGobs(label);
            if (labeled.Count == 0) return null;
            IEnumerator<Gob> e = labeled.GetEnumerator();
            e.MoveNext();
            return e.Current;
        }

        public ICollection<Mob> MobsInBounds(Bounds bounds)
        {
            return collider.MobsInBounds(bounds);
        }

        public ICollection<Gob> GobsInBounds(Bounds bounds)
        {
            return collider.GobsInBounds(bounds);
        }

        public ICollection<Tile> TilesAt(int x, int y)
        {
            return collider.TilesAt(x, y);
        }

        public void CollectMobsInBounds(
            Bounds bounds,
            ICollection<Mob> pool
            )
        {
            collider.CollectMobsInBounds(bounds, pool);
        }

        public void CollectGobsInBounds(
            Bounds bounds,
            ICollection<Gob> pool
            )
        {
            collider.CollectGobsInBounds(bounds, pool);
        }

        public Profiler Profiler
        {
            get
            {
                return profiler;
            }
        }

        public LifeMap LifeMap
        {
            get
            {
                return lifeMap;
            }
        }

        public String Music
        {
            get { return music; }
            set
            {
                // Setting the same name does not restart the song; a new name stops playback and
                // loads "music\\" plus the name.
                if (music == value) return; //Not changing
                music = value;
                MediaPlayer.Stop();
                MediaPlayer.Play(Content.Load<Song>("music\\" + music));
            }
        }

        /// <summary>
        /// The camera view is widened by 12 in width and height; InactiveRegion widens it by 36,
        /// and the 24-unit difference is the band where gobs stay in the collider but idle.
        /// </summary>
        public Bounds ActiveRegion
        {
            get
            {
                float width = Camera.ViewWidth + 12f;
                float height = Camera.ViewHeight + 12f;
                return new Bounds(Camera.Position, width, height);
            }
        }

        public Bounds InactiveRegion
        {
            get
            {
                float width = Camera.ViewWidth + 36f;
                float height = Camera.ViewHeight + 36f;
                return new Bounds(Camera.Position, width, height);
            }
        }

        public Render getRender(Render.RenderType type)
        {
            return renders[type];
        }

        public bool Paused
        {
            get
            {
                return paused;
            }
            set
            {
                paused = value;
            }
        }

        public SoundBank SoundBank
        {
            get
            {
                return soundBank;
            }
        }

        public SoundManager SoundManager
        {
            get
            {
                return soundManager;
            }
        }

        public ICamera Camera
        {
            get
            {
                return camera;
            }
        }

        public static Random Random
        {
            get
            {
                return random;
            }
        }

        /// <summary>
        /// Returns a unit vector at a uniformly random angle in [0, 2π), found by rotating (0, 1).
        /// </summary>
        public Vector2 RandomVector2
        {
            get
            {
                Vector2 v = new Vector2(0f, 1f);
                float angle = (float)(Random.NextDouble() * MathHelper.Pi * 2);
                return Vector2.Transform(v, Matrix.CreateRotationZ(angle));
            }
        }

        public float RandomFloat
        {
            get
            {
                return (float)(Random.NextDouble());
            }
        }

        /// <summary>
        /// Returns an integer from 0 to max - 1, typed as a float.
        /// </summary>
        public float RandomInt(int max)
        {
            return random.Next(max);
        }

        public Color RandomColor
        {
            get
            {
                return new Color(RandomFloat, RandomFloat, RandomFloat);
            }
        }

        public ICollection<Gob> Gobs
        {
            get
            {
                return gobs;
            }
        }

        public ICollection<Mob> Mobs
        {
            get
            {
                return mobs;
            }
        }

        /// <summary>
        /// Setting the player always builds a fresh HUD with health and mana bars bound to it and
        /// pushes it as the camera focus, even when the value is null.
        /// </summary>
        public Druid DruidPlayer
        {
            get
            {
                return druidPlayer;
            }
            set
            {
                druidPlayer = value;
                hud = new HUD();
                hud.AddComponent(new HealthBar(new Rectangle(0, 0, 125, 20), druidPlayer));
                hud.AddComponent(new ManaBar(new Rectangle(0, 20, 125, 20), druidPlayer));
                camera.PushFocus(druidPlayer);
            }
        }

        public string SpawnLabel
        {
            get
            {
                return spawnLabel;
            }
            set
            {
                spawnLabel = value;
            }
        }

        public ICollection<Tile> Tiles
        {
            get
            {
                return tiles;
            }
        }

        public SpriteBatch SpriteBatch
        {
            get
            {
                return spriteBatch;
            }
        }

        /// <summary>
        /// Sorts gobs for drawing: higher Depth first, then higher Y, then hash code. For example,
        /// with depths 2 and 1, Compare returns 1 for the depth-1 gob, so the depth-2 gob is drawn
        /// first and ends up underneath.
        /// </summary>
        private class GobDepthComparer : IComparer<Gob>
        {
            public int Compare(Gob g1, Gob g2)
            {
                float depthDiff = g1.GobInfo.Depth - g2.GobInfo.Depth;
                float yDiff = g1.GobInfo.Loc.Y - g2.GobInfo.Loc.Y;
                if (depthDiff < 0f) return 1;
                if (depthDiff > 0f) return -1;
                if (yDiff < 0f) return 1;
                if (yDiff > 0f) return -1;
                // Hash codes give an order to distinct gobs with equal depth and Y, because
                // SortedList rejects a key that compares equal to one already present.
                return g1.GetHashCode().CompareTo(g2.GetHashCode());
            }
        }
    }
}
