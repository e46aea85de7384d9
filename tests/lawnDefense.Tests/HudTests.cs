using System.Linq;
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

                Assert.True(hurt.R - hurt.G > healthy.R - healthy.G + 50);
            }
        }
    }
}
