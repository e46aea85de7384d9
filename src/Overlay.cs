/*
 * Base overlay holding the engine, with no-op virtual Update and Draw. Update receives both
 * current and previous keyboard and mouse states, so overrides can compare them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace lawnDefense
{
    public class Overlay
    {
        public Engine engine;
        public Overlay(Engine engine)
        {
            this.engine = engine;
        }

        public virtual void Update(KeyboardState keyboard, KeyboardState keyboardPrev, MouseState mouse, MouseState mousePrev)
        {
        }
        public virtual void Draw()
        {
        }
    }
}
