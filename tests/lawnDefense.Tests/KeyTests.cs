/*
 * Checks the global keys. Escape on the quit prompt goes back to the overlay it was opened over,
 * and the game stays paused. V toggles the music volume between 0 and 1, and Up held with B
 * toggles full screen.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace lawnDefense.Tests
{
    public class KeyTests
    {
        [Fact]
        public void EscapeOnTheQuitPromptReturnsToWhatWasShowing()
        {
            using (Engine engine = Play.Start())
            {
                Tutorial tutorial = new Tutorial(engine);
                engine.myInterface.overlay = new Exit(engine, tutorial);

                Play.Release(engine, Keys.Escape);
                // The first Escape is expected to leave the quit prompt showing; only the second
                // returns.
                Assert.IsType<Exit>(engine.myInterface.overlay);
                Play.Release(engine, Keys.Escape);

                Assert.Same(tutorial, engine.myInterface.overlay);
                // The game is still paused because the tutorial it returns to is itself an
                // overlay.
                Assert.True(engine.pause);
            }
        }

        [Fact]
        public void VMutesAndUnmutesTheMusic()
        {
            using (Engine engine = Play.Start())
            {
                Play.Release(engine, Keys.V);
                Assert.Equal(0, engine.mainMusic.Volume);
                Play.Release(engine, Keys.V);
                Assert.Equal(1, engine.mainMusic.Volume);
            }
        }

        [Fact]
        public void UpAndBToggleFullScreen()
        {
            using (Engine engine = Play.Start())
            {
                Play.ReleaseAt(engine, Microsoft.Xna.Framework.Vector2.Zero, new KeyboardState(Keys.Up), Keys.B);
                Assert.False(engine.graphics.IsFullScreen);
                // After the first toggle the game is windowed at a width of 1024; the second
                // toggle goes back to full screen.
                Assert.Equal(1024, engine.windowWidth);

                Play.ReleaseAt(engine, Microsoft.Xna.Framework.Vector2.Zero, new KeyboardState(Keys.Up), Keys.B);
                Assert.True(engine.graphics.IsFullScreen);
            }
        }
    }
}
