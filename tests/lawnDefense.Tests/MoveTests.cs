/*
 * Checks that the level's first static block stops the player, both when walking into it and when
 * jumping onto it. The tests call the player's own Update directly with chosen keyboard states
 * rather than running whole engine frames.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace lawnDefense.Tests
{
    public class MoveTests
    {
        [Fact]
        public void ALevelBlockStopsTheWalkingPlayer()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                WorldObject block = engine.staticList[0];
                // The player starts 100 to the left of the block, 8 into it along Y and at ground
                // height Z 0, so walking right with D runs into the block's left face.
                player.Position = new Vector3(block.Position.X - 100, block.Position.Y + 8, 0);

                Play.Hold(engine, player, 30, Keys.D);

                // The player is stopped flush with the block: his right edge, X plus Size.X,
                // equals the block's left X.
                Assert.Equal(block.Position.X - player.Size.X, player.Position.X);
            }
        }

        [Fact]
        public void AJumpOntoABlockLandsOnItsTop()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                WorldObject block = engine.staticList[0];
                // At only 60 away, a jump that starts now clears the gap before the player reaches
                // the block.
                player.Position = new Vector3(block.Position.X - 60, block.Position.Y + 8, 0);

                // The first keyboard state is this frame and the second is the frame before, so
                // Space goes down in this frame while D stays held.
                player.Update(engine, new KeyboardState(Keys.D, Keys.Space), new KeyboardState(Keys.D), Play.Mouse(Vector2.Zero), Play.Mouse(Vector2.Zero));
                Play.Hold(engine, player, 40, Keys.D);

                Assert.True(player.Grounded);
                // Z is height here, so the block's top lies at Position.Z plus Size.Z.
                Assert.Equal(block.Position.Z + block.Size.Z, player.Position.Z);
                // The player's right edge has passed the block's left edge, so he is standing over
                // the block and not beside it.
                Assert.True(player.Position.X + player.Size.X > block.Position.X);
            }
        }
    }
}
