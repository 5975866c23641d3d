// Stand-in for Box2D.XNA's ContactImpulse: the game only receives it in IContactListener.PostSolve,
// so it carries nothing.

namespace Box2D.XNA
{
    public struct ContactImpulse
    {
    }
}
