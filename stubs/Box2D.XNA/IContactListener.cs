// Stand-in for Box2D.XNA's IContactListener, holding only what the game uses.

namespace Box2D.XNA
{
    /// <summary>
    /// BeginContact/EndContact come when two allowed fixtures start/stop overlapping, sensors
    /// included; PreSolve/PostSolve come each step around the push of a solid (non-sensor) pair.
    /// </summary>
    public interface IContactListener
    {
        void BeginContact(Contact contact);
        void EndContact(Contact contact);
        void PreSolve(Contact contact, ref Manifold oldManifold);
        void PostSolve(Contact contact, ref ContactImpulse impulse);
    }
}
