/*
 * A destructible crate built from two objects: a damageable hit box and a separate solid
 * WorldObject added to engine.staticList for collision. When health reaches zero, both are
 * destroyed together and the engine recounts crates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace lawnDefense
{
    public class Crate : GameObject
    {
        public WorldObject Solid;
        Engine Engine;

        /// <summary>
        /// The hit box corner is moved by -4 and its size is 72×72×40, so it encloses the 64×64×32
        /// region at Position with a 4-unit margin on every side.
        /// </summary>
        public Crate(Engine engine, Vector3 Position)
            : base(Position - new Vector3(4,4,4), new Vector3(64,64,32) + new Vector3(8,8,8), "block", 400)
        {
            Engine = engine;
            Solid = new WorldObject(Position, "block");
            engine.staticList.Add(Solid);
        }

        public override void Damage(Engine engine, int damage)
        {
            Health -= damage;
            if (Health <= 0)
            {
                Fuzz.Smoke(engine, PositionSpriteCenter);
                engine.Destroy(this);
                engine.Destroy(Solid);
                engine.CheckCrates();
            }
        }

        public override void Draw(Engine engine)
        {
        }
    }
}
