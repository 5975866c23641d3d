// Stand-in for Box2D.XNA's Manifold: the game only receives it in IContactListener.PreSolve, so it
// carries nothing.

namespace Box2D.XNA
{
    public struct Manifold
    {
    }
}
