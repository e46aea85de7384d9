/*
 * Simulates one lawn enemy each frame. Update plays the animation, moves the enemy through
 * CollisionHelper against the engine's static objects, runs the AI on that frame's collision
 * result, then applies gravity and ground friction. The State string ("normal", "hit", "dead")
 * selects the branch in both animation and AI. Strike sets "hit", and Damage can set "dead" and
 * start a removal countdown. In the normal state, the Goal string ("wander", "destroy", "chase")
 * sets GoVelocity, which is added to Velocity every frame. Draw hides the enemy on some frames
 * while Flash counts down, which makes it blink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    public class Enemy : DynamicObject
    {
        /// <summary>
        /// Expected values are "normal", "hit" and "dead". Any other value matches no branch in
        /// UpdateAnimation or UpdateAI, so the enemy would neither animate nor think.
        /// </summary>
        public String State;
        public int Health;

        public bool Grounded;
        /// <summary>
        /// In the normal state this counts frames until the next random decision. In the dead state
        /// it is reused as the countdown before removal.
        /// </summary>
        int ActionTimer;
        /// <summary>
        /// This push is added to Velocity each AI frame. Wandering uses length 0.4, while chase and
        /// destroy use a unit vector.
        /// </summary>
        Vector2 GoVelocity;
        String Goal;
        GameObject Target;
        Player PlayerTarget;
        /// <summary>
        /// Counts consecutive blocked frames on which the enemy tried to jump free. Once it reaches
        /// 4, the enemy changes goal instead of jumping again.
        /// </summary>
        short CollisionCount;

        Vector3 PrevPosition;
        Vector2 CurrentCollision;
        Vector2 PrevCollision;

        int AnimationTimer;
        int Frame;
        /// <summary>
        /// Frames of blinking left. Draw only shows the enemy when Flash is a multiple of
        /// FlashFrequency.
        /// </summary>
        int Flash;
        int FlashFrequency;

        Color MyColor;

        public String Head;
        public String HeadOverride;
        public float HeadRotate;
        /// <summary>
        /// Together with HeadRotate this forms an undamped spring, so the head keeps rocking back
        /// and forth around zero.
        /// </summary>
        float HeadRotateVelocity;

        /// <summary>
        /// Every enemy has the same 48-cube size. It starts wandering, with its first decision due
        /// after 10 frames and its walk frame at index 50.
        /// </summary>
        public Enemy(Vector3 Position, String HeadName,Color MyColor) : base(Position, new Vector3(48, 48, 48),"grandpa")
        {
            State = "normal";
            Health = 20;

            Grounded = true;
            ActionTimer = 10;
            GoVelocity = Vector2.Zero;
            Goal = "wander";
            Target = null;
            PlayerTarget = null;
            CollisionCount = 0;

            PrevPosition = Vector3.Zero;
            PrevCollision = Vector2.Zero;
            CurrentCollision = Vector2.Zero;

            AnimationTimer = 10;
            Frame = 50;
            Flash = 0;
            FlashFrequency = 4;

            this.MyColor = MyColor;
            Head = HeadName;
            HeadOverride = HeadName;
            HeadRotate = 0;
            HeadRotateVelocity = 0.1f;
        }
        /// <summary>
        /// Handles the collision of the enemy with all other objects
        /// </summary>
        private Vector2 UpdatePosition(Engine engine, float roomWidth,float roomHeight)
        {
            Vector2 Collision = Vector2.Zero;

            // The vertical move is bounded to 0–640 by the static objects above and below. It runs
            // first, so the Grounded flag set here is the one the AI sees this frame.
            float[] maxAndMinZ = CollisionHelper.MaxMinZ(0, 640, this, engine.staticList);
            int collideZ = CollisionHelper.MoveObjectZ(maxAndMinZ[0], maxAndMinZ[1], this, Velocity);

            //HEIGHT COLLISION STUFF
            if (collideZ == 0)
                Grounded = false;
            else
            {
                Velocity.Z = 0;
                // Any nonzero result stops vertical motion, but only -1 marks the enemy as landed.
                // A hit from above zeroes Velocity.Z and leaves it airborne.
                if (collideZ == -1)
                    Grounded = true;
            }

            //VERTICAL COLLISION STUFF STARTS HERE
            float[] maxAndMinY = CollisionHelper.MaxMinY(0, roomHeight, this, engine.staticList);
            // The Y and X results are returned as a pair. UpdateAI treats any nonzero component as
            // being blocked by a wall.
            Collision.Y = CollisionHelper.MoveObjectY(maxAndMinY[0], maxAndMinY[1], this, Velocity);

            //HORIZONTAL COLLISION STUFF STARTS HERE
            float[] maxAndMin = CollisionHelper.MaxMinX(0, roomWidth, this, engine.staticList);
            Collision.X = CollisionHelper.MoveObjectX(maxAndMin[0], maxAndMin[1], this, Velocity);

            return Collision;
        }
        /// <summary>
        /// Updates the animation of the enemy
        /// </summary>
        private void UpdateAnimation(Engine engine)
        {
            // The push is always toward zero rotation. For example, from 0.1 rad with velocity
            // 0.1, the velocity drops by 0.02 each frame until the head swings back past zero.
            HeadRotateVelocity += -Math.Sign(HeadRotate) * 0.02f;
            HeadRotate += HeadRotateVelocity;
            //Color Flash
                if (Flash > 0) Flash--;
            if (State == "normal")
            {
                HeadOverride = Head;
                // The walk cycle only advances while the enemy is moving across the ground, so a
                // standing enemy holds its frame.
                if (Velocity2D != Vector2.Zero) AnimationTimer--;
                if (AnimationTimer == 0)
                {
                    Frame++;
                    // The frame cycles through 50, 51 and 52, which are used as indices into
                    // engine.textureNames and advance every 7 moving frames.
                    if (Frame > 52) Frame = 50;
                    AnimationTimer = 7;
                }
                if(Grounded)Sprite = engine.textureNames[Frame];
                else Sprite = "kidbodyjump";
            }
            else if (State == "hit")
            {
                Sprite = "kidbodyscared";
                HeadOverride = "head1";
            }
            else if (State == "dead")
            {
                Sprite = "kidbodyscared";
                HeadOverride = "head2";
                FlashFrequency = 8;
                // Refilling Flash whenever it runs out keeps a dead enemy blinking until it is
                // removed.
                if (Flash <= 0) Flash = 64;
            }
        }
        /// <summary>
        /// Decides what the enemy is going after and moves it accordingly
        /// </summary>
        public void UpdateAI(Engine engine)
        {
            if (State == "normal")
            {
                //Make Decisions
                ActionTimer--;
                if (ActionTimer == 0)
                {
                    // The next decision comes 100 to 199 frames later.
                    ActionTimer = CollisionHelper.random.Next(100) + 100;
                    // Picks one of four equally likely actions. 0 is wander, 1 is attack a living
                    // flower, 2 is attack a non-flower object, and 3 is chase a random player.
                    int action = CollisionHelper.random.Next(4);
                    //Become Wanderer
                    if (action == 0)
                    {
                        GoVelocity = CollisionHelper.RandomUnitVector2() * 0.4f;
                        Goal = "wander";
                    }
                    //Become Stealer
                    else if (action == 1)
                    {
                        Goal = "destroy";
                        Target = TargetFlower(engine);
                        // With no living flower, it falls back to a random non-flower object, and
                        // failing that to chasing a random player.
                        if (Target == null)
                        {
                            List<GameObject> notFlowers = NotFlowerList(engine.gameObjectList);
                            if (notFlowers.Count != 0)
                            {
                                Target = notFlowers[CollisionHelper.random.Next(notFlowers.Count)];
                                Goal = "destroy";
                            }
                            else
                            {
                                PlayerTarget = engine.playerList[CollisionHelper.random.Next(engine.playerList.Count)];
                                Goal = "chase";
                            }
                        }

                    }
                    else if (action == 2)
                    {
                        List<GameObject> notFlowers = NotFlowerList(engine.gameObjectList);
                        if (notFlowers.Count != 0) 
                        {
                            Target = notFlowers[CollisionHelper.random.Next(notFlowers.Count)];
                            Goal = "destroy";
                        }
                        else
                        {
                            GoVelocity = CollisionHelper.RandomUnitVector2() * 0.4f;
                            Goal = "wander";
                        }      
                    }
                    else
                    {
                        PlayerTarget = engine.playerList[CollisionHelper.random.Next(engine.playerList.Count)];
                        Goal = "chase";
                    }
                }
                //Behaviour
                //Chaser
                if (Goal == "chase")
                {
                    GoVelocity = PlayerTarget.Position2D - Position2D;
                    // The direction is re-aimed every frame, so the enemy follows a moving player
                    // or target.
                    GoVelocity = CollisionHelper.SafeNormalize(GoVelocity);
                }
                //Destroyer
                if (Goal == "destroy")
                {
                    GoVelocity = Target.Position2D - Position2D;
                    GoVelocity = CollisionHelper.SafeNormalize(GoVelocity);
                    if (CollisionHelper.Overlap(this, Target))
                    {
                        Target.Damage(engine, 100);
                        // Setting ActionTimer to 1 makes next frame's decrement reach 0, so a new
                        // decision follows right after the hit.
                        ActionTimer = 1;
                    }
                }
                //Movement
                Velocity += new Vector3(GoVelocity, 0);
                // This caps ground speed at 4 and keeps the direction and Z. For example, (6, 8)
                // has length 10 and becomes (2.4, 3.2).
                if (Velocity2D.Length() > 4) Velocity = new Vector3(Velocity2D * 4 / Velocity2D.Length(), Velocity.Z);
                //Anti Stuck
                if(CurrentCollision != Vector2.Zero)
                {
                    if (Grounded)
                    {
                        if (CollisionCount < 4)
                        {
                            // On a blocked, grounded frame the enemy jumps, trying at most 4 times
                            // before changing plan.
                            Velocity.Z = 11;
                            CollisionCount++;
                        }
                        else
                        {
                            if ((Goal == "chase" || Goal == "destroy") && engine.gameObjectList.Count != 0)
                            {
                                // This is a limit of 256 world units, compared against the plain
                                // 3D distance. Only a Crate within that range is chosen.
                                float dist = 16 * 16;
                                GameObject target = null;
                                foreach (GameObject go in engine.gameObjectList)
                                {
                                    if (go is Crate)
                                    {
                                        float tempDist = (Position - go.Position).Length();
                                        if (tempDist < dist) { dist = tempDist; target = go; }
                                    }
                                }
                                // With no Crate nearby, any game object can be picked, whatever
                                // its type.
                                if (target == null) Target = engine.gameObjectList[CollisionHelper.random.Next(engine.gameObjectList.Count)];
                                else Target = target;
                                Goal = "destroy";
                            }
                            else
                            {
                                GoVelocity = CollisionHelper.RandomUnitVector2() * 0.4f;
                                Goal = "wander";
                            }
                        }
                    }
                    
                }
                else
                {
                    // A frame with no wall contact resets the jump counter, so the 4 tries count
                    // consecutive blocked frames only.
                    CollisionCount = 0;
                }
            }
            else if (State == "hit")
            {
                // Friction is applied only while Grounded, so the hit state lasts until the enemy
                // has landed and slid to a stop.
                if (Velocity.X == 0 && Velocity.Y == 0) State = "normal";
            }
            else if (State == "dead")
            {
                // A dead enemy drifts away from the first player at speed 2 until its 300-frame
                // countdown runs out.
                Velocity = new Vector3(CollisionHelper.SafeNormalize(Position2D - engine.playerList[0].Position2D) * 2,0);
                ActionTimer--;
                if (ActionTimer <= 0) engine.Destroy(this);
            }
        }
        /// <summary>
        /// Update the enemy
        /// </summary>
        public void Update(Engine engine)
        {
            // Animation runs before movement, so it reads last frame's Grounded. The AI runs after
            // movement and so uses this frame's collision.
            UpdateAnimation(engine);
            CurrentCollision = UpdatePosition(engine,engine.roomWidth,engine.roomHeight);
            UpdateAI(engine);
            // Gravity is applied after the AI, so a jump set to 11 is already 10 when it moves
            // next frame.
            Velocity.Z -= 1;
            if (Grounded)
            {
                CollisionHelper.FrictionX(this, 0.1f);
                CollisionHelper.FrictionY(this, 0.1f);
            }

            PrevPosition = Position;
            PrevCollision = CurrentCollision;
        }
        public void Strike(Vector3 velocity)
        {
            // A dead enemy stays dead, but its velocity is still replaced by the knock.
            if (State != "dead") State = "hit";
            Velocity = velocity;
        }
        public void Damage (Engine engine ,int damage)
        {
            if (Health > 0)
            {
                Fuzz.Bang(engine, Position2D + Size2D / 2 - Vector2.UnitY * Size.Z - new Vector2(16, 16));
                // Damage grows with engine.temperature and is rounded up. For example, 4 damage at
                // temperature 1 gives 4 × 1.5 = 6; at 0.3 it gives 4.6, rounded to 5.
                Health -= (int)Math.Ceiling(damage * (engine.temperature * 0.5 + 1));
                Flash = 50;
                if (Health <= 0)
                {
                    // There is a 1 in 3 chance of dropping a Collectable at the enemy's position.
                    if (CollisionHelper.random.Next(3) == 0) engine.collectList.Add(new Collectable(Position));
                    State = "dead";
                    // The countdown until the dead branch of UpdateAI destroys the enemy.
                    ActionTimer = 300;
                }
            }
        }
        public void CollisionPlayer(Player player)
        {
            if (State == "normal")
            {
                // Only a normal enemy hurts. Each call slows the player and takes 4 health.
                player.MaxSpeed = 1f;
                player.Health -= 4;
            }
        }
        private FlowerPatch TargetFlower(Engine engine)
        {
            List<FlowerPatch> notDead = new List<FlowerPatch>();
            foreach (GameObject go in engine.gameObjectList)
            {
                if (go is FlowerPatch)
                {
                    if (go.Health > 0)notDead.Add((FlowerPatch)go);
                }
            }
            // Returns a random living flower patch, or null when none is left.
            if (notDead.Count > 0) return notDead[CollisionHelper.random.Next(notDead.Count)];
            else return null;
        }
        private List<GameObject> NotFlowerList(List<GameObject> list)
        {
            List<GameObject> notFlowers = new List<GameObject>();
            foreach (GameObject go in list)
            {
                // Health is not checked here, so destroyed non-flower objects stay eligible as
                // targets.
                if (!(go is FlowerPatch)) notFlowers.Add(go);
            }
            return notFlowers;
        }
        public override void Draw(Engine engine)
        {
            // When Flash is 0 the enemy is always drawn. With Flash at 50 and frequency 4, it
            // shows only on 48, 44, 40 and so on, one frame in four.
            if (Flash % FlashFrequency == 0)
            {
                engine.spriteBatch.Draw(engine.texture[Sprite], PositionSprite - engine.camera, MyColor);
                // The head is centred on the body's X and raised by the enemy's height above
                // ground plus its size, then rotated about the texture point (32, 32).
                engine.spriteBatch.Draw(engine.texture[HeadOverride], Position2D + Size2D / 2 - (Position.Z + Size.Z) * Vector2.UnitY - engine.camera, null, Color.White, HeadRotate, new Vector2(32, 32), 1, SpriteEffects.None, 0);
            }
        }
    }
}
