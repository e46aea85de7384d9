/*
 * Projectiles are points in 3D that fly each update, and each subclass changes two hooks.
 * UpdateSpecial decides what happens near or below ground level, and OnHitEnemy decides what
 * happens on contact. Projectile.Update moves the point, applies gravity and spin, calls
 * UpdateSpecial, then tests the enemies and hits at most the first one that contains the point.
 * Hits knock enemies by adding the projectile's velocity, deal damage, and can credit a reward to
 * the first player.
 */
using System;
using Microsoft.Xna;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    public class Projectile : DynamicObject
    {
        public float Gravity;
        public int Life;
        public int Damage;
        Boolean Check;
        public float RotateVelocity;
        float Rotate;
        /// <summary>
        /// Points credited to the first player on a damaging hit. 0 means no reward.
        /// </summary>
        int Reward;

        public Projectile(Vector3 Position, Vector3 Velocity, float Gravity, int Life, int Damage, String SpriteName)
            : base(Position, Velocity, Vector3.Zero, SpriteName)
        {
            this.Gravity = Gravity;
            this.Life = Life;
            this.Damage = Damage;
            Check = true;

            Rotate = 0;
            RotateVelocity = 0;
            Reward = 0;
        }
        public Projectile(Vector3 Position, Vector3 Velocity, float Gravity, float RotateVelocity, int Life, int Damage, String SpriteName)
            : base(Position, Velocity, Vector3.Zero, SpriteName)
        {
            this.Gravity = Gravity;
            this.Life = Life;
            this.Damage = Damage;
            Check = true;

            Rotate = 0;
            this.RotateVelocity = RotateVelocity;
            Reward = 0;
        }
        public Projectile(int Reward, Vector3 Position, Vector3 Velocity, float Gravity, float RotateVelocity, int Life, int Damage, String SpriteName)
            : base(Position, Velocity, Vector3.Zero, SpriteName)
        {
            this.Gravity = Gravity;
            this.Life = Life;
            this.Damage = Damage;
            Check = true;

            Rotate = 0;
            this.RotateVelocity = RotateVelocity;
            this.Reward = Reward;
        }
        public virtual void Update(Engine engine)
        {
            // Destroy is requested when Life runs out, but the rest of this update still runs.
            if (Life <= 0) engine.Destroy(this);
            else Life--;
            Position += Velocity;
            // Gravity is added after moving, so it first affects the next update's step.
            Velocity.Z += Gravity;
            Rotate += RotateVelocity;
            UpdateSpecial(engine);
            if (Check)
            {
                foreach (Enemy OtherThing in engine.enemyList)
                {
                    if (InObject(OtherThing))
                    {
                        OnHitEnemy(OtherThing, engine);
                        // Only one enemy is hit per update, even if several overlap the point.
                        break;
                    }
                }
            }
        }
        public virtual void UpdateSpecial(Engine engine)
        {
            // The base behaviour on landing is to stop falling and spinning and slide to a halt
            // under friction.
            if (Position.Z < 0)
            {
                Velocity.Z = 0;
                Position.Z = 0; RotateVelocity = 0;
                CollisionHelper.FrictionX(this, 0.2f);
                CollisionHelper.FrictionY(this, 0.2f);
            }
        }
        public virtual void OnHitEnemy(Enemy thing, Engine engine)
        {
            thing.Strike(thing.Velocity + Velocity);
            // A projectile resting on the ground still shoves an enemy that walks into it but
            // deals no damage, and it stays alive.
            if (Velocity2D != Vector2.Zero)
            {
                engine.sound["hitsound"].Play();
                thing.Damage(engine, Damage);
                engine.Destroy(this);
                if(Reward > 0) engine.playerList[0].Reward(engine, Reward, thing.PositionSpriteCenter);
            }
        }
        public bool InObject(WorldObject thing)
        {
            if (Position.X > thing.Position.X && Position.X < thing.Position.X + thing.Size.X)
            {
                if (Position.Y > thing.Position.Y && Position.Y < thing.Position.Y + thing.Size.Y)
                {
                    // The lower bound is inclusive in Z only, so a projectile lying at Z 0 still
                    // counts as inside an enemy standing on the ground.
                    if (Position.Z >= thing.Position.Z && Position.Z < thing.Position.Z + thing.Size.Z) return true;
                }
            }
            return false;
        }
        public override void Draw(Engine engine)
        {
            engine.spriteBatch.Draw(engine.texture[Sprite], PositionSprite - engine.camera, null, Color.White, Rotate, new Vector2(16, 16), 1, SpriteEffects.None, 0);
        }
    }
    public class WaterPop : Projectile
    {
        public WaterPop(Vector3 Position, Vector3 Velocity, float Gravity, int Life, int Damage, String SpriteName)
            : base(Position, Velocity, Gravity, Life, Damage, SpriteName)
        {
            RotateVelocity = 0.1f;
        }
        public override void OnHitEnemy(Enemy thing, Engine engine)
        {
            Fuzz.Splash(engine, 8, PositionSprite, "elect", Color.CornflowerBlue);
            thing.Strike(thing.Velocity + Velocity);
            // An airborne pop earns 10 and a grounded but moving one earns 5. A resting one deals
            // a fixed 4 damage for 5. Every case destroys the pop.
            if (Velocity2D != Vector2.Zero)
            {
                thing.Damage(engine, Damage);
                if (Position.Z > 0) engine.playerList[0].Reward(engine, 10, thing.PositionSpriteCenter);
                else engine.playerList[0].Reward(engine, 5, thing.PositionSpriteCenter);
            }
            else 
            {
                thing.Damage(engine, 4);
                engine.playerList[0].Reward(engine, 5, thing.PositionSpriteCenter);
            }
            engine.sound["popsound"].Play();
            engine.Destroy(this);
        }
    }
    public class WaterP : Projectile
    {
        public WaterP(Vector3 Position, Vector3 Velocity, float Gravity, int Life, int Damage, String SpriteName)
            : base(Position, Velocity, Gravity, Life, Damage, SpriteName)
        {
            RotateVelocity = 0.1f;
        }
        public override void UpdateSpecial(Engine engine)
        {
            // Water disappears on reaching the ground instead of sliding.
            if (Position.Z < 0)
            {
                engine.Destroy(this);
            }
        }
        public override void OnHitEnemy(Enemy thing, Engine engine)
        {
            base.OnHitEnemy(thing, engine);
            Fuzz.Splash(engine, 8, PositionSprite, "elect", Color.CornflowerBlue);
        }
    }
    public class Explosion : Projectile
    {
        bool reward;
        public Explosion(Vector3 Position, Vector3 Velocity, float Gravity, int Life, int Damage, String SpriteName, bool reward)
            : base(Position, Velocity, Gravity, Life, Damage, SpriteName)
        {
            RotateVelocity = 0.1f;
            this.reward = reward;
        }
        private void Explode(Engine engine)
        {
            // The blast radius scales with damage; for example, Damage 10 gives a radius of 126.
            float radius = Damage * 12.6f;
            engine.sound["explosionsound"].Play();
            int combo = 1;
            foreach (Enemy e in engine.enemyList)
            {
                float distance = (e.Position2D - (Position2D + Size2D / 2)).Length();
                if (distance < radius)
                {
                    // Nearer enemies are knocked harder. At a radius of 126 and a distance of 26,
                    // the push factor is 100/5 + 1 = 21.
                    e.Strike((e.PositionCenter - Position) / distance * ((radius - distance) / 5 + 1));
                    e.Damage(engine, Damage);
                    // The combo counter rises for each enemy in range, so rewards go 5, 10, 15 and
                    // so on in list order.
                    if (reward) engine.playerList[0].Reward(engine, combo * 5, e.PositionSpriteCenter);
                    combo++;
                }
            }
            engine.fuzzList.Add(new SuperFuzz(100, Position2D, Vector2.Zero, Vector2.Zero, radius * 2 / 128, 0, 0.01f, new Vector2(64, 64), Color.LightGreen, 1, -0.01f, "poof"));
            engine.Destroy(this);
        }
        public override void UpdateSpecial(Engine engine)
        {
            if (Position.Z < 0)
            {
                Explode(engine);
            }
        }
        public override void OnHitEnemy(Enemy thing, Engine engine)
        {
            engine.sound["punchsound"].Play();
            engine.playerList[0].Reward(engine, 5, thing.PositionSpriteCenter);
            thing.Damage(engine, Damage);
            // Explode runs right after the direct damage, so the struck enemy can also take blast
            // damage if it is within range.
            Explode(engine);
        }
    }
    public class Bomb : Projectile
    {
        int Split;

        public Bomb(Vector3 Position, Vector3 Velocity, float Gravity, int Life, int Damage, int Split, String SpriteName)
            : base(Position, Velocity, Gravity, 0.1f, Life, Damage, SpriteName)
        {
            this.Split = Split;
        }
        public override void OnHitEnemy(Enemy thing, Engine engine)
        {
            thing.Strike(thing.Velocity + Velocity);
            if (Velocity2D != Vector2.Zero)
            {
                engine.sound["punchsound"].Play();
                thing.Damage(engine, Damage);
                engine.playerList[0].Reward(engine, 15, thing.PositionSpriteCenter);
            }
            // The bomb stops dead on contact instead of being destroyed. Gravity keeps acting, so
            // it drops to the ground and splits there.
            Velocity = Vector3.Zero;
        }
        public override void UpdateSpecial(Engine engine)
        {
            if (Position.Z < 0)
            {
                engine.sound["explosionsound"].Play();
                
                for (int i = 0; i < Split; i++)
                {
                    // Each fragment gets a random horizontal velocity between -8 and 8 per axis.
                    Vector2 direction = new Vector2((float)CollisionHelper.random.NextDouble() * 16 - 8, (float)CollisionHelper.random.NextDouble() * 16 - 8);
                    // Fragments start at Z 0.1 and rise at 3, so they are not caught by the ground
                    // check on their first update. Each one carries 2 less damage and a reward of
                    // 5.
                    engine.Create(new Projectile(5, new Vector3(Position2D, 0.1f), new Vector3(direction, 3), -0.1f, (float)CollisionHelper.random.NextDouble() * 0.4f - 0.2f, 100, Damage - 2, "tooth"));
                }
                engine.Destroy(this);
            }
        }
    }
    public class Missle : Projectile
    {
        public Missle(Vector3 Position, Vector3 Velocity, float Gravity, int Life, int Damage, String SpriteName)
            : base(Position, Velocity, Gravity, 0.1f, Life, Damage, SpriteName)
        { }
        public override void UpdateSpecial(Engine engine)
        {
            base.UpdateSpecial(engine);
            // All three axes grow by 5% each update, so the missile speeds up until it hits or
            // expires.
            Velocity *= 1.05f;
        }
        public override void OnHitEnemy(Enemy thing, Engine engine)
        {
            engine.sound["punchsound"].Play();
            thing.Strike(thing.Velocity + Velocity);
            if (Velocity2D != Vector2.Zero)
            {
                thing.Damage(engine, Damage);
                engine.Destroy(this);
                // The reward rises with speed in steps of 5, with a minimum of 5. Speed 22 gives
                // ceil(12/5) = 3, so 15 points; any speed up to 15 gives 5.
                engine.playerList[0].Reward(engine, ((int)Math.Ceiling(Math.Max(1, (Velocity.Length() - 10) / 5)) * 5), thing.PositionSpriteCenter);
            }
        }
    }
}
