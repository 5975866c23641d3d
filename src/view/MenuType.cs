/*
 * Names each kind of menu; MAIN_MENU, listed first, is the default value.
 */
namespace Cursed.view
{
    public enum MenuType { MAIN_MENU, PAUSE, EXIT_CONFIRMATION, LOSE_PROGRESS_CONFIRMATION }
}
