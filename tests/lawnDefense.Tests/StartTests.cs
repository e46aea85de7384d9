/*
 * Checks how the game starts: full screen, loaded assets, and the intro cutscene that pauses play.
 * It also checks the two ways the intro ends and the tutorial that shows before the first wave.
 * New builds an engine that has not run a frame yet, while Start has already skipped the intro
 * with Space.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace lawnDefense.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsFullScreenWithEveryAssetAndPausesForTheIntro()
        {
                        using (Engine engine = Play.New())
            {
                // 70 frames in, the intro is still running.
                for (int i = 0; i < 70; i++)
                    engine.RunOneFrame();

                Assert.True(engine.graphics.IsFullScreen);
                // One texture and one sound are loaded for each line of their content list files.
                Assert.Equal(File.ReadAllLines("Content/text/textureList.txt").Length, engine.texture.Count);
                Assert.Equal(File.ReadAllLines("Content/text/soundList.txt").Length, engine.sound.Count);
                Assert.NotNull(engine.smallFont);
                Assert.IsType<Cutscene>(engine.myInterface.overlay);
                Assert.True(engine.pause);
            }
        }

        [Fact]
        public void IntroRunsToItsEndAndStartsPlayWithTheMusic()
        {
                        using (Engine engine = Play.New())
            {
                engine.RunOneFrame();
                // Only the interface is updated, with no input at all, for up to 3000 steps or
                // until the cutscene overlay clears.
                for (int i = 0; i < 3000 && engine.myInterface.overlay != null; i++)
                    engine.myInterface.Update(Play.None, Play.None, Play.Mouse(Vector2.Zero), Play.Mouse(Vector2.Zero));

                Assert.Null(engine.myInterface.overlay);
                Assert.False(engine.pause);
                // The main music set to loop marks that play has started.
                Assert.True(engine.mainMusic.IsLooped);
            }
        }

        [Fact]
        public void SpaceSkipsTheIntroAndStartsTheWaveClock()
        {
                        using (Engine engine = Play.Start())
            {
                Assert.Null(engine.myInterface.overlay);
                Assert.False(engine.pause);
                // Right after skipping with Space, the wave timer reads 350.
                Assert.Equal(350, engine.actionTimer.WaveTimer);
                Assert.True(engine.mainMusic.IsLooped);
            }
        }

        [Fact]
        public void TutorialShowsBeforeTheFirstWaveAndEnterPagesThroughIt()
        {
                        using (Engine engine = Play.Start())
            {
                // 51 engine frames after the skip, the tutorial is up and play is paused.
                for (int i = 0; i < 51; i++)
                    engine.RunOneFrame();
                Assert.IsType<Tutorial>(engine.myInterface.overlay);
                Assert.True(engine.pause);

                // Release puts a key down in the frame before and up in this one, which counts as
                // a single Enter press. Three presses page through the tutorial and a fourth press
                // closes it.
                for (int i = 0; i < 3; i++)
                    Play.Release(engine, Keys.Enter);
                Assert.IsType<Tutorial>(engine.myInterface.overlay);
                Play.Release(engine, Keys.Enter);
                Assert.Null(engine.myInterface.overlay);
                Assert.False(engine.pause);
            }
        }
    }
}
