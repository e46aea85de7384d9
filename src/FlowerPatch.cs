/*
 * A flower bed that enemies threaten. Each update, it adds its max and current health into
 * engine-wide totals and shows alarm bursts when below 350 of its 700 health. While alive, it pays
 * the first player on a countdown that lengthens as it gets hurt. Damage to zero swaps in a dead
 * sprite, and a dead patch refuses repairs.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    public class FlowerPatch : GameObject
    {
        private int Beat = 20;
        private int CountDown = 500;

        public FlowerPatch(Vector3 Position)
            : base(Position, new Vector3(64, 64, 1), "flowers" + (CollisionHelper.random.Next(4) + 1).ToString(), 700)
        { 
        }
        public override void Update(Engine engine)
        {
            // These add rather than assign, so every patch contributes to the same engine totals.
            // Player.Update reads flowerHealth to decide its health floor.
            engine.maxFlowerHealth += this.maxHealth;
            engine.flowerHealth += this.Health;

            // 350 is half of the 700 max health set in the constructor. A dead patch (health 0 or
            // less) shows no alarm.
            if (this.Health < 350 && this.Health > 0)
            {
                this.Beat--;
                if (this.Beat < 0)
                {
                    this.Beat = 20;
                    engine.fuzzList.Add(new SuperFuzz(20, this.PositionSpriteCenter - Vector2.UnitY * (this.Size.Z + this.Position.Z) , CollisionHelper.RandomVector2() * 4, -Vector2.UnitY * 0.4f, 0.8f, 0.07f, 0, 0.01f, new Vector2(16, 32), Color.LimeGreen, 1f, 0f, "exclaim"));
                }
            }

            CountDown--;
            if (CountDown < 0 && this.Health > 0)
            {
                // The next payout delay grows with damage: at full health it is 0 * 2000 + 400 =
                // 400 updates; at 350 of 700 it is 0.5 * 2000 + 400 = 1400.
                CountDown = (int)(((double)this.maxHealth - (double)this.Health) / (double)this.maxHealth * 2000) + 400;

                // Payouts always go to the first entry in playerList, whichever player defends the
                // patch.
                engine.playerList[0].Reward(engine, 20, this.PositionSpriteCenter, Color.LimeGreen);                
            }
        }
        public override void Damage(Engine engine, int damage)
        {
            base.Damage(engine, damage);
            if (Health <= 0)
                Sprite = "deadflowers";
        }
        public override void Repair(Engine engine, int health)
        {
            // A patch at zero health stays dead: the repair is skipped, so the player's repair
            // action cannot revive it.
            if (Health > 0)
                base.Repair(engine, health);
        }
        public override void Draw(Engine engine)
        {
            // The tint runs from red at zero health to green-yellow at full, by the health
            // fraction.
            engine.spriteBatch.Draw(engine.texture[Sprite], Position2D - engine.camera, Color.Lerp(Color.Red, Color.GreenYellow, (float)Health / (float)this.maxHealth));
        }
    }
}
