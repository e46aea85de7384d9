/*
 * Calls Player.Update directly with built keyboard and mouse states and checks the effects of each
 * weapon on children, ammo, meters and the selected weapon. Children start with 20 health in every
 * case. Weapon 0 is the cane and weapon 1 throws water balloons. Extra weapons are added at index
 * 3 to test the taser and the wind.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace lawnDefense.Tests
{
    public class FightTests
    {
        [Fact]
        public void TheRestedCaneHurtsAndKnocksBackTheChildInFrontAndPaysButATiredOneDoesNotSwing()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                // The child is 48 to the right of the player, whom Direction faces, so it is in
                // reach of the cane.
                Enemy child = new Enemy(player.Position + new Vector3(48, 0, 0), "f1", Color.White);
                engine.enemyList.Add(child);
                player.Direction = Vector2.UnitX;
                player.MyWeapon = 0;
                KeyboardState swing = new KeyboardState(Keys.LeftShift);

                // A negative meter means the cane is tired, so the swing is expected to do nothing
                // at all.
                player.MeleeMeter = -100;
                player.Update(engine, swing, Play.None, Play.Mouse(Vector2.Zero), Play.Mouse(Vector2.Zero));
                Assert.Equal(20, child.Health);
                Assert.Equal("normal", child.State);

                player.MeleeMeter = 200;
                player.Update(engine, swing, Play.None, Play.Mouse(Vector2.Zero), Play.Mouse(Vector2.Zero));
                Assert.Equal("hit", child.State);
                Assert.True(child.Velocity.X > 0);
                // The swing takes 7 health, pays 5 points to the score, and costs 50 of the meter
                // (200 down to 150).
                Assert.Equal(20 - 7, child.Health);
                Assert.Equal(5, player.Score);
                Assert.Equal(150, player.MeleeMeter);
                Assert.Contains(engine.fuzzList, f => f is TrackerFuzz);
            }
        }

        [Fact]
        public void AClickThrowsTowardTheCursorAndAnEmptyWeaponSwitchesToTheCane()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                // The target is 300 right of the player, converted to screen space so the click
                // lands there.
                Vector2 right = Play.Screen(engine, player.Position2D + new Vector2(300, 0));
                MouseState click = Play.Mouse(right, ButtonState.Pressed);

                player.Update(engine, Play.None, Play.None, click, Play.Mouse(right));

                Projectile balloon = Assert.Single(engine.bulletList);
                Assert.IsType<WaterPop>(balloon);
                Assert.True(balloon.Velocity.X > 0);
                // One balloon is spent per click, leaving 31.
                Assert.Equal(31, player.Weapons[1].Ammo);

                player.Weapons[1].Ammo = 0;
                player.Update(engine, Play.None, Play.None, click, Play.Mouse(right));
                Assert.Equal(0, player.MyWeapon);
                // With no ammo the click switches to the cane and throws nothing, so the list
                // still holds only the first balloon.
                Assert.Single(engine.bulletList);
            }
        }

        [Fact]
        public void SwitchKeysAndTheWheelCycleTheWeaponsAroundAndNumbersStayInRange()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                MouseState still = Play.Mouse(Vector2.Zero);

                // E steps forward and wraps around: 1 to 2, then 2 back to 0.
                player.Update(engine, new KeyboardState(Keys.E), Play.None, still, still);
                Assert.Equal(2, player.MyWeapon);
                player.Update(engine, new KeyboardState(Keys.E), Play.None, still, still);
                Assert.Equal(0, player.MyWeapon);
                // R steps backward, wrapping 0 to 2.
                player.Update(engine, new KeyboardState(Keys.R), Play.None, still, still);
                Assert.Equal(2, player.MyWeapon);
                // A wheel value of 120 is expected to step back from 2 to 1.
                player.Update(engine, Play.None, Play.None, Play.Mouse(Vector2.Zero, wheel: 120), still);
                Assert.Equal(1, player.MyWeapon);
                // D6 asks for a weapon beyond the three held, and the selection is expected to
                // stay in range at 2.
                player.Update(engine, new KeyboardState(Keys.D6), Play.None, still, still);
                Assert.Equal(2, player.MyWeapon);
            }
        }

        [Fact]
        public void TheTaserShocksEveryChildInItsLine()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                Laser taser = new Laser();
                player.Weapons.Add(taser);
                player.MyWeapon = 3;
                player.Direction = Vector2.UnitX;
                Enemy near = new Enemy(player.Position + new Vector3(100, 0, 0), "f1", Color.White);
                Enemy far = new Enemy(player.Position + new Vector3(500, 0, 0), "f2", Color.White);
                // This child is 300 below the player and out of the rightward line, so it must
                // stay untouched.
                Enemy aside = new Enemy(player.Position + new Vector3(0, 300, 0), "f3", Color.White);
                engine.enemyList.AddRange(new[] { near, far, aside });

                player.Update(engine, new KeyboardState(Keys.LeftShift), Play.None, Play.Mouse(Vector2.Zero), Play.Mouse(Vector2.Zero));

                Assert.True(near.Health < 20);
                Assert.True(far.Health < 20);
                Assert.Equal(20, aside.Health);
                // A single shot is expected to leave the taser at 15 ammo while hitting both
                // children in line.
                Assert.Equal(15, taser.Ammo);
            }
        }

        [Fact]
        public void TheWindBlowsNearbyChildrenAwayAndMustRechargeBeforeTheNextGust()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                player.Weapons.Add(new Wind());
                player.MyWeapon = 3;
                Enemy child = new Enemy(player.Position + new Vector3(100, 0, 0), "f1", Color.White);
                engine.enemyList.Add(child);
                KeyboardState attack = new KeyboardState(Keys.LeftShift);

                player.Update(engine, attack, Play.None, Play.Mouse(Vector2.Zero), Play.Mouse(Vector2.Zero));
                Assert.True(child.Velocity.X > 0);
                // A gust sends the poof meter to -40, which must recharge before the next gust.
                Assert.Equal(-40, player.PoofMeter);

                player.Update(engine, attack, Play.None, Play.Mouse(Vector2.Zero), Play.Mouse(Vector2.Zero));
                // The second attack comes before the meter has recharged, so the player is
                // expected to drop back to the cane.
                Assert.Equal(0, player.MyWeapon);
            }
        }
    }
}
