/*
 * Shows a text box centered on the screen, or shifted by an offset, over a half-transparent black
 * panel with 16 px of padding. Update counts the timer down and removes the overlay once it goes
 * below zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace lawnDefense
{
    public class Notice : Overlay
    {
        string text;
        Vector2 center;
        Vector2 size;
        /// <summary>
        /// Updates remaining. For example, a timer of 3 reaches -1 and closes on the fourth update.
        /// </summary>
        int timer;

        public Notice(Engine engine, string text, int timer) : base(engine)
        {
            this.text = text;
            this.timer = timer;
            this.center = new Vector2(engine.windowWidth / 2, engine.windowHeight / 2);
            // Measured once so that Draw can center both the text and the panel.
            this.size = engine.mainFont.MeasureString(text);
        }
        public Notice(Engine engine, string text, int timer, Vector2 offset)
            : base(engine)
        {
            this.text = text;
            this.timer = timer;
            this.center = new Vector2(engine.windowWidth / 2, engine.windowHeight / 2) + offset;
            this.size = engine.mainFont.MeasureString(text);
        }

        public override void Update(KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {
            timer--;
            if (timer < 0)
                engine.myInterface.overlay = null;
        }
        public override void Draw()
        {
            // The panel is the text bounds grown by 16 px on each side.
            engine.spriteBatch.Draw(engine.texture["square"], new Rectangle((int)(center.X - size.X / 2 - 16), (int)(center.Y - size.Y / 2) - 16, (int)size.X + 32, (int)size.Y + 32), new Color(Color.Black, 0.5f));
            engine.spriteBatch.DrawString(engine.mainFont, text, center - size / 2, Color.White);
        }
    }
}
