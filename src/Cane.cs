/*
 * A melee weapon that only swings while the player's melee meter is above zero. Each swing costs
 * 50 from the meter, shows a hit effect and a cane sprite that follows the player, and knocks back
 * and damages every enemy whose box overlaps a player-sized region one player-width ahead. Damage
 * scales with Upgrade as Upgrade * 4 + 3, so 7 at level 1 and 15 at level 3.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace lawnDefense
{
    public class Cane : Weapon
    {
        public Cane()
            : base("Cane", "weapon2", 1, 100, 800)
        {
        }
        public override string Stats()
        {
            // The fatigue figure matches the cap that Player.Update refills MeleeMeter toward,
            // Upgrade * 100 + 100, because the player's Cane sits at Weapons[0].
            return "- Upgrade Level: " + Upgrade.ToString() + "\n- Damage: " + (Upgrade * 4 + 3).ToString() + "\n- Fatigue Time: " + (Upgrade * 100 + 100).ToString();
        }
        public override void Attack(Engine engine, Player player, Vector3 velocity)
        {
            Vector2 safe = CollisionHelper.SafeNormalize(new Vector2(velocity.X, velocity.Y));
            if (player.MeleeMeter > 0)
            {
                // Only a positive meter is checked, so a meter of 30 drops to -20 and must refill
                // past zero before the next swing.
                player.MeleeMeter -= 50;
                engine.fuzzList.Add(new Fuzz(5, player.Position2D + player.Size2D / 2 - Vector2.UnitY * player.Size.Z / 2 + safe * 64 - new Vector2(24, 24), Vector2.Zero, Vector2.Zero, -0.1f, "bam"));

                // The cane sprite tracks the player, offset upward by half the player's height
                // plus its current altitude, and is rotated to the swing angle.
                engine.fuzzList.Add(new TrackerFuzz(8, player, new Vector2(0, -player.Size.Z / 2 - player.Position.Z), safe * 16, -safe * 2, (float)Math.Atan2(safe.Y, safe.X), new Vector2(0, 8), "cane"));
                
                int i = 1;
                foreach (Enemy e in engine.enemyList)
                {
                    if (CollisionHelper.InBoxOverlap(e, player.Position + new Vector3(safe, 0) * player.Size.X, player.Size))
                    {
                        Vector3 velo = new Vector3(safe, 8);
                        // Knockback scales with closeness: (64 - distance) / 4, with a floor of 8.
                        // At distance 0 the factor is 16; at 32 or more it is 8. Z is then
                        // overwritten with a fixed upward 12.
                        velo *= Math.Max(8, (64 - (e.Position - player.Position).Length()) / 4);
                        velo.Z = 12;
                        e.Strike(velo);
                        e.Damage(engine, Upgrade * 4 + 3);
                        // i counts the enemies hit in this swing, so rewards rise: 5 for the
                        // first, 10 for the second, 15 for the third.
                        player.Reward(engine, 5 * i, e.PositionSpriteCenter);

                        i++;

                    }
                }
                // i starts at 1, so the whack sound plays only when at least one enemy was hit.
                if (i > 1)
                    engine.sound["whacksound"].Play();
            }

        }
    }
}
