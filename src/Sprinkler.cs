/*
 * A flat 64×64 object that sprays water. Every sixth Update it advances its angle by 0.15 radians
 * and adds one droplet projectile to engine.bulletList, so a full turn takes about 42 shots. It is
 * destroyed when its health reaches zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace lawnDefense
{
    public class Sprinkler : GameObject
    {
        int Timer;
        float Angle;

        public Sprinkler(Vector3 Position)
            : base(Position, new Vector3(64, 64, 1), "flowers", 1000)
        {
            Angle = 0;
            Timer = 6;
        }

        public override void Update(Engine engine)
        {
            Timer--;
            if (Timer <= 0)
            {
                Timer = 6;
                Angle += 0.15f;
                // Each droplet starts 32 above the centre, with horizontal speed 8 toward the
                // angle plus up to 0.4 radians of random spread and a vertical component of 1.
                engine.bulletList.Add(new WaterP(this.PositionCenter + Vector3.UnitZ * 32, new Vector3(CollisionHelper.VectorFromAngle(Angle + (float)CollisionHelper.random.NextDouble() * 0.4f) * 8, 1), -0.06f, 60, 3, "droplet"));
            }
        }

        public override void Damage(Engine engine, int damage)
        {
            Health -= damage;
            if(Health <= 0)
                engine.Destroy(this);
        }


        public override void Draw(Engine engine)
        {
            engine.spriteBatch.Draw(engine.texture[Sprite], Position2D - engine.camera, Color.White);
        }
    }
}
