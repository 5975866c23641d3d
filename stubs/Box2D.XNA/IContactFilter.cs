// Stand-in for Box2D.XNA's IContactFilter, holding only what the game uses.

namespace Box2D.XNA
{
    /// <summary>
    /// ShouldCollide decides whether two overlapping fixtures of different bodies form a contact.
    /// The stand-in casts no rays, so RayCollide is never called.
    /// </summary>
    public interface IContactFilter
    {
        bool ShouldCollide(Fixture fixtureA, Fixture fixtureB);
        bool RayCollide(object userData, Fixture fixture);
    }
}
