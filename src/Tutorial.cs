/*
 * Pauses the game and shows the images slide0 to slide3 in turn, centered on the screen. Each
 * ENTER release advances one image, and after the last one the overlay closes and the game
 * resumes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace lawnDefense
{
    public class Tutorial : Overlay
    {
        Vector2 center;
        /// <summary>
        /// Index of the image shown. A value of 4 means the tutorial has finished.
        /// </summary>
        int slide = 0;

        public Tutorial(Engine engine)
            : base(engine)
        {
            this.center = new Vector2(engine.windowWidth / 2, engine.windowHeight / 2);

            engine.pause = true;
        }

        public override void Update(KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {
            if (keyboard.IsKeyUp(Keys.Enter) && keyboardPrev.IsKeyDown(Keys.Enter))
            {
                slide++;
                if (slide > 3)
                {
                    engine.myInterface.overlay = null;
                    engine.pause = false;
                }
            }
        }
        public override void Draw()
        {
            // This guard keeps the code from looking up "slide4" once the index passes 3. The
            // image is placed 320 px left of and 240 px above the screen center.
            if (slide <= 3)
                engine.spriteBatch.Draw(engine.texture["slide" + slide.ToString()], center - new Vector2(320, 240), Color.White);
        }
    }
}
