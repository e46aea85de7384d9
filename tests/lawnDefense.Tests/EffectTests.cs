/*
 * Checks that effects are removed when they expire, that a reward shows its amount as floating
 * text, and that a TrackerFuzz follows its target's centre.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace lawnDefense.Tests
{
    public class EffectTests
    {
        [Fact]
        public void EffectsWhoseLifeOrFadeRunsOutLeaveTheList()
        {
            using (Engine engine = Play.Start())
            {
                // The first effect has life 2, so it expires after two frames.
                engine.fuzzList.Add(new Fuzz(2, Vector2.Zero, Vector2.Zero, Vector2.Zero, 0, "bam"));
                // This effect has life 100, but alpha 1 with fade -0.5 hits 0 after two updates.
                engine.fuzzList.Add(new SuperFuzz(100, Vector2.Zero, Vector2.Zero, Vector2.Zero, 1, 0, 0, Vector2.Zero, 1, -0.5f, "poof"));
                engine.fuzzList.Add(new Fuzz(100, Vector2.Zero, Vector2.Zero, Vector2.Zero, 0, "bam"));

                for (int i = 0; i < 3; i++)
                    engine.RunOneFrame();

                // Only the third effect, with life 100 and fade 0, survives three frames.
                Assert.Single(engine.fuzzList);
            }
        }

        [Fact]
        public void ARewardShowsItsAmount()
        {
            using (Engine engine = Play.Start())
            {
                engine.playerList[0].Reward(engine, 20, new Vector2(300, 300));

                Assert.Equal(20, engine.playerList[0].Points);
                Assert.Equal("20", engine.fuzzList.OfType<TextFuzz>().Single().Text);
            }
        }

        [Fact]
        public void ATrackerFuzzStaysWithItsTarget()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                TrackerFuzz swing = new TrackerFuzz(10, player, new Vector2(0, -40), Vector2.Zero, Vector2.Zero, 0, Vector2.Zero, "cane");
                engine.fuzzList.Add(swing);

                player.Position += new Vector3(100, 50, 0);
                engine.RunOneFrame();

                // With zero velocity, Offset stays (0, -40), so after one frame the position is
                // the moved player's centre plus that offset.
                Assert.Equal(player.Position2D + player.Size2D / 2 + new Vector2(0, -40), swing.Position);
            }
        }
    }
}
