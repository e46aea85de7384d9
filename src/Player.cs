/*
 * The controllable character. Each update moves it with collision, runs retro mode, finds the
 * object it touches, picks up crates, handles enemy contact, refills meters and health, picks an
 * animation, and finally reads input. Because movement runs before input, velocity set by keys
 * takes effect on the next update. The player owns the weapon list with the Cane in slot 0, the
 * unlock lists, and spendable Points alongside a running Score. A constructor flag chooses between
 * two key layouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace lawnDefense
{
    public class Player : DynamicObject
    {
        /// <summary>
        /// Set by UpdatePosition from the Z collision result; jumping requires it.
        /// </summary>
        public bool Grounded;
        /// <summary>
        /// A unit vector along the last axis pressed; it aims keyboard attacks and chooses the
        /// sprite flip.
        /// </summary>
        public Vector2 Direction;
        /// <summary>
        /// Reset to 8 at the start of each enemy-contact pass, so a lowered value lasts at most one
        /// update.
        /// </summary>
        public float MaxSpeed;

        public int Health;

        /// <summary>
        /// Points are spent on upgrades and refills while Score only grows; Reward adds to both.
        /// </summary>
        public int Points;
        public int Score;

        /// <summary>
        /// The last overlapping non-crate game object, cleared every update; the right mouse button
        /// pumps or repairs it.
        /// </summary>
        public GameObject touching;

        public int RetroMeter;

        /// <summary>
        /// Index into Weapons, starting at 1 (WaterBalloon); GetInput wraps and clamps it.
        /// </summary>
        public int MyWeapon;
        public List<Weapon> Weapons;

        public int UnlockCost = 2000;

        //melee meter
        public int MeleeMeter;

        //poof meter
        public int PoofMeter;

        //unlockables
        public List<Unlockable> Unlockables;
        /// <summary>
        /// Holds mixed types, hence object; the first eight are shuffled while the last two stay in
        /// fixed order.
        /// </summary>
        public List<Object> CanUnlock;

        


        Keys kUp, kDown, kLeft, kRight, kJump, kSwitch, kBSwitch, kAttack, kMenu;

        public int AnimationTimer;
        /// <summary>
        /// Frame indexes engine.textureNames; walking cycles between 10 and 11.
        /// </summary>
        public int Frame;
        
        public string State;

        SpriteEffects Flip;
        Color MyColor;
        




        /// <summary>
        /// Countdown in updates between red alarm bursts while health is below 500.
        /// </summary>
        int Beat = 20;

        public Player(Vector3 Position, bool playerOne)
            : base(Position, new Vector3(48, 48, 64), "grandpa")
        {
            Grounded = true;
            Direction = Vector2.UnitY;
            MaxSpeed = 8;

            MyWeapon = 1;
            Weapons = new List<Weapon>();
            Weapons.Add(new Cane());
            Weapons.Add(new WaterBalloon());
            Weapons.Add(new Bees());

            Unlockables = new List<Unlockable>();
            Unlockables.Add(new UnlockableCrate());
            Unlockables.Add(new UnlockablePit());

            CanUnlock = new List<object>();
            CanUnlock.Add(new UnlockableSquirter());
            CanUnlock.Add(new UnlockableSprinkler());
            CanUnlock.Add(new ToyTruck());
            CanUnlock.Add(new UnlockableHose());
            CanUnlock.Add(new StinkBomb());
            CanUnlock.Add(new UnlockableIceMachine());
            CanUnlock.Add(new Laser());
            CanUnlock.Add(new Wind());
            // Only the eight entries added so far are shuffled, so UnlockableBombing and
            // UnlockableRetro always end up as the last two.
            CollisionHelper.ShuffleList(CanUnlock);

            //Special Unlockables
            CanUnlock.Add(new UnlockableBombing());
            CanUnlock.Add(new UnlockableRetro());


            

            Health = 1000;

            Points = 0;
            Score = 0;

            // 200 equals the meter cap at Cane level 1, so the first swing is available at once.
            MeleeMeter = 200;
            // Negative values count up by one per update until zero.
            PoofMeter = 0;
            RetroMeter = 0;

            State = "normal";

            AnimationTimer = 10;
            Frame = 11;
            Flip = SpriteEffects.None;
            MyColor = Color.White;

            if (playerOne == true)
            {
                kUp = Keys.W;
                kDown = Keys.S;
                kLeft = Keys.A;
                kRight = Keys.D;
                kJump = Keys.Space;
                kSwitch = Keys.E;
                kBSwitch = Keys.R;
                kAttack = Keys.LeftShift;
                kMenu = Keys.LeftControl;
            }
            else
            {
                kUp = Keys.Up;
                kDown = Keys.Down;
                kLeft = Keys.Left;
                kRight = Keys.Right;
                kJump = Keys.RightControl;
                kSwitch = Keys.RightShift;
                kBSwitch = Keys.RightAlt;
                kAttack = Keys.Enter;
                kMenu = Keys.End;
            }
        }
        public void Update(Engine engine, KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {
            // Movement uses the velocity GetInput set on the previous update.
            this.UpdatePosition(engine.staticList, engine.roomWidth, engine.roomHeight);
            if (State == "retro")
            {
                RetroMeter--;
                // Every fourth update, it scatters a square particle in the current tint, then
                // picks a new tint at random.
                if (RetroMeter % 4 == 0)
                {
                    engine.fuzzList.Add(new SuperFuzz(100, this.PositionSpriteCenter + CollisionHelper.RandomVector2() * 256, Vector2.Zero, Vector2.Zero, 2f, 0, (float)(CollisionHelper.random.NextDouble() - 0.5) / 64f, Vector2.Zero, this.MyColor, 1f, -0.01f, "square"));

                    int rand = CollisionHelper.random.Next(4);
                    if (rand == 0)
                        MyColor = Color.MediumVioletRed;
                    else if (rand == 1)
                        MyColor = Color.MediumAquamarine;
                    else if (rand == 2)
                        MyColor = Color.White;
                    else if (rand == 3)
                        MyColor = Color.MediumPurple;
                }
                if (Grounded)
                    engine.stress = 1;
                // RetroMode sets the meter to 400, so retro ends after 400 updates; the exact == 0
                // check means it must be decremented only here.
                if (RetroMeter == 0)
                    EndRetroMode();
            }


            // If several objects overlap, the last one in gameObjectList wins; crates are excluded
            // since they are picked up instead.
            touching = null;
            foreach (GameObject o in engine.gameObjectList)
            {
                if (o is Crate == false && CollisionHelper.Overlap(this, o) == true)
                    touching = o;
            }


            foreach (Collectable i in engine.collectList)
                if (CollisionHelper.Overlap(this, i) == true)
                    i.Use(this, engine);


            MaxSpeed = 8;
            // In retro mode, touching an enemy destroys it for 20 points; otherwise the enemy's
            // own CollisionPlayer handles contact.
            foreach (Enemy b in engine.enemyList)
            {
                if (CollisionHelper.Overlap(this, b) == true)
                {
                    if (State == "retro")
                    {
                        engine.Destroy(b);
                        Reward(engine, 20, b.PositionSpriteCenter);
                        engine.fuzzList.Add(new SuperFuzz(100, b.PositionSpriteCenter, CollisionHelper.RandomVector2() * 8 - Vector2.UnitY * 4, Vector2.UnitY * 0.5f, 1f, 0, (float)(CollisionHelper.random.NextDouble() - 0.5) / 32f, Vector2.Zero, 1f, 0f, "pwnd"));
                    }
                    else
                        b.CollisionPlayer(this);
                }
                    
            }
            // The meter refills by one per update up to Weapons[0].Upgrade * 100 + 100; at Cane
            // level 2 the cap is 300.
            if (MeleeMeter < Weapons[0].Upgrade * 100 + 100)
                MeleeMeter++;


            
            if (PoofMeter < 0)
            {
                PoofMeter++;
            }


            // Health regenerates one per update up to 1000. While any flower health remains,
            // anything below 900 jumps straight to 900: health 500 with live flowers becomes 900.
            if (Health < 1000)
                Health++;
            if (Health < 900)
                if (engine.flowerHealth > 0)
                    Health = 900;

            // This is checked every update, so the overlay is reassigned for as long as health
            // stays at zero or below.
            if(Health <= 0)
                engine.myInterface.overlay = new GameOver(engine);

            UpdateAnimation(engine);

            this.GetInput(engine, keyboard, keyboardPrev, mouse, mousePrev);





        }
        public void UpdateAnimation(Engine engine)
        {
            // Only exact left or right directions change the flip; facing up or down keeps the
            // previous flip.
            if (this.Direction == Vector2.UnitX)
                Flip = SpriteEffects.None;
            else if (this.Direction == -Vector2.UnitX)
                Flip = SpriteEffects.FlipHorizontally;

            if (this.Health < 500)
            {
                this.Beat--;
                if (this.Beat < 0)
                {
                    this.Beat = 20;
                    engine.fuzzList.Add(new SuperFuzz(20, this.PositionSpriteCenter - Vector2.UnitY * (this.Size.Z + this.Position.Z), CollisionHelper.RandomVector2() * 4 , -Vector2.UnitY * 0.4f, 0.8f, 0.07f, 0, 0.01f, new Vector2(16, 32), Color.Red, 1f, 0f, "exclaim"));
                }

            }


            if (State == "normal")
            {
                if (this.Velocity != Vector3.Zero)
                {
                    AnimationTimer--;
                    // The timer only runs while moving. The first step takes 10 updates from the
                    // constructor value, then a frame change and step sound follow every 5.
                    if (AnimationTimer == 0)
                    {
                        Frame++;
                        if (Frame > 11)
                            Frame = 10;
                        AnimationTimer = 5;
                        if (Grounded)
                            engine.sound["stepsound"].Play();
                    }
                    Sprite = engine.textureNames[Frame];

                }
                else
                    this.Sprite = "grandpastand";

                // Being airborne overrides both the walking and standing sprites.
                if (!Grounded)
                    Sprite = "grandpajump";
            }
            else if (State == "retro")
            {
                Sprite = "retro";
            }


        }

        

        //METHODS

        public void UpdatePosition(List<WorldObject> staticList, float roomWidth, float roomHeight)
        {
            // Axes are resolved in the order Z (range 0 to 1024), then Y (room height), then X
            // (room width), each limited by the static objects. A Z result of -1 is treated as
            // landing; any other nonzero result stops vertical motion without grounding.
            float[] zMaxMin = CollisionHelper.MaxMinZ(0, 1024, this, staticList);
            int collisionZ = CollisionHelper.MoveObjectZ(zMaxMin[0], zMaxMin[1], this, Velocity);
            if (collisionZ == 0)
                Grounded = false;
            else
            {
                this.Velocity.Z = 0;
                if (collisionZ == -1)
                    Grounded = true;
                else
                    Grounded = false;
            }


            float[] yMaxMin = CollisionHelper.MaxMinY(0, roomHeight, this, staticList);
            int collisionY = CollisionHelper.MoveObjectY(yMaxMin[0], yMaxMin[1], this, Velocity);
            // Velocity is zeroed only on the blocked axis, so sliding along a wall keeps the other
            // component.
            if (collisionY != 0)
                this.Velocity.Y = 0;

            float[] xMaxMin = CollisionHelper.MaxMinX(0, roomWidth, this, staticList);
            int collisionX = CollisionHelper.MoveObjectX(xMaxMin[0], xMaxMin[1], this, Velocity);
            if (collisionX != 0)
                this.Velocity.X = 0;
        }

        public void GetInput(Engine engine, KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {
            #region basicMovement
            // The menu opens on release (key up now, down before), so holding the key does not
            // reopen it.
            if (keyboard.IsKeyUp(kMenu) && keyboardPrev.IsKeyDown(kMenu))
                engine.myInterface.OpenWeaponMenu(this);
            if (keyboard.IsKeyDown(kDown) == true)
            {
                // Speed changes by 2 per update up to MaxSpeed: from rest it reaches 8 after 4
                // updates. Down takes priority over up, and with neither held, friction slows the
                // axis.
                Velocity.Y = Math.Min(Velocity.Y + 2, MaxSpeed);                     
                Direction = Vector2.UnitY;
            }
            else if (keyboard.IsKeyDown(kUp) == true)
            {
                Velocity.Y = Math.Max(Velocity.Y - 2, -MaxSpeed);
                Direction = -Vector2.UnitY;
            }
            else
                CollisionHelper.FrictionY(this, 2);

            if (keyboard.IsKeyDown(kRight) == true)
            {
                Velocity.X = Math.Min(Velocity.X + 2, MaxSpeed);
                Direction = Vector2.UnitX;
            }
            else if (keyboard.IsKeyDown(kLeft) == true)
            {
                Velocity.X = Math.Max(Velocity.X - 2, -MaxSpeed);
                Direction = -Vector2.UnitX;
            }
            else
                CollisionHelper.FrictionX(this, 2);

            // A jump needs a fresh press (not held) while grounded. Retro mode jumps with 24
            // instead of 11 and without the sound.
            if (keyboard.IsKeyDown(kJump) == true && Grounded == true && keyboardPrev.IsKeyDown(kJump) == false)
                if (State == "retro")
                    Velocity.Z = 24;
                else
                {
                    Velocity.Z = 11;
                    engine.sound["jumpsound"].Play();
                }


            // Gravity removes 1 from Z velocity every update; UpdatePosition zeroes it again on
            // landing.
            Velocity.Z--;
            #endregion


            
            // Scrolling down or a fresh E press steps forward with wrap-around: with three
            // weapons, 2 goes to 0. Scrolling up or R steps back, and -1 wraps to the last slot.
            if ((keyboard.IsKeyDown(kSwitch) == true && keyboardPrev.IsKeyDown(kSwitch) == false) || mouse.ScrollWheelValue < mousePrev.ScrollWheelValue)
            {
                MyWeapon++;
                if (MyWeapon == Weapons.Count)
                    MyWeapon = 0;
            }
            else if ((keyboard.IsKeyDown(kBSwitch) == true && keyboardPrev.IsKeyDown(kBSwitch) == false) || mouse.ScrollWheelValue > mousePrev.ScrollWheelValue)
            {
                MyWeapon--;
                if (MyWeapon == -1)
                    MyWeapon = Weapons.Count - 1;
            }
            else if (keyboard.IsKeyDown(Keys.D1) == true)
                MyWeapon = 0;
            else if (keyboard.IsKeyDown(Keys.D2) == true)
                MyWeapon = 1;
            else if (keyboard.IsKeyDown(Keys.D3) == true)
                MyWeapon = 2;
            else if (keyboard.IsKeyDown(Keys.D4) == true)
                MyWeapon = 3;
            else if (keyboard.IsKeyDown(Keys.D5) == true)
                MyWeapon = 4;
            else if (keyboard.IsKeyDown(Keys.D6) == true)
                MyWeapon = 5;


            // Number keys can name slots the player does not own; this clamp pulls them back to
            // the last weapon, so D6 with three weapons selects slot 2.
            if (MyWeapon >= Weapons.Count)
                MyWeapon = Weapons.Count - 1;
            

            // This uses a held right button, not a fresh press, so it acts every update. A Pump
            // fires toward the cursor in world coordinates; any other damaged non-crate object is
            // repaired by 3 per update.
            if (touching != null)
                if (mouse.RightButton == ButtonState.Pressed)
                    if (touching is Pump)
                    {
                        ((Pump)touching).Spew(engine, CollisionHelper.SafeNormalize(new Vector2(mouse.X, mouse.Y) + engine.camera - Position2D));
                    }
                    else if (touching is Crate == false && touching.Health < touching.maxHealth)
                        touching.Repair(engine, 3);


            #region WeaponAttack
            // Keyboard attacks aim along Direction at speed 10 with an upward 8; mouse clicks aim
            // at the cursor offset from the player's centre, adding the camera to convert screen
            // to world coordinates.
            if (Weapons[MyWeapon].Ammo > 0)
            {
                if (keyboard.IsKeyDown(kAttack) && keyboardPrev.IsKeyDown(kAttack) == false)
                    Weapons[MyWeapon].Attack(engine, this, new Vector3(Direction * 10, 8));
                if (mouse.LeftButton == ButtonState.Pressed && mousePrev.LeftButton == ButtonState.Released)
                    Weapons[MyWeapon].Attack(engine, this, CalculateProjectileVelocity(new Vector3(new Vector2(mouse.X, mouse.Y) - this.Position2D - this.Size2D / 2 + engine.camera, 0), 10, -0.5f));
            }
            else
            {
                // Attacking with an empty weapon switches back to the Cane instead of firing.
                if ((keyboard.IsKeyDown(kAttack) && keyboardPrev.IsKeyDown(kAttack) == false) || (mouse.LeftButton == ButtonState.Pressed && mousePrev.LeftButton == ButtonState.Released))
                    MyWeapon = 0;
            }
            #endregion
        }

        /// <summary>
        /// Scales the aim vector to a fixed horizontal speed of 10 and adds the vertical speed for
        /// a lob that falls at 0.5 per update. The speed and gravity arguments are not read.
        /// </summary>
        private Vector3 CalculateProjectileVelocity(Vector3 throwVector, float speed, float gravity)
        {
            Vector3 result = throwVector;

            float d = result.Length();
            // dy is minus the launch height (the player's centre). Standing at Z 0 with height 64
            // gives dy = -32, so a throw of d = 100 gets Z = -32 * 10 / 100 + 2.5 = -0.7.
            float dy = -(Position.Z + Size.Z / 2);
            float g = 0.5f;
            float vi = 10;

            // Vertical speed so a lob from height -dy lands at distance d; for d = 100 at height
            // 0, Z = 0.5 * 100 / 20 = 2.5. A throw at the player's own centre is dropped.
            float verticalSpeed = d == 0 ? 0 : (dy * vi / d + g * d / (2 * vi));
            if (result != Vector3.Zero)
                result.Normalize();
            result *= vi;
            result.Z = verticalSpeed;
            return result;
        }

        /// <summary>
        /// This overload shows the floating number in the default colour; the next one lets the
        /// caller pick the colour.
        /// </summary>
        public void Reward(Engine engine, int reward, Vector2 position)
        {
            Points += reward;
            Score += reward;
            engine.fuzzList.Add(new TextFuzz(position, reward.ToString(), engine.bigFont));
        }
        public void Reward(Engine engine, int reward, Vector2 position, Color myColor)
        {
            Points += reward;
            Score += reward;
            engine.fuzzList.Add(new TextFuzz(position, reward.ToString(), myColor, engine.bigFont));
        }
        public void RetroMode()
        {
            // Retro mode starts at the top of the Z range (1024) used by UpdatePosition and
            // enlarges the body to 256 x 48 x 256 for 400 updates.
            Position.Z = 1024;
            Size = new Vector3(256, 48, 256);
            State = "retro";
            RetroMeter = 400;
            
        }

        public void EndRetroMode()
        {
            // This restores the constructor's size and white tint; the altitude is left for
            // gravity to settle.
            Size = new Vector3(48, 48, 64);
            State = "normal";
            MyColor = Color.White;

        }



        public override void Draw(Engine engine)
        {
            // Draws with the current tint and flip at the sprite position relative to the camera.
            engine.spriteBatch.Draw(engine.texture[this.Sprite], PositionSprite - engine.camera, null, MyColor, 0, Vector2.Zero, 1, Flip, 0);
        }
    }
}
