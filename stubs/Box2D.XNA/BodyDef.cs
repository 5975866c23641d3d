// Stand-in for Box2D.XNA's BodyDef, holding only what the game uses.

namespace Box2D.XNA
{
    public class BodyDef
    {
        public BodyType type;

        public BodyDef()
        {
        }
    }
}
