/*
 * Defines three full-screen overlays that the engine shows one at a time through
 * engine.myInterface.overlay. Each gets Update once per frame with the current and previous
 * keyboard state, and then Draw. A key counts as pressed when it is released: down in the previous
 * frame and up now. Exit asks for confirmation before quitting. GameOver runs a staged ending and
 * then resets the level. Cutscene plays a script read from a text file one line at a time. Each
 * overlay pauses or unpauses the engine as it opens and closes, and it closes by changing
 * engine.myInterface.overlay.
 */
using System;
using System.Collections.Generic;

using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace lawnDefense
{
    /// <summary>
    /// Update is overridden without calling the base, so the Notice countdown (timer -1) never runs
    /// and the prompt stays until ENTER or ESC is released.
    /// </summary>
    public class Exit : Notice
    {
        /// <summary>
        /// The first Update only sets this flag and ignores input, so a key released in that same
        /// frame isn't taken as an answer.
        /// </summary>
        bool create;
        /// <summary>
        /// The pause state from before the prompt, put back when the player chooses ESC.
        /// </summary>
        bool pauseState;
        /// <summary>
        /// The overlay to restore on ESC, which may be null.
        /// </summary>
        Overlay lastState;
        
        public Exit(Engine engine, Overlay lastState)
            : base(engine, "Press ENTER if you are sure you want to quit." +
                    "\nPress ESC to return to the game.", -1)
        {
            this.pauseState = engine.pause;
            this.lastState = lastState;

            engine.pause = true;
            create = false;
        }

        public override void Update(KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {
            if (create)
            {
                if (keyboard.IsKeyUp(Keys.Enter) && keyboardPrev.IsKeyDown(Keys.Enter))
                {
                    engine.Exit();
                }
                if (keyboard.IsKeyUp(Keys.Escape) && keyboardPrev.IsKeyDown(Keys.Escape))
                {
                    engine.pause = pauseState;
                    engine.myInterface.overlay = lastState;
                }
            }
            else
                create = true;
        }
    }

    /// <summary>
    /// Tints the screen from red to black, types out a message that includes the first player's
    /// score, and shows a "Play Again?" prompt. A second ENTER runs the restart sequence.
    /// </summary>
    public class GameOver : Overlay
    {
        string text;
        Vector2 textPosition;

        Vector2 playTextLength;
        Vector2 playTextPosition;

        /// <summary>
        /// Background red tint, dropping 0.005 per update, so it goes from 1 to 0 in 200 updates.
        /// </summary>
        float redness = 1;
        /// <summary>
        /// Number of characters of text revealed so far.
        /// </summary>
        int textLength = 0;
        /// <summary>
        /// Toggled each update so typing advances on every other frame.
        /// </summary>
        bool delay = false;
        /// <summary>
        /// Alpha for the background, text and prompt. It stays 1 until the restart sequence begins.
        /// </summary>
        float fade = 1;
        /// <summary>
        /// Horizontal place of the title image: -1 is a full window width left (not drawn), 0 is
        /// centered, 1 is a full width right.
        /// </summary>
        float slide = -1;
        bool restart = false;
        /// <summary>
        /// Grows by 0.025 per update once the text is complete, capped just past 1.10. It drives
        /// the prompt's rotation and scale.
        /// </summary>
        float appear = 0;

        public GameOver(Engine engine)
            : base(engine)
        {
            engine.pause = true;

            engine.mainMusic.Stop();
            // The new instance isn't set to loop, unlike the music started on restart.
            engine.mainMusic = engine.sound["lostprospect"].CreateInstance();
            engine.mainMusic.Play();

            textPosition = new Vector2(engine.windowWidth / 2 - 300, engine.windowHeight / 2 - 200);
            text = "August 5th, 1998" +
                    "\n\nTradgety struck in the suburban streets of Maycomb yesterday." +
                    "\nElderly resident Patrick Jenkins had a violent breakdown" +
                    "\nstriking a child with his walking stick after bring interrupted" +
                    "\nfrom his gardening. The child was unconscious when paramedics" +
                    "\narrived on the scene. He had passed once they reached the" +
                    "\nhospital. Jenkins was scheduled to go on trial later this" +
                    "\nevening, but died of unknown causes late last night." +
                    "\n\nHe left a single, yet cryptic message on his will:" +
                    "\n\"May my accomplishment of " + engine.playerList[0].Score +" always be remembered." +
                    "\nI love you Laura.\"";

            playTextPosition = new Vector2(engine.windowWidth / 2, engine.windowHeight / 2 + 180);
            playTextLength = engine.bigFont.MeasureString("Play Again?");
        }

        public override void Update(KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {
            // The first ENTER release completes the typing at once. A release after the text is
            // complete starts the restart.
            if (keyboardPrev.IsKeyDown(Keys.Enter) && keyboard.IsKeyUp(Keys.Enter))
            {
                if (textLength < text.Length)
                    textLength = text.Length;
                else
                    restart = true;
            }

            if (redness > 0) redness -= 0.005f;

            if (textLength < text.Length)
            {
                // Typing starts once redness reaches 0.3 (about 140 updates) and adds one
                // character every other update.
                if (redness <= 0.3)
                {
                    delay = !delay;
                    if (!delay) textLength++;
                } 
            }
            else 
                if (appear < 1.10f) appear += 0.025f;

            // Restart steps: slide the title from left to center (20 updates), then do the
            // one-time reset, fade everything out in 0.05 steps, slide the title off to the right,
            // and finally remove the overlay.
            if (restart)
            {
                if (slide < 0)
                    slide += 0.05f;
                else
                    if (fade == 1)
                    {
                        engine.sound["babycheer"].Play();

                        // Dropping fade below 1 here makes the reset block run exactly once,
                        // because fade changes nowhere else.
                        fade -= 0.025f;
                        engine.UpdateHighscore(engine.playerList[0].Score);
                        engine.ResetLevel();
                        engine.mainMusic = engine.sound["letusbattle"].CreateInstance();
                        engine.mainMusic.IsLooped = true;
                        engine.mainMusic.Play();
                        engine.pause = false;
                    }
                    else
                        if (fade > 0)
                            fade -= 0.05f;
                        else
                            if (slide < 1)
                                slide += 0.05f;
                            else
                                engine.myInterface.overlay = null;
            }
        }
        public override void Draw()
        {
            engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(0, 0, engine.windowWidth, engine.windowHeight), new Color(Color.Lerp(Color.Black, Color.Red, redness), fade));
            // The grave image fades in as the red fades out: at redness 0.5 its alpha is 0.2*1*0.5
            // = 0.1.
            engine.spriteBatch.Draw(engine.texture["gravescene"], new Vector2(engine.windowWidth - 320, engine.windowHeight - 480), new Color(Color.White, (0.2f * fade) * (1 - redness)));

            string concat;
            // Remove(textLength) keeps only the first textLength characters, which gives the
            // typewriter effect.
            if (text.Length != textLength)
                concat = text.Remove(textLength);
            else
                concat = text;
            engine.spriteBatch.DrawString(engine.mainFont, concat, textPosition, new Color(Color.White, fade));

            if (appear > 0)
            {
                // Rotation is pi/4*(1-appear), so the prompt starts tilted 45 degrees and is
                // upright at appear 1. The scale is (1+appear², 1+appear⁴), which is (2,2) at
                // appear 1. Pivoting on half the measured size keeps it centered on
                // playTextPosition.
                engine.spriteBatch.DrawString(engine.bigFont, "Play Again?", playTextPosition, new Color(Color.White, fade), (float)Math.PI / 4 * (1 - appear), playTextLength / 2, new Vector2((float)(1 + Math.Pow(appear, 2)), (float)(1 + Math.Pow(appear, 4))), SpriteEffects.None, 0);
            }

            // Squaring slide while keeping its sign eases the motion near the center. The scale
            // 1+slide²*0.8 is 1 at the center and 1.8 at either edge.
            if (slide != -1)
                engine.spriteBatch.Draw(engine.texture["title"], new Vector2(engine.windowWidth / 2, engine.windowHeight / 2) + (float)(Math.Pow(slide, 2) * Math.Sign(slide)) * Vector2.UnitX * engine.windowWidth, null, Color.White, 0, new Vector2(320, 240), (float)(1 + Math.Pow(slide, 2) * 0.8), SpriteEffects.None, 0);
        }
    }

    /// <summary>
    /// Plays a script from Content/text, one step per line in the form "delay^COMMAND^args". The
    /// next line is read when the delay runs out or ENTER is released. The script drives two text
    /// slots, a crossfaded picture, a black backdrop and the music.
    /// </summary>
    public class Cutscene : Overlay
    {
        string[] text;
        /// <summary>
        /// The two slots sit 256 px left and right of the screen center and 64 px above it.
        /// </summary>
        Vector2[] textPosition;
        short[] textLength;
        /// <summary>
        /// Set to null once the script is closed, after which NextStep does nothing.
        /// </summary>
        TextReader file;

        /// <summary>
        /// textureCurrent is drawn while textureGoto is the target. The current picture fades out
        /// to 0, is swapped, and then the new one fades in.
        /// </summary>
        string textureGoto = null;
        string textureCurrent = null;
        float textureFade = 0;

        float masterFadeGoto = 1;
        float masterFadeCurrent = 1;

        float textureWidth = 0;
        float textureHeight = 0;

        /// <summary>
        /// Updates left before the first script line is read.
        /// </summary>
        int timer = 64;
        bool delay = false;

        public Cutscene(Engine engine, string filename) : base(engine)
        {
            this.file = new StreamReader("Content/text/" + filename);

            text = new string[] { "", "" };
            textPosition = new Vector2[] { new Vector2(engine.windowWidth / 2 - 256, engine.windowHeight / 2) - new Vector2(0, 64), new Vector2(engine.windowWidth / 2 + 256, engine.windowHeight / 2) - new Vector2(0, 64) };
            textLength = new short[2];
        }

        public void NextStep()
        {
            string step;
            string[] command;

            if (file != null)
            {
                step = file.ReadLine();
                
                if (step != null)
                {
                    command = step.Split('^');

                    // Update decrements before it tests for 0. A delay of 1 therefore fires on the
                    // next update, while 0 or less never reaches 0 again and waits for ENTER.
                    timer = int.Parse(command[0]);

                    if (command[1] == "TEX")
                        textureGoto = command[2];

                    if (command[1] == "S")
                    {
                        // With "Y" in the third field, both slots are cleared before the new text
                        // goes into the slot given by the fourth field (0 or 1).
                        if (command[2] == "Y")
                            for (int i = 0; i < 2; i++)
                            {
                                text[i] = "";
                                textLength[i] = 0;
                            }

                        textLength[int.Parse(command[3])] = 0;
                        text[int.Parse(command[3])] = command[4];
                    }

                    if ((command[1] == "SOUND"))
                    {
                        if (engine.mainMusic != null)
                            engine.mainMusic.Stop();

                        // The fourth field names the sound, and the third says whether it loops
                        // ("LOOP").
                        engine.mainMusic = engine.sound[command[3]].CreateInstance();

                        if (command[2] == "LOOP")
                            engine.mainMusic.IsLooped = true;

                        engine.mainMusic.Play();
                    }

                    if (command[1] == "MFADE")
                        masterFadeGoto = float.Parse(command[2]);

                    if (command[1] == "NULLTEX")
                        textureGoto = null;

                    if (command[1] == "PAUSE")
                        engine.pause = !engine.pause;

                    // END closes the script, removes the overlay and unpauses.
                    if (command[1] == "END")
                    {
                        file.Close();
                        file = null;
                        engine.myInterface.overlay = null;
                        engine.pause = false;
                    }

                }
                else
                {
                    // Reaching the end of the file without END leaves the cutscene on screen,
                    // where SPACE can still dismiss it.
                    file.Close();
                    file = null;
                }
            }
        }

        public override void Update(KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {
            timer--;
            // ENTER can't advance while "title2" is the target or the current picture, so only the
            // timer moves on from there.
            if (timer == 0 || (keyboardPrev.IsKeyDown(Keys.Enter) && keyboard.IsKeyUp(Keys.Enter) && textureGoto != "title2" && textureCurrent != "title2"))
            {
                // Set to -1 so that, if NextStep reads no new delay, the timer keeps counting down
                // past 0 and never fires again.
                timer = -1;
                NextStep();
            }

            // SPACE skips the rest of the cutscene: it starts the looping game music, closes the
            // script, unpauses and sets the wave timer to 350.
            if (keyboardPrev.IsKeyDown(Keys.Space) && keyboard.IsKeyUp(Keys.Space))
            {
                if (engine.mainMusic != null)
                    engine.mainMusic.Stop();

                engine.mainMusic = engine.sound["letusbattle"].CreateInstance();
                engine.mainMusic.IsLooped = true;
                engine.mainMusic.Play();
                if (file != null)
                    file.Close();
                file = null;
                engine.myInterface.overlay = null;
                engine.pause = false;
                engine.actionTimer.WaveTimer = 350;
            }

            // Each slot gains one character every other update.
            delay = !delay;
            if (!delay)
                for (int i = 0; i < 2; i++)
                    if (textLength[i] < text[i].Length)
                        textLength[i]++;

            if (textureCurrent != textureGoto)
                if (textureFade <= 0)
                {
                    textureCurrent = textureGoto;
                    if (textureGoto != null)
                    {
                        // The size is cached so Draw can center the picture.
                        textureWidth = engine.texture[textureCurrent].Width;
                        textureHeight = engine.texture[textureCurrent].Height;
                    }
                }
                else
                    textureFade -= 0.01f;
            else
                if (textureFade < 1 && textureCurrent != null)
                    textureFade += 0.01f;

            // Moves 0.01 per update toward the target, so going from 1 to 0 takes about 100
            // updates.
            if (masterFadeGoto != masterFadeCurrent)
                masterFadeCurrent += Math.Sign(masterFadeGoto - masterFadeCurrent) * 0.01f;
        }
        public override void Draw()
        {
            engine.spriteBatch.Draw(engine.texture["square"], new Rectangle(0, 0, engine.windowWidth, engine.windowHeight), new Color(Color.Black, masterFadeCurrent));

            for (int i = 0; i < 2; i++)
            {
                if (text[i] != "")
                {
                    string concat;
                    if (text[i].Length != textLength[i])
                        concat = text[i].Remove(textLength[i]);
                    else
                        concat = text[i];
                    // Offsetting by half the measured size keeps each line centered on its slot as
                    // it grows.
                    Vector2 offset = engine.mainFont.MeasureString(concat);
                    engine.spriteBatch.DrawString(engine.mainFont, concat, textPosition[i] - (offset / 2), Color.White);                    
                }
            }

            if (textureCurrent != null)
                engine.spriteBatch.Draw(engine.texture[textureCurrent], new Vector2(engine.windowWidth / 2 - textureWidth / 2, engine.windowHeight / 2 - textureHeight / 2), new Color(Color.White, textureFade));
        }
    }
}
