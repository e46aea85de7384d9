/*
 * Drives the store the way a player would: it opens with Left Ctrl, picks rows by their screen
 * position, places items with a click or Enter on the lawn, and backs out with Space. The tests
 * check the points spent and refunded, the objects and solids that placing adds, and the unlock
 * row. Row 3 is the crate, which costs 100, and row 4 is the pit, which costs 500. The unlock row
 * sits below every listed item and weapon.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace lawnDefense.Tests
{
    public class StoreTests
    {
        [Fact]
        public void BuyingACrateTakesItsCostAndPlacingItAddsTheCrateAndItsSolid()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                player.Points = 1000;
                Play.OpenStore(engine, player);

                Play.Point(engine, Play.Row(engine, 3), true);
                // Picking the crate takes its 100 at once: 1000 becomes 900.
                Assert.Equal(900, player.Points);
                Play.Point(engine, Play.Screen(engine, Play.Lawn), true);

                Crate crate = Assert.Single(engine.gameObjectList.OfType<Crate>());
                Assert.Contains(crate.Solid, engine.staticList);
                // The crate's solid is snapped to the lawn cell at (1536, 1536), while the clicked
                // point Lawn is 8 inside that cell.
                Assert.Equal(new Vector3(1536, 1536, 0), crate.Solid.Position);
                // Placing takes another 100, so the points fall to 800. The store menu stays open
                // so more crates can be placed.
                Assert.Equal(800, player.Points);
                Assert.True(engine.myInterface.weaponMenuOpen);
            }
        }

        [Fact]
        public void SpaceInPlacementBacksOutAndRefunds()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                player.Points = 1000;
                Play.OpenStore(engine, player);
                Play.Point(engine, Play.Row(engine, 4), true);
                // The pit in row 4 costs 500.
                Assert.Equal(500, player.Points);

                // Backing out with Space refunds the 500, bringing the points back to 1000.
                Play.Release(engine, Keys.Space);

                Assert.Equal(1000, player.Points);
                Assert.True(engine.myInterface.weaponMenuOpen);
                Assert.Empty(engine.gameObjectList.OfType<Pit>());
            }
        }

        [Fact]
        public void AnItemThePlayerCannotPayForChangesNothing()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                // 50 points is less than the crate's price of 100, so neither the row click nor
                // the lawn click has any effect.
                player.Points = 50;
                int objects = engine.gameObjectList.Count;
                Play.OpenStore(engine, player);

                Play.Point(engine, Play.Row(engine, 3), true);
                Play.Point(engine, Play.Screen(engine, Play.Lawn), true);

                Assert.Equal(50, player.Points);
                Assert.Equal(objects, engine.gameObjectList.Count);
            }
        }

        [Fact]
        public void EnterOnARedPlacementBoxPlacesNothingAndKeepsPlacing()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                player.Points = 1000;
                Play.OpenStore(engine, player);
                Play.Point(engine, Play.Row(engine, 4), true);
                Play.Point(engine, Vector2.Zero);
                WorldObject block = engine.staticList[0];

                // Enter over a point 8 inside the level's first block finds the placement box red,
                // so no pit is placed and placement stays open.
                Play.ReleaseAt(engine, Play.Screen(engine, block.Position2D + new Vector2(8, 8)), Play.None, Keys.Enter);
                Assert.Empty(engine.gameObjectList.OfType<Pit>());
                Assert.True(engine.myInterface.weaponMenuOpen);

                // Enter over bare lawn places the pit.
                Play.ReleaseAt(engine, Play.Screen(engine, Play.Lawn), Play.None, Keys.Enter);
                Assert.Single(engine.gameObjectList.OfType<Pit>());
            }
        }

        [Fact]
        public void GetNewItemMovesTheNextUnlockIntoTheStoreOrTheWeapons()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                player.Points = 2500;
                object next = player.CanUnlock[0];
                Play.OpenStore(engine, player);

                Play.Point(engine, Play.Row(engine, 12), true);

                // Unlocking costs 2000: 2500 becomes 500.
                Assert.Equal(500, player.Points);
                // The list of items still to unlock drops by one, to 9.
                Assert.Equal(9, player.CanUnlock.Count);
                // The next item goes to the store if it is an Unlockable and to the weapons if it
                // is a Weapon.
                Assert.True(player.Unlockables.Contains(next as Unlockable) || player.Weapons.Contains(next as Weapon));
            }
        }

        [Fact]
        public void EveryItemCanBeUnlockedAndTheSpecialOnesActWhenBought()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                player.Points = 40000;
                Play.OpenStore(engine, player);
                // Each click unlocks one item, and the unlock row moves down by one each time. Ten
                // clicks empty the list, leaving 8 store items and 7 weapons.
                for (int i = 0; i < 10; i++)
                    Play.Point(engine, Play.Row(engine, 7 + player.Unlockables.Count + player.Weapons.Count), true);
                Assert.Empty(player.CanUnlock);
                Assert.Equal(8, player.Unlockables.Count);
                Assert.Equal(7, player.Weapons.Count);

                // Two enemies are placed far apart to receive the bombing.
                Enemy[] children = { new Enemy(new Vector3(600, 600, 0), "f1", Color.White), new Enemy(new Vector3(1400, 600, 0), "f2", Color.White) };
                engine.enemyList.AddRange(children);
                Play.Point(engine, Play.Row(engine, 3 + player.Unlockables.FindIndex(u => u is UnlockableBombing)), true);
                Assert.False(engine.myInterface.weaponMenuOpen);
                // Buying the bombing closes the store at once and adds two explosions while two
                // enemies are present.
                Assert.Equal(2, engine.bulletList.OfType<Explosion>().Count());
                for (int i = 0; i < 80; i++)
                    engine.RunOneFrame();
                // 80 frames later, each enemy is below its starting health of 20.
                Assert.All(children, c => Assert.True(c.Health < 20));

                Play.OpenStore(engine, player);
                Play.Point(engine, Play.Row(engine, 3 + player.Unlockables.FindIndex(u => u is UnlockableRetro)), true);
                // Buying the retro item puts the player in the "retro" state and does not pause
                // the game.
                Assert.Equal("retro", player.State);
                Assert.False(engine.pause);
            }
        }
    }
}
