// Stand-in for Box2D.XNA's Contact, holding only what the game uses.

namespace Box2D.XNA
{
    /// <summary>
    /// Two overlapping fixtures that the contact filter allowed. The world keeps one per pair
    /// while they overlap; compared by reference.
    /// </summary>
    public class Contact
    {
        internal readonly Fixture fixtureA;
        internal readonly Fixture fixtureB;
        internal readonly long key;
        internal Contact next;
        internal bool refilter;

        internal Contact(Fixture fixtureA, Fixture fixtureB, long key)
        {
            this.fixtureA = fixtureA;
            this.fixtureB = fixtureB;
            this.key = key;
        }

        public Fixture GetFixtureA()
        {
            return fixtureA;
        }

        public Fixture GetFixtureB()
        {
            return fixtureB;
        }

        /// <summary>
        /// The next contact of the world's list, null after the last.
        /// </summary>
        public Contact GetNext()
        {
            return next;
        }

        /// <summary>
        /// Makes the next Step ask the contact filter again; a refusal ends the contact.
        /// </summary>
        public void FlagForFiltering()
        {
            refilter = true;
        }
    }
}
