/*
 * A trap that destroys each overlapping enemy with a smoke puff and removes itself once its count
 * of swallowed enemies reaches five. Damage is ignored, so only filling it up removes it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace lawnDefense
{
    public class Pit : GameObject
    {
        private int count;

        public Pit(Vector3 Position) 
            :base(Position, new Vector3(128, 128, 1), "pit", 1000)
        {
            count = 0;
        }
        public override void Update(Engine engine)
        {
            foreach (Enemy e in engine.enemyList)
            {
                if (CollisionHelper.Overlap(this, e))
                {
                    Fuzz.Smoke(engine, e.PositionSpriteCenter);
                    engine.Destroy(e);
                    
                    // The count is compared with == 5, so the pit's own destroy is requested once,
                    // even if more enemies overlap in the same update.
                    count++;
                    if (count == 5)
                    {
                        engine.Destroy(this);
                        Fuzz.Smoke(engine, this.PositionSpriteCenter);
                    }
                }
            }

        }
        /// <summary>
        /// Intentionally empty: the pit cannot be damaged, overriding whatever the base class does.
        /// </summary>
        public override void Damage(Engine engine, int damage)
        {
        }
    }
}
