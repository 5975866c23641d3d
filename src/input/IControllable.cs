namespace Cursed.input
{
    /// <summary>
    /// Anything a Controller can drive: it receives one ControlInfo at a time.
    /// </summary>
    public interface IControllable
    {
        void control(ControlInfo info);
    }
}
