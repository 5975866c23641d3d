namespace Cursed.input
{
    /// <summary>
    /// Which button a click or trail was made with: left is Offensive, right is Defensive, and
    /// None (the default) means no button.
    /// </summary>
    public enum MouseType
    {
        None,
        Offensive,
        Defensive
    }
}
