/*
 * Checks waves and what enemies and pickups do to the player. Enemies and pickups are added
 * straight to the engine lists. Then either the player's own Update runs for a frame or whole
 * engine frames run, and the tests read health, speed, ammo and points.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace lawnDefense.Tests
{
    public class WaveTests
    {
        [Fact]
        public void AWaveSpawnsFiveChildrenOffScreenWithANotice()
        {
            using (Engine engine = Play.Start())
            {
                // With the wave timer at zero, a single update of the action timer starts a wave.
                engine.actionTimer.WaveTimer = 0;
                engine.actionTimer.Update();

                // The wave brings five enemies and shows a Notice overlay.
                Assert.Equal(5, engine.enemyList.Count);
                Assert.IsType<Notice>(engine.myInterface.overlay);
                foreach (Enemy child in engine.enemyList)
                {
                    Assert.StartsWith("f", child.Head);
                    // Each enemy starts outside the rectangle the camera shows.
                    Assert.True(child.Position.X <= engine.camera.X || child.Position.X > engine.camera.X + engine.windowWidth
                        || child.Position.Y <= engine.camera.Y || child.Position.Y > engine.camera.Y + engine.windowHeight);
                }
            }
        }

        [Fact]
        public void AChildTouchingThePlayerHurtsAndSlowsHim()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                // The enemy is placed 8 units inside the player, so they touch.
                engine.enemyList.Add(new Enemy(player.Position + new Vector3(8, 8, 0), "f1", Color.White));

                Play.Hold(engine, player, 1);

                // One update of touching leaves the player at 997 health and cuts his top speed to
                // 1.
                Assert.Equal(1000 - 4 + 1, player.Health);
                Assert.Equal(1f, player.MaxSpeed);
            }
        }

        [Fact]
        public void AKilledChildGoesHomeAfterItsTime()
        {
            using (Engine engine = Play.Start())
            {
                Enemy child = new Enemy(new Vector3(200, 200, 0), "f1", Color.White);
                engine.enemyList.Add(child);

                // 20 damage takes an enemy at full health of 20 down to its dead state.
                child.Damage(engine, 20);
                Assert.Equal("dead", child.State);
                // A dead enemy needs 300 of its own updates and then one engine frame before it is
                // gone from the list.
                for (int i = 0; i < 300; i++)
                    child.Update(engine);
                engine.RunOneFrame();

                Assert.DoesNotContain(child, engine.enemyList);
            }
        }

        [Fact]
        public void TouchingAPickupAddsEightAmmoUpToTheMaximumAndGoesAway()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                // The weapons are replaced so that index 1 is the water balloon, which takes ammo
                // from pickups.
                player.Weapons = new List<Weapon> { new Cane(), new WaterBalloon() };
                player.Weapons[1].Ammo = 0;
                engine.collectList.Add(new Collectable(player.Position));

                Play.Hold(engine, player, 1);
                Assert.Equal(8, player.Weapons[1].Ammo);
                engine.RunOneFrame();
                // The pickup that was used is removed during the next engine frame.
                Assert.Empty(engine.collectList);

                player.Weapons[1].Ammo = 30;
                engine.collectList.Add(new Collectable(player.Position));
                Play.Hold(engine, player, 1);
                // 30 plus 8 would be 38, but the ammo is capped at 32.
                Assert.Equal(32, player.Weapons[1].Ammo);
            }
        }

        [Fact]
        public void APickupThatDrawsTheWindPays200()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                // With Wind as the second weapon, the same pickup pays 200 points instead.
                player.Weapons = new List<Weapon> { new Cane(), new Wind() };
                engine.collectList.Add(new Collectable(player.Position));

                Play.Hold(engine, player, 1);

                Assert.Equal(200, player.Points);
            }
        }
    }
}
