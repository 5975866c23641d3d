/*
 * Turns keyboard state into a one-line text entry: releasing Enter toggles entry mode, and while
 * it is active each key released since the previous call types a character, deletes one, or steps
 * through the history of submitted lines. Each act call reads the keyboard, updates one
 * TextInputInfo, and passes it to Target; TextInput holds a submitted line only during the act
 * call that submitted it. The static canBeActive flag is shared by every instance, and each
 * constructor call resets it to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Cursed.input {
    public class TextInputController : Controller {

        private static bool canBeActive;

        private bool enterWasDown;
        private TextInputInfo messageInfo;
        /// <summary>
        /// -1 means a new line is being edited; otherwise it is the index in Lines of the recalled
        /// history line.
        /// </summary>
        private int cursor;
        /// <summary>
        /// Keys held at the previous active call; a key in here but no longer held counts as typed,
        /// so each press produces one character, on release.
        /// </summary>
        private Keys[] pressed;
        private bool shiftOn;
        /// <summary>
        /// Keeps shift on for 0.1 s after left shift is released, so a letter key released just
        /// after shift still comes out uppercase.
        /// </summary>
        private float shiftLag;

        public TextInputController() {
            this.cursor = -1;
            canBeActive = false;
            messageInfo = new TextInputInfo();
            messageInfo.TextInput = null;
            messageInfo.Lines = new List<string>();
            messageInfo.InProgress = null;
            messageInfo.Active = false;
            messageInfo.LineLimit = 15;
            shiftOn = false;
        }

        public bool CanBeActive { get { return canBeActive; } set { canBeActive = value; } }

        public bool Active { get { return messageInfo.Active; } }

        public void addLine(string line) {
            // Trims the oldest lines until Count is below LineLimit - 1 before adding, so the
            // history holds at most LineLimit - 1 lines: with a limit of 15, adding to 14 lines
            // removes one and ends with 14.
            while (messageInfo.Lines.Count >= messageInfo.LineLimit - 1) {
                messageInfo.Lines.RemoveAt(0);
            }
            messageInfo.Lines.Add(line);
        }

        public override void act(GameTime time) {

            if (!CanBeActive) {
                if (messageInfo.Active) messageInfo.Active = false;
                return;
            }

            // Cleared on every call, so Target sees a submitted line only once.
            messageInfo.TextInput = null;

            bool enterIsDown = Keyboard.GetState()[Keys.Enter] == KeyState.Down;

            if (Keyboard.GetState()[Keys.LeftShift] == KeyState.Down) {
                shiftLag = 0.1f;
                shiftOn = true;
            } else if (shiftOn) {
                shiftLag -= (float)time.ElapsedRealTime.TotalSeconds;
                if (shiftLag <= 0) {
                    shiftOn = false;
                }
            }

            // Both branches fire on Enter being released (down last call, up now), so holding
            // Enter toggles only once.
            if (!messageInfo.Active && enterWasDown && !enterIsDown) {
                messageInfo.Active = true;

            } else if (messageInfo.Active && enterWasDown && !enterIsDown) {
                messageInfo.Active = false;
                // Closing with empty input neither adds a history line nor sets TextInput.
                if (messageInfo.InProgress != null && messageInfo.InProgress.Length > 0) {
                    addLine(messageInfo.InProgress);
                    messageInfo.TextInput = messageInfo.InProgress;
                    messageInfo.InProgress = "";
                }
                cursor = -1;
            }

            if (messageInfo.Active) {

                Keys[] allPressed = Keyboard.GetState().GetPressedKeys();

                // pressed is null until the first active call, so nothing is typed on that call.
                if (pressed != null) {

                    foreach (Keys key in pressed) {

                        if (!allPressed.Contains(key)) {
                            char c;
                            if (key == Keys.OemPeriod) c = '.';
                            else if (key == Keys.OemPlus) c = '=';
                            else if (key == Keys.OemMinus) c = '-';
                            else if (key == Keys.OemSemicolon) c = ';';
                            else if (key == Keys.Space || key == Keys.Back || (key >= Keys.A && key <= Keys.Z) || (key >= Keys.D0 && key <= Keys.D9)) {
                                // These key codes equal their ASCII characters, so the cast gives
                                // 'A' to 'Z', '0' to '9', a space, or a backspace; ToLower lowers
                                // letters when shift is off and leaves the rest unchanged.
                                c = (char)key;
                                if (!shiftOn) c = Char.ToLower(c);
                            }
                            // Other keys' codes would cast to unrelated symbols, so they type nothing.
                            else c = (char)0;
                            // Up and Down mapped to 0 above, so they are recognised by the key
                            // itself rather than by c.
                            if (c == (char)Keys.Back) {
                                if (!string.IsNullOrEmpty(messageInfo.InProgress)) messageInfo.InProgress = messageInfo.InProgress.Substring(0, messageInfo.InProgress.Length - 1);
                            } else if (key == Keys.Up) {
                                upLine();
                            } else if (key == Keys.Down) {
                                downLine();
                            } else if (c >= ' ' && c <= '~') {
                                messageInfo.InProgress += c;
                                cursor = -1;
                            }
                        }

                    }

                }
                pressed = allPressed;
            }


            if (Target != null) {
                Target.control(messageInfo);
            }


            enterWasDown = enterIsDown;
        }


        /// <summary>
        /// The first Up loads the newest line and later ones step older, stopping at index 0: with
        /// lines [a, b, c], Up gives c, then b, then a, then a again.
        /// </summary>
        private void upLine() {
            if (cursor == -1 && messageInfo.Lines.Count > 0) {
                cursor = messageInfo.Lines.Count - 1;
                messageInfo.InProgress = messageInfo.Lines[cursor];
            } else if (cursor > 0) {
                --cursor;
                messageInfo.InProgress = messageInfo.Lines[cursor];
            }
        }

        /// <summary>
        /// Does nothing unless a line is recalled; stepping past the newest line clears the input
        /// and returns to editing a new line.
        /// </summary>
        private void downLine() {
            if (cursor == -1) return;
            if (cursor < messageInfo.Lines.Count - 1) {
                ++cursor;
                messageInfo.InProgress = messageInfo.Lines[cursor];
            } else {
                messageInfo.InProgress = "";
                cursor = -1;
            }
        }

        public override void cleanup() {

        }

        public int LineLimit {
            get { return messageInfo.LineLimit; }
        }


    }
}
