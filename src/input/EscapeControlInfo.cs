/*
 * Control message carrying no data, sent by EscControl on an Escape press.
 */
namespace Cursed.input
{
    public class EscapeControlInfo : ControlInfo
    {
        public EscapeControlInfo()
        {
        }
    }
}
