/*
 * Names each kind of menu button; RESUME, listed first, is the default value.
 */
namespace Cursed.view
{
    public enum ButtonType { RESUME, RESTART_LEVEL, MAIN_MENU, QUIT_GAME, NEW_GAME, TUTORIAL }
}
