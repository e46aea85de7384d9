/*
 * Renders real frames to check the HUD. The Drawn subclass draws one frame into an off-screen
 * target and reads a single pixel 200 up and left of the window centre. The second test counts the
 * graphics device's tracked resources to see whether drawing leaks them.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace lawnDefense.Tests
{
    public class HudTests
    {
        /// <summary>
        /// The game's own frame, drawn into a target that the test reads.
        /// </summary>
        class Drawn : Engine
        {
            public Color Middle()
            {
                RenderTarget2D frame = new RenderTarget2D(GraphicsDevice, windowWidth, windowHeight);
                // The target must be reset to null after Draw, or later frames would keep drawing
                // into it.
                GraphicsDevice.SetRenderTarget(frame);
                Draw(new GameTime());
                GraphicsDevice.SetRenderTarget(null);
                Color[] pixel = new Color[1];
                frame.GetData(0, new Rectangle(windowWidth / 2 - 200, windowHeight / 2 - 200, 1, 1), pixel, 0, 1);
                return pixel[0];
            }
        }

        [Fact]
        public void TheScreenTurnsRedAsHealthFallsWithEveryFlowerDead()
        {
            using (Drawn engine = Play.Start(new Drawn()))
            {
                Player player = engine.playerList[0];
                foreach (FlowerPatch patch in engine.gameObjectList.OfType<FlowerPatch>())
                    patch.Damage(engine, 700);
                engine.RunOneFrame();
                Color healthy = engine.Middle();
                player.Health = 100;
                Color hurt = engine.Middle();

                // Red minus green must rise by more than 50 when health drops to 100 with every
                // flower dead.
                Assert.True(hurt.R - hurt.G > healthy.R - healthy.G + 50);
            }
        }

        [Fact]
        public void TheFramesFreeThePlayersShadowsTheyMake()
        {
            using (Engine engine = Play.Start())
            {
                // Reads MonoGame's private resource list on GraphicsDevice through reflection,
                // since nothing public exposes it.
                FieldInfo resources = typeof(GraphicsDevice).GetField("_resources", BindingFlags.NonPublic | BindingFlags.Instance);
                engine.RunOneFrame();
                // The baseline comes after one frame, so resources created once at first draw are
                // not counted as a leak.
                int held = ((IList)resources.GetValue(engine.GraphicsDevice)).Count;
                for (int i = 0; i < 10; i++)
                    engine.RunOneFrame();

                Assert.Equal(held, ((IList)resources.GetValue(engine.GraphicsDevice)).Count);
            }
        }
    }
}
