/*
 * Drives the level editor and level files through simulated input and checks the engine lists and
 * player points afterwards. The first test turns on debug mode, places and clears a child, stacks
 * blocks, adds cash, and resets. The second reads the shipped level file to work out how many
 * entries to expect, then saves and reloads the level and compares the contents.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace lawnDefense.Tests
{
    public class EditorTests
    {
        [Fact]
        public void TheEditorPlacesChildrenAndBlocksClearsChildrenAddsCashAndResets()
        {
            using (Engine engine = Play.Start())
            {
                int blocks = engine.staticList.Count;
                // Up is held while Tab is released; this combination is expected to turn on the
                // editor's debug flag.
                Play.ReleaseAt(engine, Vector2.Zero, new KeyboardState(Keys.Up), Keys.Tab);
                Assert.True(engine.myInterface.debug);

                Play.ReleaseAt(engine, Play.Screen(engine, Play.Lawn), Play.None, Keys.M);
                Enemy child = Assert.Single(engine.enemyList);
                // The child is expected exactly at the lawn point used for the cursor, at ground
                // height.
                Assert.Equal(new Vector3(1536, 1536, 0), child.Position);
                Play.Release(engine, Keys.T);
                Assert.Empty(engine.enemyList);

                // L is released twice before placing, so the next M presses place blocks rather
                // than children.
                Play.Release(engine, Keys.L);
                Play.Release(engine, Keys.L);
                Play.ReleaseAt(engine, Play.Screen(engine, Play.Lawn), Play.None, Keys.M);
                Play.ReleaseAt(engine, Play.Screen(engine, Play.Lawn), Play.None, Keys.M);
                Assert.Equal(blocks + 2, engine.staticList.Count);
                // Two blocks placed on the same spot: the second is expected 32 up, one block's
                // depth.
                Assert.Equal(32, engine.staticList.Last().Position.Z);

                Play.Release(engine, Keys.D9);
                Assert.Equal(1000, engine.playerList[0].Points);

                // V held with B is expected to remove both placed blocks and zero the points.
                Play.ReleaseAt(engine, Vector2.Zero, new KeyboardState(Keys.V), Keys.B);
                Assert.Equal(blocks, engine.staticList.Count);
                Assert.Equal(0, engine.playerList[0].Points);
            }
        }

        [Fact]
        public void TheShippedLevelLoadsAndSavingThenLoadingGivesItBack()
        {
            using (Engine engine = Play.Start())
            {
                string[] level = File.ReadAllLines("Content/text/sassysal.txt");
                // In the level file, blocks come first at seven lines each, then a "tiles" marker,
                // tiles at three lines each, a "flowers" marker, and flower patches at two lines
                // each. For example, "tiles" at index 70 would mean 10 blocks.
                int tiles = System.Array.IndexOf(level, "tiles");
                int flowers = System.Array.IndexOf(level, "flowers");
                Assert.Equal(tiles / 7, engine.staticList.Count);
                Assert.Equal((flowers - tiles - 1) / 3, engine.tileList.Count);
                Assert.Equal((level.Length - flowers - 1) / 2, engine.gameObjectList.OfType<FlowerPatch>().Count());

                string saved = Path.GetTempFileName();
                engine.SaveLevel(saved);
                var blocks = engine.staticList.Select(b => (b.Position, b.Size, b.Sprite)).ToList();
                var paths = engine.tileList.Select(t => (t.Position, t.SpriteName)).ToList();
                // Takes the position of every game object, not only flower patches, so that
                // nothing extra appears after reload.
                var patches = engine.gameObjectList.Select(g => g.Position).ToList();
                engine.staticList.Clear();
                engine.tileList.Clear();
                engine.gameObjectList.Clear();
                engine.LoadLevel(saved);
                File.Delete(saved);

                // The comparisons keep list order, so loading must rebuild the entries in the
                // order they were saved.
                Assert.Equal(blocks, engine.staticList.Select(b => (b.Position, b.Size, b.Sprite)));
                Assert.Equal(paths, engine.tileList.Select(t => (t.Position, t.SpriteName)));
                Assert.Equal(patches, engine.gameObjectList.Select(g => g.Position));
            }
        }
    }
}
