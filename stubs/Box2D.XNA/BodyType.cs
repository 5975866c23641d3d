// Stand-in for Box2D.XNA's BodyType, holding only what the game uses.

namespace Box2D.XNA
{
    /// <summary>
    /// Static bodies never move; kinematic bodies move by their velocity only; dynamic bodies
    /// also feel forces and are pushed by contacts.
    /// </summary>
    public enum BodyType
    {
        Static,
        Kinematic,
        Dynamic
    }
}
