using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using Cursed.gob;
using Cursed.view;

namespace Cursed.input
{
    /// <summary>
    /// Reads the first gamepad. While it is connected the target gets a GamePadInfo (left stick,
    /// A press) and a MouseCursorInfo that the right stick pushes up to Const.MouseSpeed away from
    /// the target; a held trigger clicks it, right for life and left for wood, and letting go ends
    /// the cast. Mouse clicks are the mouse controllers' alone.
    /// </summary>
    public class GamePadController : Controller
    {
        /// <summary>
        /// Whether the last read pad was connected; dialogs then name the pad's controls.
        /// </summary>
        public static bool USING_GAMEPAD = false;

        ICamera camera;
        bool aDown = false;
        bool triggerDown = false;

        public GamePadController(ICamera camera, GameWindow window)
        {
            this.camera = camera;
        }

        public override void act(GameTime time)
        {
            GamePadState state = GamePad.GetState(PlayerIndex.One);
            USING_GAMEPAD = state.IsConnected;
            if (!state.IsConnected || Target == null) return;

            // A counts only on the frame it goes down, like Space, so holding it recalls once.
            bool a = state.Buttons.A == ButtonState.Pressed;
            GamePadInfo padInfo = new GamePadInfo();
            padInfo.LeftStick = state.ThumbSticks.Left;
            padInfo.A = a && !aDown;
            aDown = a;
            Target.control(padInfo);

            // Letting go of both triggers ends the cast, as a finished mouse trail does.
            bool trigger = state.Triggers.Right > Const.TriggerThreshold || state.Triggers.Left > Const.TriggerThreshold;
            if (triggerDown && !trigger) Target.control(new MouseTrailInfo { Finished = true });
            triggerDown = trigger;

            // Both stick and world have Y up. As with the mouse, a cursor off the camera is not sent.
            MouseCursorInfo cursorInfo = new MouseCursorInfo();
            cursorInfo.Mouse = ((Gob)Target).GobInfo.Loc + state.ThumbSticks.Right * Const.MouseSpeed;
            if (!camera.Bounds.Contains(cursorInfo.Mouse)) return;
            cursorInfo.Modifier = Keyboard.GetState()[Keys.Space] == KeyState.Down;

            if (state.Triggers.Right > Const.TriggerThreshold)
            {
                cursorInfo.Clicked = true;
                cursorInfo.Type = MouseType.Offensive;
            }
            else if (state.Triggers.Left > Const.TriggerThreshold)
            {
                cursorInfo.Clicked = true;
                cursorInfo.Type = MouseType.Defensive;
            }

            Target.control(cursorInfo);
        }

        public override void cleanup()
        {
        }
    }
}
