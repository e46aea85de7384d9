/*
 * Covers flower patch income, damage to a patch from a child, and repair by the player. A patch
 * starts at 700 health, as the repair test shows. Damage floors health at 0 and Repair caps it at
 * maxHealth, which is why the overkill and overheal cases settle where they do.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace lawnDefense.Tests
{
    public class FlowerTests
    {
        [Fact]
        public void AFlowerPatchPaysOverTime()
        {
            using (Engine engine = Play.Start())
            {
                FlowerPatch patch = engine.gameObjectList.OfType<FlowerPatch>().First();
                // 501 updates are expected to pay exactly 20 points.
                for (int i = 0; i < 501; i++)
                    patch.Update(engine);

                Assert.Equal(20, engine.playerList[0].Points);
            }
        }

        [Fact]
        public void AChildThatReachesAPatchHurtsItUntilItIsDeadAndItStopsPaying()
        {
            using (Engine engine = Play.Start())
            {
                FlowerPatch patch = engine.gameObjectList.OfType<FlowerPatch>().First();
                // The other patches are removed, so this one is the only place the child can go.
                engine.gameObjectList.Clear();
                engine.gameObjectList.Add(patch);
                Enemy child = new Enemy(patch.Position + new Vector3(100, 0, 0), "f1", Color.White);
                engine.enemyList.Add(child);

                // The cap of 200000 updates ends the loop even if the patch never dies.
                for (int i = 0; i < 200000 && patch.Health > 0; i++)
                    child.Update(engine);

                Assert.Equal(0, patch.Health);
                Assert.Equal("deadflowers", patch.Sprite);
                for (int i = 0; i < 3000; i++)
                    patch.Update(engine);
                Assert.Equal(0, engine.playerList[0].Points);
            }
        }

        [Fact]
        public void HoldingTheRightButtonOnAHurtPatchRepairsItToFullButNotADeadOne()
        {
            using (Engine engine = Play.Start())
            {
                Player player = engine.playerList[0];
                FlowerPatch patch = engine.gameObjectList.OfType<FlowerPatch>().First();
                player.Position = patch.Position + new Vector3(8, 8, 0);
                // Takes the patch from 700 to 600; 40 frames of the right button restore it to 700
                // and no further.
                patch.Damage(engine, 100);

                Play.Hold(engine, player, 40, Play.Mouse(Vector2.Zero, right: ButtonState.Pressed));
                Assert.Equal(700, patch.Health);

                // An 800-point hit clamps health at 0 rather than going negative, and holding the
                // button then fails to repair it.
                patch.Damage(engine, 800);
                Play.Hold(engine, player, 10, Play.Mouse(Vector2.Zero, right: ButtonState.Pressed));
                Assert.Equal(0, patch.Health);
            }
        }
    }
}
