/*
 * Each update, a living machine warms engine.temperature toward 1 and emits rising particles above
 * itself. Once its health is gone, it cools the temperature back down and removes itself at zero.
 * Every update also drops a snowflake at a random X along the top of the camera view.
 */
using Microsoft.Xna;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    public class IceMachine : GameObject
    {
        public IceMachine(Vector3 Position)
            : base(Position, new Vector3(64, 64, 1), "flowers", 800)
        { }
        public override void Update(Engine engine)
        {
            if (Health > 0)
            {
                // Temperature rises 0.01 per update and stops rising once it reaches 1.
                // Enemy.Damage multiplies damage by up to 1.5 at that level.
                if (engine.temperature < 1) engine.temperature += 0.01f;
                engine.fuzzList.Add(new SuperFuzz(200, (engine.camera.Y + (Position2D.Y - engine.camera.Y) * (float)CollisionHelper.random.NextDouble() + Size.Y / 2) * Vector2.UnitY + ((Position2D.X + Size.X / 2) + (float)CollisionHelper.random.NextDouble() * 16 - 8) * Vector2.UnitX, Vector2.Zero, Vector2.UnitY * -0.2f, (float)CollisionHelper.random.NextDouble() * 0.8f + 0.8f, 0, (float)CollisionHelper.random.NextDouble() * .05f - 0.025f, new Vector2(8, 24), Color.Lerp(Color.Yellow, Color.OrangeRed, (float)CollisionHelper.random.NextDouble()), 1, -0.02f, "elect"));
            }
            else
            {
                // Cooling runs until the temperature reaches zero, so the destroyed machine stays
                // in the world until then.
                engine.temperature -= 0.01f;
                if (engine.temperature <= 0) engine.Destroy(this);
            }
            //General Spawn
            engine.fuzzList.Add(new SuperFuzz(1000, engine.camera.Y * Vector2.UnitY + Vector2.UnitX * (float)CollisionHelper.random.NextDouble() * engine.roomWidth, Vector2.UnitY * ((float)CollisionHelper.random.NextDouble() + 1), Vector2.Zero, (float)CollisionHelper.random.NextDouble() * 0.4f + 0.8f, (float)CollisionHelper.random.NextDouble() * 3, (float)CollisionHelper.random.NextDouble() * 0.1f, new Vector2(16, 8), 1, -0.001f, "snowflake"));
        }
    }
}
