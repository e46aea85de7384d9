/*
 * A world object with a 3D velocity, starting at zero or at a given value. It also offers a 2D
 * view over the X and Y parts.
 */
using Microsoft.Xna.Framework;
namespace lawnDefense
{
    public class DynamicObject : WorldObject
    {
        public Vector3 Velocity;

        public DynamicObject(Vector3 Position, Vector3 Size, string SpriteName)
            : base(Position, Size, SpriteName)
        {
            Velocity = Vector3.Zero;
        }
        public DynamicObject(Vector3 Position, Vector3 Velocity, Vector3 Size, string Tex)
            : base(Position, Size, Tex)
        {
            this.Velocity = Velocity;
        }

        public Vector2 Velocity2D
        {
            get
            {
                return new Vector2(this.Velocity.X, this.Velocity.Y);
            }
            set
            {
                // The setter keeps the current Z, so changing ground velocity does not cancel a
                // jump or fall in progress.
                Velocity = new Vector3(value, Velocity.Z);
            }
        }



    }
    
}
