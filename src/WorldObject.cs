using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace lawnDefense
{
    /// <summary>
    /// A box in the world with a sprite. The sprite shows the top face (Size.Y) above the front
    /// face (Size.Z), lifted by Position.Z.
    /// </summary>
    public class WorldObject
    {
        public Vector3 Position;
        public Vector3 Size;
        public string Sprite;

        public WorldObject(Vector3 Position, Vector3 Size, string Sprite)
        {
            this.Position = Position;
            this.Size = Size;
            this.Sprite = Sprite;
        }
        /// <summary>
        /// A 64x64x32 block.
        /// </summary>
        public WorldObject(Vector3 Position, string Sprite)
            : this(Position, new Vector3(64, 64, 32), Sprite)
        {
        }

        public Vector2 Position2D
        {
            get
            {
                return new Vector2(Position.X, Position.Y);
            }
        }
        public Vector2 Size2D
        {
            get
            {
                return new Vector2(Size.X, Size.Y);
            }
        }
        public Vector3 PositionCenter
        {
            get
            {
                return Position + Size / 2;
            }
        }
        /// <summary>
        /// Where the sprite's top-left corner goes.
        /// </summary>
        public Vector2 PositionSprite
        {
            get
            {
                return new Vector2(Position.X, Position.Y - Position.Z - Size.Z);
            }
        }
        public Vector2 PositionSpriteCenter
        {
            get
            {
                return PositionSprite + new Vector2(Size.X, Size.Y + Size.Z) / 2;
            }
        }

        public virtual void Draw(Engine engine)
        {
            engine.spriteBatch.Draw(engine.texture[Sprite], PositionSprite - engine.camera, Color.White);
        }
    }
}
