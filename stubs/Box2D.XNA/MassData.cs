// Stand-in for Box2D.XNA's MassData, holding only what the game uses.

namespace Box2D.XNA
{
    /// <summary>
    /// Mass and rotational inertia; float.MaxValue in either means that part never moves.
    /// </summary>
    public struct MassData
    {
        public float mass;
        public float i;
    }
}
