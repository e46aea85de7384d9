/*
 * Checks game over and the saved high score. The high score file is written before the engine
 * starts, because the engine reads it at startup. The first test kills every patch, lets a child
 * touch a weakened player, and then restarts. The second shows that UpdateHighscore keeps only a
 * higher score in memory and on disk.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace lawnDefense.Tests
{
    public class GameOverTests
    {
        [Fact]
        public void WithEveryFlowerDeadAChildEndsTheGameAndEnterTwiceRestartsKeepingTheHighScore()
        {
            File.WriteAllText("Content/text/high.txt", "0");
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                foreach (FlowerPatch patch in engine.gameObjectList.OfType<FlowerPatch>())
                    patch.Damage(engine, 700);
                engine.RunOneFrame();
                Assert.Equal(0, engine.flowerHealth);
                player.Score = 1235;
                // Low health means a single frame of contact with the child is expected to end the
                // game.
                player.Health = 2;
                engine.enemyList.Add(new Enemy(player.Position + new Vector3(8, 8, 0), "f1", Color.White));

                Play.Hold(engine, player, 1);
                Assert.IsType<GameOver>(engine.myInterface.overlay);
                Assert.True(engine.pause);

                Play.Release(engine, Keys.Enter);
                Play.Release(engine, Keys.Enter);
                // The number of frames before the overlay clears is not fixed, so the loop runs
                // until it is gone, capped at 1000.
                for (int i = 0; i < 1000 && engine.myInterface.overlay != null; i++)
                    Play.Release(engine);

                Assert.Null(engine.myInterface.overlay);
                Assert.False(engine.pause);
                // A restart builds a new player object and restores all five patches to 700, while
                // the high score survives.
                Assert.NotSame(player, engine.playerList[0]);
                Assert.Equal(5, engine.gameObjectList.OfType<FlowerPatch>().Count(p => p.Health == 700));
                Assert.Equal(1235, engine.highScore);
                Assert.Equal("1235", File.ReadAllText("Content/text/high.txt").Trim());
            }
        }

        [Fact]
        public void TheHighScoreKeepsTheHigherScoreAndNeverLowers()
        {
            File.WriteAllText("Content/text/high.txt", "500");
            using (Engine engine = Play.Start())
            {
                Assert.Equal(500, engine.highScore);
                // A lower score leaves both the field and the file at 500.
                engine.UpdateHighscore(300);
                Assert.Equal(500, engine.highScore);
                Assert.Equal("500", File.ReadAllText("Content/text/high.txt").Trim());
                engine.UpdateHighscore(800);
                Assert.Equal(800, engine.highScore);
                Assert.Equal("800", File.ReadAllText("Content/text/high.txt").Trim());
            }
        }
    }
}
