// Stand-in for XNA 3.1 (Microsoft.Xna.Framework): Game with a fixed-step loop paced to the clock
// (Run) or stepped by hand (Tick), game components, GameTime in the 3.1 shape, the window and the
// graphics device manager, whose back buffer gives the window's client bounds.

using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Runs Initialize (whose base calls LoadContent), then Update and Draw every TargetElapsedTime
    /// until Exit, then UnloadContent.
    /// </summary>
    public class Game : IDisposable
    {
        private ContentManager content = new ContentManager();
        private GameWindow window;
        internal GraphicsDevice graphicsDevice;
        private bool initialized;
        private bool exitRequested;
        private TimeSpan totalTime;

        public Game()
        {
            window = new GameWindow(this);
            TargetElapsedTime = TimeSpan.FromTicks(166667);
        }

        public ContentManager Content
        {
            get { return content; }
        }

        public GameWindow Window
        {
            get { return window; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        public TimeSpan TargetElapsedTime { get; set; }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent()
        { }

        protected virtual void UnloadContent()
        { }

        protected virtual void Update(GameTime gameTime)
        { }

        protected virtual void Draw(GameTime gameTime)
        { }

        /// <summary>
        /// Steps until Exit, sleeping until each next step is due; a late step resets the schedule
        /// instead of running the missed steps.
        /// </summary>
        public void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan next = TimeSpan.Zero;
            while (!exitRequested)
            {
                Tick();
                next += TargetElapsedTime;
                TimeSpan wait = next - clock.Elapsed;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
                else next = clock.Elapsed;
            }
            UnloadContent();
        }

        /// <summary>
        /// One step without pacing: Initialize first if not done yet, then Update and Draw with
        /// a GameTime whose elapsed game and real time are TargetElapsedTime.
        /// </summary>
        public void Tick()
        {
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }
            totalTime += TargetElapsedTime;
            GameTime gameTime = new GameTime(totalTime, TargetElapsedTime, totalTime, TargetElapsedTime);
            Update(gameTime);
            Draw(gameTime);
        }

        public void Exit()
        {
            exitRequested = true;
        }

        public void Dispose()
        { }
    }

    public class GameComponent
    {
        private Game game;

        public GameComponent(Game game)
        {
            this.game = game;
        }

        public Game Game
        {
            get { return game; }
        }

        public virtual void Update(GameTime gameTime)
        { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game)
            : base(game)
        { }

        public virtual void Draw(GameTime gameTime)
        { }
    }

    /// <summary>
    /// Time of a step; new GameTime() is all zero. The totals are taken, as in XNA 3.1's
    /// constructor, but not kept: nothing reads them.
    /// </summary>
    public class GameTime
    {
        private TimeSpan elapsedRealTime;
        private TimeSpan elapsedGameTime;

        public GameTime()
        { }

        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            this.elapsedRealTime = elapsedRealTime;
            this.elapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedGameTime
        {
            get { return elapsedGameTime; }
        }

        public TimeSpan ElapsedRealTime
        {
            get { return elapsedRealTime; }
        }
    }

    /// <summary>
    /// The window: its client bounds are the back buffer's size.
    /// </summary>
    public class GameWindow
    {
        private Game game;

        internal GameWindow(Game game)
        {
            this.game = game;
        }

        public string Title { get; set; }

        public Rectangle ClientBounds
        {
            get { return new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, game.GraphicsDevice.Viewport.Height); }
        }
    }

    /// <summary>
    /// Makes the game's device with an 800x600 back buffer; ApplyChanges resizes it to the
    /// preferred size.
    /// </summary>
    public class GraphicsDeviceManager
    {
        private GraphicsDevice graphicsDevice;

        public GraphicsDeviceManager(Game game)
        {
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
            graphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
            game.graphicsDevice = graphicsDevice;
        }

        public int PreferredBackBufferWidth { get; set; }

        public int PreferredBackBufferHeight { get; set; }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        public void ApplyChanges()
        {
            graphicsDevice.resize(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }

    public enum PlayerIndex
    {
        One
    }
}
