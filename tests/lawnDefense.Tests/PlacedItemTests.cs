/*
 * Places store items on the lawn through the same interface clicks a player makes, then checks
 * what each item does. Each item is stepped by calling its own Update, or whole engine frames are
 * run. The Place helper gives the player enough points and unlocks items until the wanted type is
 * in the store. It then buys the item, clicks the Lawn cell, and leaves placement and the store.
 * Place returns the last game object, which is the one just placed.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace lawnDefense.Tests
{
    public class PlacedItemTests
    {
        /// <summary>
        /// Unlocks store items until the store holds this one, buys it and places it on the lawn,
        /// then backs out of placing more (crates) and closes the store.
        /// </summary>
        static GameObject Place<TItem>(Engine engine) where TItem : Unlockable
        {
            Player player = engine.playerList[0];
            // 40000 points is enough for every unlock and purchase made in these tests.
            player.Points = 40000;
            Play.OpenStore(engine, player);
            while (!player.Unlockables.Any(u => u is TItem))
                Play.Point(engine, Play.Row(engine, 7 + player.Unlockables.Count + player.Weapons.Count), true);
            // Store items start at row 3 and follow the order of the Unlockables list.
            Play.Point(engine, Play.Row(engine, 3 + player.Unlockables.FindIndex(u => u is TItem)), true);
            Play.Point(engine, Play.Screen(engine, Play.Lawn), true);
            // Space backs out of placing another item, which matters for crates because they stay
            // in placement after one is put down. Left Ctrl then closes the store.
            Play.Release(engine, Keys.Space);
            Play.Release(engine, Keys.LeftControl);
            return engine.gameObjectList.Last();
        }

        [Fact]
        public void CratesStackAndWhenOneBreaksTheOneAboveSettles()
        {
            using (Engine engine = Play.Start())
            {
                Crate bottom = (Crate)Place<UnlockableCrate>(engine);
                Crate top = (Crate)Place<UnlockableCrate>(engine);
                // The second crate is placed on the same cell, so its solid sits at height 32, on
                // top of the first crate.
                Assert.Equal(32, top.Solid.Position.Z);

                // A frame is run after the damage because the broken crate is removed from the
                // lists during the frame.
                bottom.Damage(engine, 400);
                engine.RunOneFrame();

                Assert.DoesNotContain(bottom, engine.gameObjectList);
                Assert.DoesNotContain(bottom.Solid, engine.staticList);
                // The upper crate drops to the lawn, at height 0.
                Assert.Equal(0, top.Solid.Position.Z);
            }
        }

        [Fact]
        public void APitSwallowsFiveChildrenAndCloses()
        {
            using (Engine engine = Play.Start())
            {
                GameObject pit = Place<UnlockablePit>(engine);
                for (int i = 0; i < 5; i++)
                    engine.enemyList.Add(new Enemy(pit.Position + new Vector3(16 * i, 16, 0), "f1", Color.White));

                engine.RunOneFrame();
                engine.RunOneFrame();

                // After two full frames all five are gone, and the pit has closed with them.
                Assert.Empty(engine.enemyList);
                Assert.DoesNotContain(pit, engine.gameObjectList);
            }
        }

        [Fact]
        public void SquirterAndSprinklerSprayWater()
        {
            using (Engine engine = Play.Start())
            {
                GameObject squirter = Place<UnlockableSquirter>(engine);
                GameObject sprinkler = Place<UnlockableSprinkler>(engine);
                // The sprinkler is taken out so that only the squirter's water is counted at
                // first.
                engine.gameObjectList.Remove(sprinkler);

                squirter.Update(engine);
                squirter.Update(engine);
                squirter.Update(engine);
                squirter.Update(engine);
                // Four squirter updates produce exactly one water drop.
                Assert.Single(engine.bulletList.OfType<WaterP>());

                engine.gameObjectList.Remove(squirter);
                // The squirter's drop stays in the bullet list because no frame runs, so a total
                // of two means the sprinkler sprayed once in six updates.
                engine.gameObjectList.Add(sprinkler);
                for (int i = 0; i < 6; i++)
                    sprinkler.Update(engine);
                Assert.Equal(2, engine.bulletList.OfType<WaterP>().Count());
            }
        }

        [Fact]
        public void TheGardenHoseSpraysWhereTheRightButtonAims()
        {
            using (Engine engine = Play.Start())
            {
                GameObject hose = Place<UnlockableHose>(engine);
                Player player = engine.playerList[0];
                // The player stands 8 units inside the hose's position.
                player.Position = hose.Position + new Vector3(8, 8, 0);
                // The aim point is the screen position of a spot 300 to the left of the player.
                Vector2 left = Play.Screen(engine, player.Position2D - new Vector2(300, 0));

                Play.Hold(engine, player, 1, Play.Mouse(left, right: ButtonState.Pressed));

                WaterP water = Assert.Single(engine.bulletList.OfType<WaterP>());
                // The drop flies left, toward the aim, with an X velocity below -10.
                Assert.True(water.Velocity.X < -10);
            }
        }

        [Fact]
        public void TheIceMachineWarmsTheYardSoHitsHurtMoreUntilItBreaks()
        {
            using (Engine engine = Play.Start())
            {
                GameObject machine = Place<UnlockableIceMachine>(engine);
                // After 100 updates the yard's temperature has reached at least 0.99.
                for (int i = 0; i < 100; i++)
                    machine.Update(engine);
                Assert.True(engine.temperature >= 0.99f);
                Assert.Contains(engine.fuzzList, f => f.Sprite == "snowflake");

                Enemy child = new Enemy(new Vector3(200, 200, 0), "f1", Color.White);
                child.Damage(engine, 7);
                // While the yard is warm, 7 damage takes 11 health, so an enemy with 20 health
                // falls to 9.
                Assert.Equal(20 - 11, child.Health);

                // 800 damage breaks the machine. It then takes 110 of its own updates and one
                // frame before the machine is removed.
                machine.Damage(engine, 800);
                for (int i = 0; i < 110; i++)
                    machine.Update(engine);
                engine.RunOneFrame();
                Assert.DoesNotContain(machine, engine.gameObjectList);
            }
        }
    }
}
