/*
 * Runs the wave cycle. Each Update counts a timer down only while the engine's enemy list is
 * empty. It shows a tutorial before the first wave and a notice after each cleared wave. When the
 * timer drops below zero, it announces the next wave, spawns a growing batch of enemies through
 * SpawnRandomEnemy and restarts the countdown. Notices and the tutorial are shown by assigning
 * engine.myInterface.overlay, so each one replaces whatever overlay was there. Wave, WaveTimer and
 * WaveIntensity persist across calls.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace lawnDefense
{
    public class ActionTimer
    {
        Engine engine;
        /// <summary>
        /// Number of waves started so far; 0 means the countdown to the first wave is still
        /// running.
        /// </summary>
        int Wave = 0;
        /// <summary>
        /// Countdown in Update calls. Starting at 800 gives the first wave a longer lead-in than
        /// the 600 used between later waves.
        /// </summary>
        public int WaveTimer = 800;
        /// <summary>
        /// Enemies the next wave will spawn; it grows after each wave.
        /// </summary>
        int WaveIntensity = 5;

        public ActionTimer(Engine engine)
        {
            this.engine = engine;
        }

        public void Update()
        {
            // While any enemy remains, both the notice check and the countdown are skipped. So a
            // wave never starts until the previous one is fully cleared.
            if (engine.enemyList.Count == 0)
            {
                if (Wave > 0)
                {
                    // WaveTimer is set to 600 when a wave spawns and stays there while enemies
                    // remain. This test therefore matches on the first call after the last enemy
                    // is gone, before the decrement below, and Wave still holds the wave just
                    // cleared. Waves past 20 get no notice.
                    if (WaveTimer == 600)
                    {
                        if (Wave == 1)
                            engine.myInterface.overlay = new Notice(engine, "Good job!\nIf you haven't noticed yet, you can upgrade\nyour weapons and set traps at at the weapon store.\nTo open the store, press the LEFT-CONTROL button.", 500, new Vector2(-200, 200));
                        else if (Wave == 2)
                            engine.myInterface.overlay = new Notice(engine, "That was a little rough.\nDid you know you can repair flowers?\nSimply stand over them and hold RIGHT-CLICK on the mouse.", 500, new Vector2(-200, 200));
                        else if (Wave == 3)
                            engine.myInterface.overlay = new Notice(engine, "Hey, buddy. Your feet aren't glued to the floor.\nYou can jump by pressing SPACE.", 500, new Vector2(-200, 200));
                        else if (Wave == 4)
                            engine.myInterface.overlay = new Notice(engine, "This is starting to get serious.\nIf you have some extra cash, why not invest it in research?\nYou can research new weapons at the items store.\nPress LEFT-CONTROL to open the items store.", 500, new Vector2(-200, 200));
                        else if (Wave == 5)
                            engine.myInterface.overlay = new Notice(engine, "Be wary of how you use your weapons.\nCertain tactics will earn you more points.\nFor example, hit multiple enemies at once with\nthe cane to rack up combos.", 500, new Vector2(-200, 200));
                        else if (Wave == 6)
                            engine.myInterface.overlay = new Notice(engine, "If you have a lot of cash, try building a protective\nfort with blocks. Children can jump, sadly,\nso the fort must be at least two blocks high.\nPress LEFT-CONTROL to buy blocks from the items store.", 500, new Vector2(-200, 200));
                        else if (Wave == 7)
                            engine.myInterface.overlay = new Notice(engine, "At the weapon store, if you hover the\nmouse over the 'Close' button, you get a full list of all controls.\nYou might be surprised.", 500, new Vector2(-200, 200));
                        else if (Wave == 8)
                            engine.myInterface.overlay = new Notice(engine, "Apparently children hate water.\nI've always found that counter-intuitive,\nbut its still useful knowledge.", 500, new Vector2(-200, 200));
                        else if (Wave == 9)
                            engine.myInterface.overlay = new Notice(engine, "They say there is an ultimate weapon.\nI ignore rumours, though.\nI'd never have enough cash to get\nmy hands on it even if it existed.", 500, new Vector2(-200, 200));
                        else if (Wave == 10)
                            engine.myInterface.overlay = new Notice(engine, "Where is all that racket coming from anyway?\nPersonally, I'd press V to mute it out.\n...And then press V again to turn it back on.\nYou know how I am.", 500, new Vector2(-200, 200));
                        else if (Wave == 11)
                            engine.myInterface.overlay = new Notice(engine, "This is why we never had kids.", 500, new Vector2(-200, 200));
                        else if (Wave == 12)
                            engine.myInterface.overlay = new Notice(engine, "You know, why are they called 'crates' when\nclearly they are made of concrete.\nCrates are made of wood.\nRight?", 500, new Vector2(-200, 200));
                        else if (Wave == 13)
                            engine.myInterface.overlay = new Notice(engine, "Why do the kids keep coming?\nWhy is it that all of a sudden they all\nwant to come to your property?", 500, new Vector2(-200, 200));
                        else if (Wave == 14)
                            engine.myInterface.overlay = new Notice(engine, "Sometimes I think I like kidney beans,\nbut then I realize I actually don't.", 500, new Vector2(-200, 200));
                        else if (Wave == 15)
                            engine.myInterface.overlay = new Notice(engine, "Prune juice is gross.\nI don't care how old you are.", 500, new Vector2(-200, 200));
                        else if (Wave == 16)
                            engine.myInterface.overlay = new Notice(engine, "Someone once told me my nose was too big.", 500, new Vector2(-200, 200));
                        else if (Wave == 17)
                            engine.myInterface.overlay = new Notice(engine, "I'm pretty sure that was you.", 500, new Vector2(-200, 200));
                        else if (Wave == 18)
                            engine.myInterface.overlay = new Notice(engine, "Why didn't we ever have kids?", 500, new Vector2(-200, 200));
                        else if (Wave == 19)
                            engine.myInterface.overlay = new Notice(engine, "I don't know.", 500, new Vector2(-200, 200));
                        else if (Wave == 20)
                            engine.myInterface.overlay = new Notice(engine, "Love you.\nSee you when I see you, Edith.", 500, new Vector2(-200, 200));
                    }
                }
                else
                {
                    // Before the first wave the timer starts at 800, so the tutorial opens 500
                    // calls in, unless engine.firstDeath is set.
                    if (WaveTimer == 300 && !engine.firstDeath)
                        engine.myInterface.overlay = new Tutorial(engine);
                }
                // From 600 it takes 601 calls with an empty enemy list to go below zero; from the
                // initial 800 it takes 801.
                WaveTimer--;
                if (WaveTimer < 0)
                {
                    Wave++;
                    // Only the first wave's announcement explains that the next wave waits until
                    // this one is cleared.
                    if (Wave == 1)
                        engine.myInterface.overlay = new Notice(engine, "> Wave " + Wave + "\nThe children are coming!\nThe next wave won't begin until all the\nchildren from this wave have gone home.", 400);
                    else
                        engine.myInterface.overlay = new Notice(engine, "> Wave " + Wave + "\nPrepare yourself!\nThe children are coming!", 300);
                    // Resetting to 600 sets the gap before the next wave and also arms the
                    // post-wave notice check above.
                    WaveTimer = 600;
                    // Filling the enemy list freezes the timer until every spawned enemy is gone.
                    for (int i = 0; i < WaveIntensity; i++)
                    {
                        SpawnRandomEnemy();
                    }
                    // Intensity grows after spawning, so it applies to the next wave. Wave 1
                    // spawns 5 and adds 5; waves 2 and 3 spawn 10 and 20 and add 10 each; from
                    // wave 4 on each wave adds 20, giving 30, 50, 70 and so on.
                    if (Wave < 2)
                        WaveIntensity += 5;
                    else if (Wave < 4)
                        WaveIntensity += 10;
                    else
                        WaveIntensity += 20;
                }
            }
        }
        public void SpawnRandomEnemy()
        {
            // Picks x in [0, roomWidth - windowWidth), then shifts any value past camera.X by one
            // window width. The result lies at or left of the view's left edge, or beyond its
            // right edge. Example: room 2000, window 800, camera.X 500: x = 700 becomes 1500,
            // while x = 300 stays. Random.Next throws if the room is narrower than the window.
            float x = CollisionHelper.random.Next(engine.roomWidth - engine.windowWidth);
            float y = CollisionHelper.random.Next(engine.roomHeight - engine.windowHeight);
            if (x > engine.camera.X)
                x += engine.windowWidth;
            // Y is shifted the same way, independently of x, so the spawn lies outside the view's
            // span on each axis.
            if (y > engine.camera.Y)
                y += engine.windowHeight;
            // Chooses one of eleven consecutive texture names starting at index 28.
            string sprite = engine.textureNames[28 + CollisionHelper.random.Next(11)];
            int i = CollisionHelper.random.Next(6);
            // Next(6) returns 0 to 5 and each value has a branch below, so the White default is
            // always replaced.
            Color myColour = Color.White;
            if (i == 0)
                myColour = Color.LightGreen;
            else if (i == 1)
                myColour = Color.LightPink;
            else if (i == 2)
                myColour = Color.LightSkyBlue;
            else if (i == 3)
                myColour = Color.LightGoldenrodYellow;
            else if (i == 4)
                myColour = Color.LightSeaGreen;
            else if (i == 5)
                myColour = Color.LightCoral;
            engine.enemyList.Add(new Enemy(new Vector3(x, y, 0f), sprite, myColour));
        }
    }
}
