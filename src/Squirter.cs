/*
 * An automatic sprinkler that, every fourth update, sends a droplet mostly upward with small
 * random sideways speed. It destroys itself when damage takes its health to zero or below.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace lawnDefense
{
    public class Squirter : GameObject
    {
        private int Timer;

        public Squirter(Vector3 Position) 
            :base(Position, new Vector3(64, 64, 1), "flowers", 600)
        {
            Timer = 4;
        }
        public override void Update(Engine engine)
        {
            Timer--;
            if (Timer <= 0)
            {
                // Resetting to 4 keeps a steady rate of one droplet per four updates.
                Timer = 4;
                // The launch has a vertical speed of 9, sideways RandomVector2 scaled by 3, and a
                // slower fall (-0.2) and longer life (200) than a Pump droplet.
                engine.bulletList.Add(new WaterP(this.PositionCenter + Vector3.UnitZ*32, new Vector3(CollisionHelper.RandomVector2() * 3, 9), -0.2f, 200, 3, "droplet"));
            }
        }
        public override void Damage(Engine engine, int damage)
        {
            this.Health -= damage;
            if (Health <= 0)
                engine.Destroy(this);
        }
        public override void Draw(Engine engine)
        {
            engine.spriteBatch.Draw(engine.texture[this.Sprite], Position2D - engine.camera, Color.White);
        }
    }
}
