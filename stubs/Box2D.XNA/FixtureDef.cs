// Stand-in for Box2D.XNA's FixtureDef, holding only what the game uses.

namespace Box2D.XNA
{
    /// <summary>
    /// Friction is kept for the caller's sake; the stand-in's contacts are frictionless.
    /// </summary>
    public class FixtureDef
    {
        public Shape shape;
        public float friction;
        public bool isSensor;
    }
}
