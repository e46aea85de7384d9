/*
 * A placed water pump that the player fires by holding the right mouse button while touching it.
 * Each Spew launches one droplet in the given direction, out of 700 shots. Calling it when empty,
 * or damage taking health to zero, destroys the pump.
 */
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    class Pump : GameObject
    {
        int Ammo;

        public Pump(Vector3 Position) 
            :base(Position, new Vector3(64, 64, 1), "gradenhose", 600)
        {
            Ammo = 700;
        }
        public override void Damage(Engine engine, int damage)
        {
            this.Health -= damage;
            if (Health <= 0)
                engine.Destroy(this);
        }
        public void Spew(Engine engine, Vector2 velocity)
        {
            if (Ammo > 0)
            {
                // Droplets start 32 above the pump's centre, moving at 14 horizontally and 2
                // upward, with random jitter added.
                engine.bulletList.Add(new WaterP(this.PositionCenter + Vector3.UnitZ*32, new Vector3(velocity * 14, 2) + CollisionHelper.RandomVector3(), -0.15f, 60, 4, "droplet"));
                Ammo--;
            }
            else
                engine.Destroy(this);
        }
    }
}
