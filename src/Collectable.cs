/*
 * A pickup crate that bobs up and down while drawn. On use, it tops up one randomly chosen
 * non-melee weapon by 8 ammo, capped at MaxAmmo. If the pick lands on Wind, it pays 200 points
 * instead. Either way, it then removes itself from the engine.
 */
using System;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    public class Collectable : WorldObject
    {
        /// <summary>
        /// Speed and Offset hold the bob's motion between Draw calls. The bob advances per draw,
        /// not per update.
        /// </summary>
        float Speed = 1;
        float Offset = 0;

        public Collectable(Vector3 Position)
            : base(Position, new Vector3(32, 32, 32), "crate")
        {
        }
        
        
        public virtual void Use(Player player, Engine engine)
        {
            
            // Next(Count - 1) + 1 yields an index from 1 to Count - 1, skipping slot 0 (the Cane).
            // With three weapons, it picks 1 or 2.
            int i = CollisionHelper.random.Next(player.Weapons.Count - 1) + 1;
            if (player.Weapons[i] is Wind)
            {
                engine.sound["awesome"].Play();
                player.Reward(engine, 200, this.PositionSpriteCenter);
            }
            else
            {
                engine.sound["coin"].Play();
                engine.fuzzList.Add(new Fuzz(100, this.PositionSpriteCenter - new Vector2(32, 128), -Vector2.UnitY, Vector2.Zero, -0.01f, player.Weapons[i].Icon));
                engine.fuzzList.Add(new TextFuzz(this.PositionSpriteCenter - new Vector2(0, 96), "+8", Color.Yellow, engine.bigFont));
                player.Weapons[i].Ammo += 8;
                if (player.Weapons[i].Ammo > player.Weapons[i].MaxAmmo)
                    player.Weapons[i].Ammo = player.Weapons[i].MaxAmmo;
            }

            engine.Destroy(this);
        }
        public override void Draw(Engine engine)
        {
            // Speed is pushed 0.1 toward zero offset on each draw, like a spring, so Offset swings
            // back and forth around 0.
            Speed += -Math.Sign(Offset) * 0.1f;
            Offset += Speed;
            engine.spriteBatch.Draw(engine.texture[this.Sprite], Position2D + new Vector2(-8, -24 + Offset) - engine.camera, Color.White);
        }
    }
}
