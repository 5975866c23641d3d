/*
 * Pairs a Render with its RenderInfo so both can be passed around as one object.
 */
using Cursed.view.renders;

namespace Cursed.gob
{
    public class RenderPair
    {
        public Render render;
        public RenderInfo info;

        public RenderPair(Render render, RenderInfo info)
        {
            this.render = render;
            this.info = info;
        }
    }
}
