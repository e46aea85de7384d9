/*
 * Handles each frame's input and drawing for the heads-up display, a shop menu that pauses the
 * engine, a placement mode for items bought from that menu, and a debug level editor. Update reads
 * the current and previous keyboard and mouse states and mostly reacts to key releases (previous
 * down, current up). Draw then renders from the state Update left in shared fields such as
 * weaponMenuPick, spawnPosition, spawnTrue and weaponRotate, so Update is expected to run before
 * Draw each frame. OpenWeaponMenu rebuilds the menu rows from the player's lists, and the row
 * indices Update uses to dispatch a choice depend on that exact layout. ToSpawnMode and
 * SetSpawnInfo switch the open menu into placing a sized, textured object, and CloseWeaponMenu
 * resumes the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using System.IO;


namespace lawnDefense
{
    public class Interface
    {
        #region Variables
        /// <summary>
        /// When true, Update runs UpdateDebug and Draw runs DrawDebug; Up held while Tab is
        /// released flips it.
        /// </summary>
        public bool debug = false;
        private Engine engine;
        /// <summary>
        /// Screen centre used to place the menu; it is recomputed whenever the fullscreen toggle
        /// changes the window size.
        /// </summary>
        private Vector2 centerPosition;
        /// <summary>
        /// Updated each frame in Update and drawn last in Draw, on top of everything else; null
        /// means no overlay.
        /// </summary>
        public Overlay overlay;

        //WeaponMenu
        public bool weaponMenuOpen;
        /// <summary>
        /// False on the frame the menu opens or placement begins, and set true at the end of every
        /// Update while the menu is open, so the click that opened the menu is not also read as a
        /// selection.
        /// </summary>
        public bool weaponMenuWait;
        /// <summary>
        /// Index into weaponMenuItems and weaponMenuDescription; for an unlockable row, index minus
        /// 3 gives its position in the player's Unlockables, which placement mode also relies on.
        /// </summary>
        private int weaponMenuPick;
        /// <summary>
        /// Row texts in display order, rebuilt by OpenWeaponMenu; headers and blank spacers are
        /// rows too.
        /// </summary>
        private List<string> weaponMenuItems;
        /// <summary>
        /// One description per row, at the same index as weaponMenuItems.
        /// </summary>
        private List<string> weaponMenuDescription;
        /// <summary>
        /// Row names drawn in red; matched by name, so every row sharing a listed name turns red.
        /// </summary>
        private List<string> weaponMenuColored;
        /// <summary>
        /// Header and blank rows that keyboard and wheel navigation step over; Draw always shows
        /// them at full opacity.
        /// </summary>
        private List<string> weaponMenuUnselectables;
        /// <summary>
        /// Row name to description text, loaded once from descriptionText.txt.
        /// </summary>
        private Dictionary<string, string> descriptionDictionary;

        //Debug Menu
        private List<string> debugMenuItems;
        /// <summary>
        /// 0 places blocks, 1 places tiles, 2 spawns enemies and 3 places flower patches, in the
        /// order of debugMenuItems.
        /// </summary>
        private int debugMenuPick;
        /// <summary>
        /// Index into engine.textureNames, kept between 0 and Count - 1 by UpdateDebug.
        /// </summary>
        private int debugCurrentTexture;
        /// <summary>
        /// True only while M is held with the block or tile choice selected.
        /// </summary>
        private bool debugShowPreview;

        //Spawn Mode
        private bool spawnMode = false;
        /// <summary>
        /// Texture, size and vertical draw offset of the object being placed; set through
        /// SetSpawnInfo.
        /// </summary>
        private string spawnTexture = "block";
        private float spawnDisplace = 0;
        private Vector3 spawnSize = new Vector3(64, 64, 32);
        /// <summary>
        /// World position snapped to a 64-pixel grid, with Z from the static objects below it;
        /// shared by placement mode and the debug editor.
        /// </summary>
        private Vector3 spawnPosition = Vector3.Zero;
        /// <summary>
        /// Whether the current spawnPosition is a valid spot; it picks the yellow or red outline in
        /// Draw and gates the placement click.
        /// </summary>
        private bool spawnTrue = false;

        //Weapon Display
        private double weaponRotate = 0;
        /// <summary>
        /// Rotation of the cursor sprite, advanced by engine.stress / 10 each frame, so a higher
        /// stress spins it faster.
        /// </summary>
        private float cursorSpin = 0;

        /// <summary>
        /// Displayed score and cash; they trail the player's real values by at most 5 per frame.
        /// </summary>
        public int showScore = 0;
        public int showPoints = 0;
        /// <summary>
        /// The menu is 700 by 500 pixels and centred; choiceLength is the width of the left column
        /// of row names and of its mouse hit area.
        /// </summary>
        private Vector2 menuSize = new Vector2(700, 500);
        private int choiceLength = 220;
        #endregion

        public Interface(Engine engine)
        {
            this.engine = engine;
            // The game starts with a Cutscene overlay built from cutsceneText.txt.
            overlay = new Cutscene(engine, "cutsceneText.txt");
            centerPosition = new Vector2(engine.windowWidth / 2, engine.windowHeight / 2);
            weaponMenuPick = 1;
            weaponMenuItems = new List<string>();
            weaponMenuColored = new List<string>();
            weaponMenuDescription = new List<string>();
            // StreamReader throws if the file is missing, so constructing Interface needs
            // Content/text/descriptionText.txt to exist.
            descriptionDictionary = LoadDictionary("descriptionText.txt");
            // The empty string matches the blank spacer rows that OpenWeaponMenu inserts between
            // sections.
            weaponMenuUnselectables = new List<string>(); 
            weaponMenuUnselectables.Add("> Buy");
            weaponMenuUnselectables.Add("> Ammo/Upgrade");
            weaponMenuUnselectables.Add("> Unlock");
            weaponMenuUnselectables.Add("");

            debugCurrentTexture = 0;
            debugMenuItems = new List<string>();
            debugMenuItems.Add("Make Blocks (O/P/MouseWheel toggle texture)");
            debugMenuItems.Add("Make Tiles (O/P/MouseWheel toggle texture)");
            debugMenuItems.Add("Spawn Enemies! (K/L to change mode, M to use, J + U LOAD, H + I SAVE)");
            debugMenuItems.Add("Spawn Flowers!");
            // The debug selector starts on enemy spawning.
            debugMenuPick = 2;
        }

        public void Update(KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {
            cursorSpin += engine.stress / 10;
            // WrapAngle keeps the value between -π and π, so it cannot grow without limit.
            cursorSpin = MathHelper.WrapAngle(cursorSpin);

            #region Debug
            // Runs before the toggle below, so a toggle first takes effect on the next frame.
            if (debug) UpdateDebug(keyboard, keyboardPrev, mouse, mousePrev);

            if (keyboard.IsKeyDown(Keys.Up) && keyboard.IsKeyUp(Keys.Tab) && keyboardPrev.IsKeyDown(Keys.Tab)) debug = !debug;
            #endregion

            // Releasing V mutes the music if it is audible at any volume, and sets it back to full
            // volume (1) only if it is exactly 0.
            if (keyboardPrev.IsKeyDown(Keys.V) && keyboard.IsKeyUp(Keys.V))
            {
                if (engine.mainMusic != null)
                {
                    if (engine.mainMusic.Volume == 0) engine.mainMusic.Volume = 1;
                    else engine.mainMusic.Volume = 0;
                }
            }

            // Releasing B while Up is held toggles fullscreen; leaving fullscreen restores a fixed
            // 1024x768 window, and entering it uses the desktop's current display mode.
            if (keyboard.IsKeyDown(Keys.Up) && keyboardPrev.IsKeyDown(Keys.B) && keyboard.IsKeyUp(Keys.B))
            {
                if (engine.graphics.IsFullScreen)
                {
                    engine.windowWidth = 1024;
                    engine.windowHeight = 768;
                    engine.graphics.PreferredBackBufferWidth = engine.windowWidth;
                    engine.graphics.PreferredBackBufferHeight = engine.windowHeight;
                    engine.graphics.IsFullScreen = false;
                    engine.graphics.ApplyChanges();
                    // The menu position comes from centerPosition, so it has to be recomputed
                    // after the size change.
                    centerPosition = new Vector2(engine.windowWidth / 2, engine.windowHeight / 2);
                }
                else
                {
                    engine.windowHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
                    engine.windowWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
                    engine.graphics.PreferredBackBufferWidth = engine.windowWidth;
                    engine.graphics.PreferredBackBufferHeight = engine.windowHeight;
                    engine.graphics.IsFullScreen = true;
                    engine.graphics.ApplyChanges();
                    centerPosition = new Vector2(engine.windowWidth / 2, engine.windowHeight / 2);
                }
            }

            // The overlay gets input before the menu logic below, and the menu is ignored while
            // the overlay is an Exit.
            if (overlay != null) overlay.Update(keyboard, keyboardPrev, mouse, mousePrev);

            // The menu fields are single fields on this class, so every player in the list reads
            // and writes the same menu state.
            foreach (Player p in engine.playerList)
            {
                #region Controls
                // The shown values move up to 5 per frame toward the real ones.
                if (showPoints != p.Points) showPoints += Math.Clamp(p.Points - showPoints, -5, 5);
                if (showScore != p.Score) showScore += Math.Clamp(p.Score - showScore, -5, 5);
                // Target wheel angle for the selected weapon: with 4 weapons and MyWeapon 1 it is
                // 1/4 of 2π, or π/2.
                float jump = (float)p.MyWeapon / (float)p.Weapons.Count * ((float)Math.PI * 2);
                // Eases a quarter of the remaining distance each frame toward whichever copy of
                // the target JumpTo finds nearer around the circle. From 6.0 toward 0.3, JumpTo
                // returns 0.3 + 2π ≈ 6.583, so the angle becomes 6.0 + 0.583 / 4 ≈ 6.146 instead
                // of swinging back through π.
                weaponRotate += (JumpTo((float)weaponRotate, jump, (float)Math.PI * 2) - weaponRotate) / 4;
                // Brings the angle back into 0..2π after easing past either end.
                if (weaponRotate > (float)Math.PI * 2) weaponRotate -= (float)Math.PI * 2;
                if (weaponRotate < 0) weaponRotate += (float)Math.PI * 2;
                if (weaponMenuOpen && !(overlay is Exit))
                {
                    if (spawnMode)
                    {
                        spawnTrue = true;
                        // Mouse screen coordinates plus the camera give world coordinates; Z
                        // starts at 640 as the top of the height probe.
                        spawnPosition = new Vector3(mouse.X, mouse.Y, 640) + new Vector3(engine.camera, 0);
                        // Floor snaps to the grid cell containing the point, so X 130 becomes 128
                        // and X -10 becomes -64.
                        spawnPosition.X = (float)Math.Floor(spawnPosition.X / 64) * 64;
                        spawnPosition.Y = (float)Math.Floor(spawnPosition.Y / 64) * 64;
                        // Z is set to the first value CollisionHelper.MaxMinZ returns for a probe
                        // of the placed object's size, between heights 0 and 640, against the
                        // static objects.
                        float[] maxMin = CollisionHelper.MaxMinZ(0, 640, new WorldObject(spawnPosition, spawnSize, spawnTexture), engine.staticList);
                        spawnPosition.Z = maxMin[0];

                        // A crate may sit on top of other objects but must not overlap a player;
                        // any other unlockable is valid only where its Z stays 0.
                        if (p.Unlockables[weaponMenuPick - 3] is UnlockableCrate)
                        {
                            foreach (Player pl in engine.playerList)
                            {
                                if (CollisionHelper.InBoxOverlap(pl, spawnPosition, spawnSize)) spawnTrue = false;
                            }
                        }
                        else
                        {
                            if (spawnPosition.Z != 0) spawnTrue = false;
                        }
                        // Any overlapping enemy, or any non-crate game object, also makes the spot
                        // invalid; crates are skipped, so placed crates can overlap each other.
                        foreach (Enemy e in engine.enemyList)
                        {
                            if (CollisionHelper.InBoxOverlap(e, spawnPosition, spawnSize)) spawnTrue = false;
                        }
                        foreach (GameObject g in engine.gameObjectList)
                        {
                            if (!(g is Crate))
                            {
                                if (CollisionHelper.InBoxOverlap(g, spawnPosition, spawnSize)) spawnTrue = false;
                            }
                        }

                        // Releasing Space cancels placement: the item's Cost is added back to
                        // Points and the menu is rebuilt, which also turns spawnMode off.
                        if (keyboardPrev.IsKeyDown(Keys.Space) && keyboard.IsKeyUp(Keys.Space))
                        {
                            p.Points += p.Unlockables[weaponMenuPick - 3].Cost;
                            OpenWeaponMenu(p);
                        }

                        // A click or an Enter release places the item, only on a valid spot and
                        // not on the frame that entered placement.
                        if (spawnTrue && weaponMenuWait && (mouse.LeftButton == ButtonState.Pressed && mousePrev.LeftButton == ButtonState.Released ||
                            (keyboardPrev.IsKeyDown(Keys.Enter) && keyboard.IsKeyUp(Keys.Enter))))
                        {
                            // Spawns the item picked in the menu, since weaponMenuPick - 3 is its
                            // index in Unlockables.
                            p.Unlockables[weaponMenuPick - 3].Spawn(engine, spawnPosition);
                            if (p.Unlockables[weaponMenuPick - 3] is UnlockableCrate)
                            {
                                // After a crate is placed, another one is started at once while
                                // the player can still afford it, with a notice showing the cash
                                // left; otherwise, or for any other item, the menu reopens.
                                if (p.Points >= p.Unlockables[weaponMenuPick - 3].Cost)
                                {
                                    p.Unlockables[weaponMenuPick - 3].Use(engine, this, p);
                                    overlay = new Notice(engine, "Remaining Cash: $" + p.Points.ToString() + "\nPress Space to return to the menu.", 100, new Vector2(-200, -200));
                                }
                                else OpenWeaponMenu(p);
                            }
                            else
                            {
                                OpenWeaponMenu(p);
                            }
                        }
                    }
                    else
                    {
                        // Scrolling down or releasing S moves +1 unless on the last row, and
                        // scrolling up or releasing W moves -1 unless on row 0; when both happen
                        // in one frame, the upward move wins because it is assigned last.
                        int dir = 0;
                        if (mouse.ScrollWheelValue < mousePrev.ScrollWheelValue ||
                            (keyboardPrev.IsKeyDown(Keys.S) && keyboard.IsKeyUp(Keys.S)))
                        {
                            if (weaponMenuPick < weaponMenuItems.Count - 1) dir = 1;
                        }
                        if (mouse.ScrollWheelValue > mousePrev.ScrollWheelValue ||
                            (keyboardPrev.IsKeyDown(Keys.W) && keyboard.IsKeyUp(Keys.W)))
                        {
                            if (weaponMenuPick > 0) dir = -1;
                        }

                        if (dir != 0)
                        {
                            weaponMenuPick += dir;
                            // Keeps stepping the same way past header and blank rows: going down
                            // from Close (0) skips the blank row 1 and "> Buy" at 2 and lands on
                            // the first unlockable at 3.
                            while (weaponMenuUnselectables.Contains(weaponMenuItems[weaponMenuPick]))
                            {
                                weaponMenuPick += Math.Sign(dir);
                            }
                        }
                        // Releasing Left Control closes the menu, but not on the frame it opened.
                        if ((keyboardPrev.IsKeyDown(Keys.LeftControl) && keyboard.IsKeyUp(Keys.LeftControl)) && weaponMenuWait)
                        {
                            CloseWeaponMenu();
                        }

                        // Top-left corner of the centred menu; in a 1024x768 window that is (512 -
                        // 350, 384 - 250) = (162, 134).
                        Vector2 topLeft = new Vector2(centerPosition.X - menuSize.X / 2, centerPosition.Y - menuSize.Y / 2);

                        //Mouse Control
                        for (int i = 0; i < weaponMenuItems.Count; i++)
                        {
                            // Hovering selects row i when the cursor is strictly inside the name
                            // column and between 25 + 20i and 45 + 20i pixels below the menu top,
                            // matching where Draw writes the rows. Hover overrides the keyboard
                            // choice every frame the cursor is over a row.
                            if ((mouse.X > (int)topLeft.X + 20) && (mouse.X < (int)topLeft.X + 20 + choiceLength))
                            {
                                if ((mouse.Y > (int)topLeft.Y + 25 + 20 * i) && (mouse.Y < (int)topLeft.Y + 45 + 20 * i))
                                {
                                    weaponMenuPick = i;
                                }
                            }
                        }

                        // A fresh left click, which is ignored on the frame the menu opened, or
                        // any Enter release, activates the current row.
                        if ((weaponMenuWait && mouse.LeftButton == ButtonState.Pressed && mousePrev.LeftButton == ButtonState.Released) ||
                            (keyboardPrev.IsKeyDown(Keys.Enter) && keyboard.IsKeyUp(Keys.Enter)))
                        {
                            // The row ranges follow OpenWeaponMenu's layout. With 2 unlockables
                            // and 3 weapons, the unlockables are rows 3-4, the weapons are rows
                            // 7-9, and "Get New Item" is row 12 (7 + 2 + 3).
                            if (weaponMenuPick == 0)
                            {
                                CloseWeaponMenu();
                            }
                            else if (weaponMenuPick > 2 && weaponMenuPick <= p.Unlockables.Count + 2)
                            {
                                // Using an unlockable does not rebuild the menu here.
                                p.Unlockables[weaponMenuPick - 3].Use(engine, this, p);
                            }
                            else if (weaponMenuPick > p.Unlockables.Count + 4 && weaponMenuPick <= p.Unlockables.Count + 4 + p.Weapons.Count)
                            {
                                // Uses the weapon entry, then rebuilds the menu so costs, red
                                // marks and the detail panel reflect the new cash and ammo.
                                p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].Use(engine, p);
                                OpenWeaponMenu(p);
                            }
                            else if (weaponMenuPick == 7 + p.Unlockables.Count + p.Weapons.Count)
                            {
                                // Buys the first pending unlock, adding it to Unlockables if it is
                                // an Unlockable and otherwise casting it to Weapon; if cash is
                                // short, nothing happens.
                                if (p.Points >= p.UnlockCost)
                                {
                                    p.Points -= p.UnlockCost;
                                    if (p.CanUnlock[0] is Unlockable) p.Unlockables.Add((Unlockable)p.CanUnlock[0]);
                                    else p.Weapons.Add((Weapon)p.CanUnlock[0]);
                                    p.CanUnlock.RemoveAt(0);
                                    OpenWeaponMenu(p);
                                }
                            }
                        }
                    }

                    // Set at the end of every open-menu frame, so wait-gated input counts from the
                    // next frame on.
                    weaponMenuWait = true;
                }
                #endregion
            }
        }
        /// <summary>
        /// Draws in a fixed order: enemy edge markers, debug text, the low-health tint, then either
        /// the menu or the HUD, then the cursor, with the overlay last on top.
        /// </summary>
        public void Draw()
        {
            //Draw Enemy Health.
            if (engine.enemyList.Count < 6)
            {
                // Off-screen markers are drawn only while there are fewer than 6 enemies, and only
                // for living ones.
                foreach (Enemy e in engine.enemyList)
                {
                    if (e.Health > 0)
                    {
                        // An enemy counts as off-screen once its position is more than 64 pixels
                        // outside the view.
                        if ((e.Position.X < engine.camera.X - 64) || 
                            (e.Position.X > engine.camera.X + engine.windowWidth + 64) || 
                            (e.Position.Y < engine.camera.Y - 64) || 
                            (e.Position.Y > engine.camera.Y + engine.windowHeight + 64))
                        {
                            
                            // Clamps the enemy's screen position to 64 pixels inside every edge,
                            // so its head marker sits on the border nearest to it.
                            float x = MathHelper.Max(MathHelper.Min(engine.windowWidth - 64, e.Position.X - e.Size.X / 2 - engine.camera.X), 64);
                            float y = MathHelper.Max(MathHelper.Min(engine.windowHeight - 64, e.Position.Y - e.Size.Y / 2 - engine.camera.Y), 64);

                            engine.spriteBatch.Draw(engine.texture[e.HeadOverride], new Vector2(x, y), null, new Color(Color.White, 0.7f), e.HeadRotate, new Vector2(32, 32), 1f, SpriteEffects.None, 0f);
                        }
                    }
                }
            }

            if (debug) DrawDebug();

            foreach (Player p in engine.playerList)
            {
                // A red tint appears only once flowerHealth is 0 and the player's health is under
                // 400; opacity is (400 - health) / 400 × 0.6, so health 100 gives 0.45 and health
                // 0 gives the maximum 0.6.
                if (engine.flowerHealth == 0)
                {
                    if (p.Health < 400)
                    {
                        float opacity = ((400 - p.Health) / 400f) * 0.6f;
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(0, 0, engine.windowWidth, engine.windowHeight), new Color(Color.Red, opacity));
                    }
                }

                if (weaponMenuOpen)
                {
                    if (spawnMode)
                    {
                        // The ghost sprite is raised on screen by its Z and by spawnDisplace; the
                        // outline marks the footprint at ground level, in yellow when valid and
                        // red otherwise.
                        engine.spriteBatch.Draw(engine.texture[spawnTexture], new Vector2(spawnPosition.X, spawnPosition.Y - spawnPosition.Z - spawnDisplace) - engine.camera, new Color(Color.White, 0.5f));
                        if (spawnTrue) engine.spriteBatch.Draw(engine.texture["box"], new Rectangle((int)(spawnPosition.X - engine.camera.X), (int)(spawnPosition.Y - engine.camera.Y), (int)spawnSize.X, (int)spawnSize.Y), Color.Yellow);
                        else engine.spriteBatch.Draw(engine.texture["box"], new Rectangle((int)(spawnPosition.X - engine.camera.X), (int)(spawnPosition.Y - engine.camera.Y), (int)spawnSize.X, (int)spawnSize.Y), Color.Red);
                    }
                    else
                    {
                        // Three half-transparent panels: the whole menu, the 220-pixel name
                        // column, and the detail column, which is 700 - 220 - 60 = 420 pixels wide
                        // so that it ends 20 pixels inside the right edge.
                        Vector2 topLeft = new Vector2(centerPosition.X - menuSize.X / 2, centerPosition.Y - menuSize.Y / 2);
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle((int)topLeft.X, (int)topLeft.Y, (int)menuSize.X, (int)menuSize.Y), new Color(Color.Black, 0.5f));
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle((int)topLeft.X + 20, (int)topLeft.Y + 20, choiceLength, (int)menuSize.Y - 40), new Color(Color.Black, 0.5f));
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle((int)topLeft.X + 40 + choiceLength, (int)topLeft.Y + 20, (int)menuSize.X - choiceLength - 60, (int)menuSize.Y - 40), new Color(Color.Black, 0.5f));



                        string toDraw = "";
                        // Weapon rows show the upgrade price until Upgrade reaches 3; after that,
                        // the ammo price shows only when ammo is below MaxAmmo.
                        if (weaponMenuPick > 4 + p.Unlockables.Count && weaponMenuPick <= p.Unlockables.Count + 4 + p.Weapons.Count)
                        {
                            toDraw = "--- " + p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].Name + " ---\n";
                            if (p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].Upgrade < 3)
                                toDraw += "> Buy Upgrade and Fill Ammo: $" + p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].UpgradeCost.ToString() + "\n\n";
                            else
                                if (p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].Ammo < p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].MaxAmmo)
                                    toDraw += "> Buy Ammo: $" + p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].Cost.ToString() + "\n\n";

                            toDraw += "- Ammo: " + p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].Ammo.ToString() + "/" + p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].MaxAmmo.ToString() + "\n";
                            toDraw += p.Weapons[weaponMenuPick - 5 - p.Unlockables.Count].Stats();
                        }
                        else
                        {
                            // Any other row shows the player's cash and health, with health as a
                            // share of 1000: health 735 shows 74%.
                            toDraw = "--- Your Condition ---\n";
                            toDraw += "- Cash: $" + p.Points.ToString() + "\n";
                            toDraw += "- Health: " + Math.Round((p.Health / 1000f) * 100).ToString() + "%";
                        }

                        engine.spriteBatch.DrawString(engine.mainFont, toDraw, topLeft + new Vector2(50 + choiceLength, 25), Color.White);
                        // The description is placed 10 pixels below the measured height of the
                        // detail text, so the two never overlap.
                        Vector2 size = engine.mainFont.MeasureString(toDraw);
                        engine.spriteBatch.DrawString(engine.smallFont, weaponMenuDescription[weaponMenuPick], topLeft + new Vector2(50 + choiceLength, 35 + size.Y), new Color(255f, 255f, 255f, 1f));

                        for (int i = 0; i < weaponMenuItems.Count; i++)
                        {
                            Color drawc = Color.White;
                            // Red marks an item that is unaffordable or has nothing left to buy;
                            // the selected row and headers are drawn at full opacity and the
                            // others at 0.3.
                            if (weaponMenuColored.Contains(weaponMenuItems[i]))
                            {
                                drawc = Color.Red;
                            }


                            if ((i == weaponMenuPick) || weaponMenuUnselectables.Contains(weaponMenuItems[i]))
                                engine.spriteBatch.DrawString(engine.mainFont, weaponMenuItems[i], topLeft + new Vector2(30, 25 + 20 * i), new Color(drawc, 1f));
                            else
                                engine.spriteBatch.DrawString(engine.mainFont, weaponMenuItems[i], topLeft + new Vector2(30, 25 + 20 * i), new Color(drawc, 0.3f));
                        }
                    }
                }
                else
                {
                    //Weapon selector icons
                    engine.spriteBatch.Draw(engine.texture["sketchcircle"], new Vector2(engine.windowWidth - 202 - 32, engine.windowHeight - 128 - 32), Color.White);
                    // The wheel's centre shows the current weapon's ammo count, centred by
                    // subtracting half its measured size.
                    Vector2 ammosize = engine.bigFont.MeasureString(p.Weapons[p.MyWeapon].Ammo.ToString());
                    engine.spriteBatch.DrawString(engine.bigFont, p.Weapons[p.MyWeapon].Ammo.ToString(), new Vector2(engine.windowWidth - 202, engine.windowHeight - 128) - ammosize / 2, Color.White);
                    for (int i = 0; i < p.Weapons.Count; i++)
                    {
                        // Icons sit on a radius-96 circle centred on the right screen edge, 128
                        // pixels above the bottom. Once weaponRotate has settled on the selected
                        // weapon's target, its angle is -π, so the selected icon lands at the
                        // leftmost, fully visible point.
                        Vector2 position = new Vector2(
                            (float)Math.Cos(weaponRotate - (float)i * ((float)Math.PI * 2) / p.Weapons.Count - (float)Math.PI) * 96,
                            (float)Math.Sin(weaponRotate - (float)i * ((float)Math.PI * 2) / p.Weapons.Count - (float)Math.PI) * 96) + new Vector2(engine.windowWidth, engine.windowHeight - 128);



                        // Icons shrink with their distance around the ring: with 4 weapons, the
                        // selected one gets scale 1.4, its neighbours 0.9 and the opposite one
                        // 0.4.
                        float scale = 1.4f - ((float)DistanceWrap(p.MyWeapon, i, p.Weapons.Count) / (p.Weapons.Count / 2f));
                        engine.spriteBatch.Draw(engine.texture[p.Weapons[i].Icon], position, null, Color.White, 0, new Vector2(32, 32), scale, SpriteEffects.None, 0f);
                    }

                    // A negative meter value shows a recharge bar under the cursor that fills as
                    // the value climbs from -50 to 0; at -25 it is 24 of 48 pixels.
                    if (p.MeleeMeter < 0)
                    {
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.mouse.X - 28, engine.mouse.Y + 26, 56, 24), new Color(Color.Black, 0.5f));
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.mouse.X - 24, engine.mouse.Y + 30, 48, 16), new Color(Color.Black, 0.5f));
                        int meterP = (int)(48 * ((50 + p.MeleeMeter) / 50d));
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.mouse.X - 24, engine.mouse.Y + 30, meterP, 16), Color.Red);
                    }

                    // The same kind of bar above the cursor for a range of -40 to 0; at -10 it is
                    // 36 of 48 pixels.
                    if (p.PoofMeter < 0)
                    {
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.mouse.X - 28, engine.mouse.Y - 52, 56, 24), new Color(Color.Black, 0.5f));
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.mouse.X - 24, engine.mouse.Y - 48, 48, 16), new Color(Color.Black, 0.5f));
                        int meterP = (int)(48 * ((40 + p.PoofMeter) / 40d));
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.mouse.X - 24, engine.mouse.Y - 48, meterP, 16), Color.Cyan);
                    }

                    //Health box
                    engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.windowWidth - 256 - 8 - 32, 24, 272, 64), new Color(Color.Black, 0.5f));
                    // The player's health bar is 256 × health / 1000 pixels wide, so health 500
                    // fills 128 pixels, and its colour moves from red toward pink as health rises.
                    engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.windowWidth - 256 - 32, 32, 256, 48), new Color(Color.Black, 0.5f));
                    int health = (int)(256 * (p.Health / 1000d));
                    engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.windowWidth - 256 - 32, 32, health, 24), Color.Lerp(Color.Red, Color.Pink, p.Health / 1000f));

                    // A flower maximum of 0 would divide by zero, so the flower bar is then drawn
                    // empty.
                    int healthF;
                    if (engine.maxFlowerHealth != 0)
                        healthF = (int)(((float)engine.flowerHealth / (float)engine.maxFlowerHealth) * 256);
                    else
                        healthF = 0;

                    engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(engine.windowWidth - 256 - 32, 56, healthF, 24), Color.Lerp(Color.Red, Color.LimeGreen, (float)engine.flowerHealth / (float)engine.maxFlowerHealth));

                    // Cash and score use the eased display values, while the high score is read
                    // directly from the engine.
                    engine.spriteBatch.DrawString(engine.bigFont, "$" + showPoints.ToString(), new Vector2(engine.windowWidth - 280, 28), Color.White);
                    engine.spriteBatch.DrawString(engine.mainFont, "SCORE: " + showScore.ToString(), new Vector2(engine.windowWidth - 280, 94), new Color(Color.White, 0.6f));
                    engine.spriteBatch.DrawString(engine.mainFont, "HIGHSCORE: " + engine.highScore.ToString(), new Vector2(engine.windowWidth - 280, 112), new Color(Color.White, 0.6f));

                    // While the player touches something, a small bar above the player's head
                    // shows its health as a fraction of its maxHealth.
                    if (p.touching != null)
                    {
                        Vector2 c = new Vector2(p.Position.X + p.Size.X / 2, p.Position.Y - p.Position.Z - p.Size.Z) - engine.camera;
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle((int)c.X - 36, (int)c.Y - 4, 72, 22), new Color(Color.Black, 0.5f));
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle((int)c.X - 32, (int)c.Y, 64, 14), new Color(Color.Black, 0.5f));

                        float f = (float)p.touching.Health / (float)p.touching.maxHealth;
                        engine.spriteBatch.Draw(engine.texture["square"], new Rectangle((int)c.X - 32, (int)c.Y, (int)(64 * f), 14), Color.Lerp(Color.Red, Color.LimeGreen, f));
                    }
                }
            }

            //Draw Cursor
            engine.spriteBatch.Draw(engine.texture["cursor"], new Vector2(engine.mouse.X, engine.mouse.Y), null, Color.Lerp(Color.Red, Color.White, engine.playerList[0].Health / 1000f), cursorSpin, new Vector2(24, 24), 1f, SpriteEffects.None, 0f);

            // The overlay is drawn after the cursor, which is tinted by the first player's health
            // alone.
            if (overlay != null) overlay.Draw();
        }
        #region WeaponMenu
        /// <summary>
        /// Rebuilds every row of the menu for this player and pauses the engine; a later Update
        /// reads the rows and their indices, so anything that changes the player's lists or cash
        /// has to call this again to keep them in step.
        /// </summary>
        public void OpenWeaponMenu(Player player)
        {
            // Opening always leaves placement mode, which is how cancelling or finishing a
            // placement returns to the list.
            spawnMode = false;
            weaponMenuOpen = true;
            engine.pause = true;
            weaponMenuWait = false;

            weaponMenuItems.Clear();
            weaponMenuColored.Clear();
            weaponMenuDescription.Clear();

            // The fixed top rows are Close (0), a blank row (1) and the "> Buy" header (2), which
            // is why unlockables start at index 3.
            weaponMenuItems.Add("Close");
            weaponMenuItems.Add("");
            weaponMenuItems.Add("> Buy");
            for (int i = 0; i < player.Unlockables.Count; i++)
            {
                weaponMenuItems.Add(player.Unlockables[i].Name);
                if (player.Unlockables[i].Cost > player.Points)
                {
                    weaponMenuColored.Add(player.Unlockables[i].Name);

                }
            }

            // The weapon section adds a blank row and a header, so with U unlockables the weapons
            // start at index U + 5.
            weaponMenuItems.Add("");
            weaponMenuItems.Add("> Ammo/Upgrade");
            for (int i = 0; i < player.Weapons.Count; i++)
            {
                // A weapon with full ammo is red when its upgrade is unaffordable or when it is
                // already at upgrade 3, since then there is nothing to buy; a weapon missing ammo
                // is red only when its ammo Cost exceeds the cash.
                weaponMenuItems.Add(player.Weapons[i].Name);
                //If you don't need ammo
                if (player.Weapons[i].Ammo == player.Weapons[i].MaxAmmo)
                {
                    //Need an upgrade
                    if (player.Weapons[i].Upgrade < 3)
                    {
                        if (player.Weapons[i].UpgradeCost > player.Points)
                        {
                            weaponMenuColored.Add(player.Weapons[i].Name);

                        }
                    }
                    else weaponMenuColored.Add(player.Weapons[i].Name);
                }
                else
                {
                    if (player.Weapons[i].Cost > player.Points)
                    {
                        weaponMenuColored.Add(player.Weapons[i].Name);
                    }
                }
            }

            // The unlock rows exist only while there is something to unlock, which keeps the "Get
            // New Item" index check in Update tied to a real row.
            if (player.CanUnlock.Count > 0)
            {
                weaponMenuItems.Add("");
                weaponMenuItems.Add("> Unlock");
                weaponMenuItems.Add("Get New Item");
                if (player.UnlockCost > player.Points)
                {
                    weaponMenuColored.Add("Get New Item");
                }
            }

            // The previous pick is kept between openings, but it is clamped when the list has
            // become shorter.
            if (weaponMenuPick > weaponMenuItems.Count - 1) weaponMenuPick = weaponMenuItems.Count - 1;
            // Builds descriptions in the same order as the rows; rows without an entry, including
            // blanks, get an empty string so the two lists always have the same length.
            foreach (string s in weaponMenuItems)
            {
                if (descriptionDictionary.ContainsKey(s))
                    weaponMenuDescription.Add(descriptionDictionary[s]);
                else
                    weaponMenuDescription.Add("");
            }
        }
        /// <summary>
        /// Does not reset spawnMode; only OpenWeaponMenu does that.
        /// </summary>
        public void CloseWeaponMenu()
        {
            weaponMenuOpen = false;
            engine.pause = false;
        }

        /// <summary>
        /// spawnSize is used both for the outline drawn in Draw and for the overlap and height
        /// tests, while spawnDisplace only shifts the ghost sprite.
        /// </summary>
        public void SetSpawnInfo(Vector3 spawnSize, float spawnDisplace, string spawnTexture)
        {
            this.spawnSize = spawnSize;
            this.spawnDisplace = spawnDisplace;
            this.spawnTexture = spawnTexture;
        }

        /// <summary>
        /// Clearing weaponMenuWait stops the same click that chose the item from placing it on this
        /// frame.
        /// </summary>
        public void ToSpawnMode()
        {
            weaponMenuWait = false;
            spawnMode = true;
        }
        #endregion
        #region Debug
        /// <summary>
        /// Debug-only editing keys; every action fires on a key release, and saving, loading and
        /// resetting also need a second key held down.
        /// </summary>
        private void UpdateDebug(KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {

            // Scrolling up or releasing O selects the previous texture, and scrolling down or
            // releasing P the next one, with no wrap-around at either end.
            if (mouse.ScrollWheelValue > mousePrev.ScrollWheelValue || (keyboardPrev.IsKeyDown(Keys.O) && keyboard.IsKeyUp(Keys.O)))
            {
                if (debugCurrentTexture > 0) debugCurrentTexture--;
            }
            if (mouse.ScrollWheelValue < mousePrev.ScrollWheelValue || (keyboardPrev.IsKeyDown(Keys.P) && keyboard.IsKeyUp(Keys.P)))
            {
                if (debugCurrentTexture < engine.textureNames.Count - 1) debugCurrentTexture++;
            }
            //Change the selector.
            if (keyboardPrev.IsKeyDown(Keys.K) && keyboard.IsKeyUp(Keys.K))
            {
                // K moves the selector down the list and L moves it up.
                if (debugMenuPick < debugMenuItems.Count - 1)
                    debugMenuPick++;
            }
            if (keyboardPrev.IsKeyDown(Keys.L) && keyboard.IsKeyUp(Keys.L))
            {
                if (debugMenuPick > 0)
                    debugMenuPick--;
            }

            //Show a preview?
            if (keyboardPrev.IsKeyDown(Keys.M))
            {
                if (debugMenuPick == 0 || debugMenuPick == 1)
                {
                    debugShowPreview = true;
                }
                spawnPosition = new Vector3(mouse.X, mouse.Y, 640) + new Vector3(engine.camera, 0);
                spawnPosition.X = (float)Math.Floor(spawnPosition.X / 64) * 64;
                spawnPosition.Y = (float)Math.Floor(spawnPosition.Y / 64) * 64;
                float[] maxMin = CollisionHelper.MaxMinZ(0, 640, new WorldObject(spawnPosition, engine.textureNames[debugCurrentTexture]), engine.staticList);
                spawnPosition.Z = maxMin[0];
            }
            else debugShowPreview = false;


            //Activate thingy.
            if (keyboardPrev.IsKeyDown(Keys.M) && keyboard.IsKeyUp(Keys.M))
            {
                // Releasing M adds an item at the last computed target; tiles, enemies and flower
                // patches are re-snapped to the grid and placed at ground level.
                if (debugMenuPick == 0)
                    engine.staticList.Add(new WorldObject(spawnPosition, engine.textureNames[debugCurrentTexture]));
                else if (debugMenuPick == 1)
                    engine.tileList.Add(new Tile(new Vector2((float)Math.Floor(spawnPosition.X / 64) * 64, (float)Math.Floor(spawnPosition.Y / 64) * 64), engine.textureNames[debugCurrentTexture]));
                else if (debugMenuPick == 2)
                    engine.enemyList.Add(new Enemy(new Vector3((float)Math.Floor(spawnPosition.X / 64) * 64, (float)Math.Floor(spawnPosition.Y / 64) * 64, 0), "f1", Color.White));
                else if (debugMenuPick == 3)
                    engine.gameObjectList.Add(new FlowerPatch(new Vector3((float)Math.Floor(spawnPosition.X / 64) * 64, (float)Math.Floor(spawnPosition.Y / 64) * 64, 0)));

            }

            if (keyboardPrev.IsKeyDown(Keys.T) && keyboard.IsKeyUp(Keys.T))
            {
                engine.enemyList.Clear();
            }


            if (keyboardPrev.IsKeyDown(Keys.H) && keyboard.IsKeyUp(Keys.H) && keyboard.IsKeyDown(Keys.I))
                engine.SaveLevel("Content/text/sassysal.txt");

            if (keyboardPrev.IsKeyDown(Keys.J) && keyboard.IsKeyUp(Keys.J) && keyboard.IsKeyDown(Keys.U))
                engine.LoadLevel("Content/text/sassysal.txt");

            // Releasing 9 grants the first player 1000 points.
            if (keyboardPrev.IsKeyDown(Keys.D9) && keyboard.IsKeyUp(Keys.D9))
            {
                engine.playerList[0].Points += 1000;
            }

            // Releasing B while V is held resets the level.
            if (keyboardPrev.IsKeyDown(Keys.B) && keyboard.IsKeyUp(Keys.B) && keyboard.IsKeyDown(Keys.V) )
            {
                engine.ResetLevel();
            }
        }
        private void DrawDebug()
        {
            // Round(stress × 100) / 100 keeps two decimals, so a stress of 0.4567 shows as 0.46.
            engine.spriteBatch.DrawString(engine.mainFont, "-- Stress Level: " + (Math.Round(engine.stress * 100) / 100).ToString() + " -- Wave Timer:" + engine.actionTimer.WaveTimer.ToString() +
                                                         " -- FPS: " + engine.frameRate.ToString() + " -- Enemy Count: " + engine.enemyList.Count.ToString() + " -- Static Count: " + engine.staticList.Count.ToString() + " -- Bullet Count: " + engine.bulletList.Count.ToString() +
                                                         " -- SCORE: " + engine.playerList[0].Points.ToString(), new Vector2(0, 0), Color.Black);

            // The debug choices are listed 16 pixels apart, with the selected one opaque and the
            // others at 0.3.
            for (int i = 0; i < debugMenuItems.Count; i++)
            {
                if ((i == debugMenuPick))
                    engine.spriteBatch.DrawString(engine.mainFont, debugMenuItems[i], new Vector2(160, 48 + 16 * i), new Color(255f, 255f, 255f, 1f));
                else
                    engine.spriteBatch.DrawString(engine.mainFont, debugMenuItems[i], new Vector2(160, 48 + 16 * i), new Color(255f, 255f, 255f, 0.3f));
            }



            engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(32, 32, 96, 96), new Color(255f, 255f, 255f, 0.4f));
            // A swatch of the selected texture is drawn on a light square in the top-left corner.
            engine.spriteBatch.Draw(engine.texture[engine.textureNames[debugCurrentTexture]], new Rectangle(48, 48, 64, 64), Color.White);
            if (debugShowPreview)
            {
                if (debugMenuPick == 0)
                {
                    // The block preview is raised by its Z plus 32 pixels, with a pink outline at
                    // its ground footprint, while the tile preview is drawn flat at the snapped
                    // position.
                    engine.spriteBatch.Draw(engine.texture[engine.textureNames[debugCurrentTexture]], new Vector2(spawnPosition.X, spawnPosition.Y - spawnPosition.Z - 32) - engine.camera, new Color(255f, 255f, 225f, 0.5f));
                    engine.spriteBatch.Draw(engine.texture["box"], new Vector2(spawnPosition.X, spawnPosition.Y) - engine.camera, Color.HotPink);
                }
                else if (debugMenuPick == 1)
                {
                    engine.spriteBatch.Draw(engine.texture[engine.textureNames[debugCurrentTexture]], new Vector2(spawnPosition.X, spawnPosition.Y) - engine.camera, new Color(255f, 255f, 225f, 0.5f));
                }
            }

        }
        #endregion
        /// <summary>
        /// Reads every line of Content/text/fileName into a list, in order, turning each "##" into
        /// a line break.
        /// </summary>
        private List<string> LoadInformation(string fileName)
        {
            List<string> values = new List<string>();
            TextReader reader = new StreamReader("Content/text/" + fileName);
            string line;

            do
            {
                line = reader.ReadLine();
                if (line != null)
                {
                    line = line.Replace("##", "\n");
                    values.Add(line);
                }
            } while (line != null);


            reader.Close();

            return values;
        }

        /// <summary>
        /// Each line is "key^value" after "##" is turned into a line break; lines that do not split
        /// into exactly two parts are skipped, and a repeated key makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> LoadDictionary(string fileName)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            TextReader reader = new StreamReader("Content/text/" + fileName);
            string line;
            string[] split;

            do
            {
                line = reader.ReadLine();

                if (line != null)
                {
                    line = line.Replace("##", "\n");
                    split = line.Split('^');
                    if (split.GetLength(0) == 2)
                        values.Add(split[0], split[1]);
                }

            } while (line != null);


            reader.Close();

            return values;
        }

        /// <summary>
        /// Shortest number of steps between positions A and B on a ring of size Wrap: for A 0, B 3
        /// and Wrap 4, the result is min(4 - 3 + 0, 3) = 1.
        /// </summary>
        private int DistanceWrap(int A, int B, int Wrap)
        {

            if (A > B) return Math.Min(Wrap - A + B, A - B);
            else return Math.Min(Wrap - B + A, B - A);
        }

        /// <summary>
        /// Returns Go, Go + Wrap or Go - Wrap, whichever lies nearer to At, so easing toward the
        /// result takes the short way around: for At 6.0, Go 0.3 and Wrap 2π, the wrapped gap 0.583
        /// beats 5.7, so it returns about 6.583.
        /// </summary>
        private float JumpTo(float At, float Go, float Wrap)
        {
            if (At > Go)
            {
                if (Wrap - At + Go < At - Go)
                    return Go + Wrap;
                else return Go;
            }
            else
            {
                if (Wrap - Go + At < Go - At)
                    return Go - Wrap;
                else return Go;
            }
        }
    }
}
