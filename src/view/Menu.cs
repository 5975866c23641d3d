/*
 * Builds and runs a full-screen menu of the given type. The constructor picks textures and lays
 * out buttons, sized as fractions of the viewport at construction time. Update turns mouse or
 * gamepad input into button presses, and Draw paints the background and then the buttons.
 */
using System.Collections.Generic;
using Cursed.geom;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Cursed.view
{
    public class Menu
    {
        private MenuType type;
        private Texture2D background; 
        private Texture2D subBackground;
        private List<MenuButton> buttons = new List<MenuButton>();
        private string font = "fonts/Menu";

        public Menu(MenuType type, CursedGame game)
        {
            this.type = type;
            // EXIT_CONFIRMATION and LOSE_PROGRESS_CONFIRMATION set no background and add no
            // buttons, so Draw returns at once for them.
            switch (type)
            {
                case MenuType.EXIT_CONFIRMATION:
                    break;
                case MenuType.LOSE_PROGRESS_CONFIRMATION:
                    break;
                case MenuType.PAUSE:
                    background = CursedGame.textureLib.GetTexture("square");
                    // Buttons are 0.2 of the viewport wide and start at 0.4 of it, so they are
                    // centred. On an 800-wide viewport x is 320 and width 160, centred at 400.
                    // Each button is 0.1 of the height tall and sits one step of 0.1 below the one
                    // before.
                    AddButton(new MenuButton("Resume", Color.White, Color.Black, game.Content.Load<SpriteFont>(font), new Rectangle((int)((game.GraphicsDevice.Viewport.Width * 0.8f) / 2), (int)(game.GraphicsDevice.Viewport.Height * 0.3f), (int)(game.GraphicsDevice.Viewport.Width * 0.2f), (int)(game.GraphicsDevice.Viewport.Height * 0.1f)), ButtonType.RESUME));
                    AddButton(new MenuButton("Restart Level", Color.White, Color.Black, game.Content.Load<SpriteFont>(font), new Rectangle((int)((game.GraphicsDevice.Viewport.Width * 0.8f) / 2), (int)(game.GraphicsDevice.Viewport.Height * 0.4f), (int)(game.GraphicsDevice.Viewport.Width * 0.2f), (int)(game.GraphicsDevice.Viewport.Height * 0.1f)), ButtonType.RESTART_LEVEL));
                    AddButton(new MenuButton("Main Menu", Color.White, Color.Black, game.Content.Load<SpriteFont>(font), new Rectangle((int)((game.GraphicsDevice.Viewport.Width * 0.8f) / 2), (int)(game.GraphicsDevice.Viewport.Height * 0.5f), (int)(game.GraphicsDevice.Viewport.Width * 0.2f), (int)(game.GraphicsDevice.Viewport.Height * 0.1f)), ButtonType.MAIN_MENU));
                    AddButton(new MenuButton("Quit Game", Color.White, Color.Black, game.Content.Load<SpriteFont>(font), new Rectangle((int)((game.GraphicsDevice.Viewport.Width * 0.8f) / 2), (int)(game.GraphicsDevice.Viewport.Height * 0.6f), (int)(game.GraphicsDevice.Viewport.Width * 0.2f), (int)(game.GraphicsDevice.Viewport.Height * 0.1f)), ButtonType.QUIT_GAME));
                    break;
                case MenuType.MAIN_MENU:
                    background = CursedGame.textureLib.GetTexture("square");
                    subBackground = CursedGame.textureLib.GetTexture("CursedLogo");
                    AddButton(new MenuButton("New Game", Color.White, Color.Black, game.Content.Load<SpriteFont>(font), new Rectangle((int)((game.GraphicsDevice.Viewport.Width * 0.8f) / 2), (int)(game.GraphicsDevice.Viewport.Height * 0.5f), (int)(game.GraphicsDevice.Viewport.Width * 0.2f), (int)(game.GraphicsDevice.Viewport.Height * 0.1f)), ButtonType.NEW_GAME));
                    AddButton(new MenuButton("Tutorial", Color.White, Color.Black, game.Content.Load<SpriteFont>(font), new Rectangle((int)((game.GraphicsDevice.Viewport.Width * 0.8f) / 2), (int)(game.GraphicsDevice.Viewport.Height * 0.6f), (int)(game.GraphicsDevice.Viewport.Width * 0.2f), (int)(game.GraphicsDevice.Viewport.Height * 0.1f)), ButtonType.TUTORIAL));
                    AddButton(new MenuButton("Quit", Color.White, Color.Black, game.Content.Load<SpriteFont>(font), new Rectangle((int)((game.GraphicsDevice.Viewport.Width * 0.8f) / 2), (int)(game.GraphicsDevice.Viewport.Height * 0.7f), (int)(game.GraphicsDevice.Viewport.Width * 0.2f), (int)(game.GraphicsDevice.Viewport.Height * 0.1f)), ButtonType.QUIT_GAME));
                    break;
            }
        }

        /// <summary>
        /// Returns the first button in list order that contains pos, or null if none does.
        /// </summary>
        private MenuButton pressedButton(Vector2 pos)
        {
            foreach (MenuButton b in buttons)
            {
                if (b.checkPressed(pos))
                    return b;
            }
            return null;
        }

        public void AddButton(MenuButton button)
        {
            buttons.Add(button);
        }
        public void Update(CursedGame game, MouseState mouse)
        {
            // A click fires on release. While the button is held, each button is marked pressed if
            // the cursor is over it. The gamepad A button counts as a press, but hit tests still
            // use the mouse position.
            if (mouse.LeftButton == ButtonState.Pressed || GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A))
            {
                foreach (MenuButton button in buttons)
                {
                    if (button.checkPressed(new Vector2(mouse.X, mouse.Y)))
                        button.IsPressed = true;
                    else
                        button.IsPressed = false;
                }
            }
            else
            {
                foreach (MenuButton button in buttons)
                {
                    // A button fires only if it was pressed and the cursor is still over it at
                    // release, so moving off a button before releasing cancels the press. Every
                    // button is un-pressed after the release frame.
                    if (button.IsPressed && button.checkPressed(new Vector2(mouse.X, mouse.Y)))
                    {
                        button.OnPressed(game);
                    }
                    button.IsPressed = false;
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (background == null)
                return;
            if (type == MenuType.PAUSE)
            {
                // The pause menu darkens the whole screen at half opacity, then darkens again a
                // centred strip from 0.35 to 0.65 of the width; the + 0.5 rounds the pixel values.
                spriteBatch.Draw(background, new Rectangle(0, 0, spriteBatch.GraphicsDevice.Viewport.Width, spriteBatch.GraphicsDevice.Viewport.Height), new Color(0f, 0f, 0f, 0.5f));
                spriteBatch.Draw(background, new Rectangle((int)(0.35 * spriteBatch.GraphicsDevice.Viewport.Width + 0.5), 0, (int)(0.3f * spriteBatch.GraphicsDevice.Viewport.Width + 0.5), spriteBatch.GraphicsDevice.Viewport.Height), new Color(0f, 0f, 0f, 0.5f));
            }
            else
            {
                spriteBatch.Draw(background, new Rectangle(0, 0, spriteBatch.GraphicsDevice.Viewport.Width, spriteBatch.GraphicsDevice.Viewport.Height), Color.Black);
                // The logo is scaled to the viewport height at an 800:600 aspect and centred
                // horizontally. At 1280 by 720 it is 720 * 800 / 600 = 960 wide, placed at x =
                // (1280 - 960) / 2 = 160.
                spriteBatch.Draw(subBackground, new Rectangle((spriteBatch.GraphicsDevice.Viewport.Width - spriteBatch.GraphicsDevice.Viewport.Height*800/600)/2, 0, spriteBatch.GraphicsDevice.Viewport.Height*800/600, spriteBatch.GraphicsDevice.Viewport.Height), Color.White);
            }
            foreach (MenuButton b in buttons)
            {
                b.Draw(spriteBatch);
            }
        }
    }
}
