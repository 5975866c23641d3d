// Stand-in for Box2D.XNA's Fixture, holding only what the game uses.

namespace Box2D.XNA
{
    /// <summary>
    /// A shape attached to a body. A sensor reports contacts but is never pushed.
    /// </summary>
    public class Fixture
    {
        internal readonly Body body;
        internal readonly Shape shape;
        internal readonly int id;
        // The world box widened by the touching margin, as of the current Step.
        internal AABB stepBox;
        private bool isSensor;
        private object userData;

        internal Fixture(Body body, FixtureDef def, int id)
        {
            this.body = body;
            shape = def.shape;
            isSensor = def.isSensor;
            this.id = id;
        }

        public bool IsSensor()
        {
            return isSensor;
        }

        public object GetUserData()
        {
            return userData;
        }

        public void SetUserData(object data)
        {
            userData = data;
        }

        public Body GetBody()
        {
            return body;
        }

        internal AABB GetAABB()
        {
            return shape.ComputeAABB(body.position, body.angle);
        }
    }
}
