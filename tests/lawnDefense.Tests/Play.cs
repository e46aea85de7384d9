using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lawnDefense.Tests
{
    /// <summary>
    /// Starts the real game and hands its parts the input a player gives.
    /// </summary>
    static class Play
    {
        public static readonly KeyboardState None = new KeyboardState();

        /// <summary>
        /// Bare lawn away from the shipped level's blocks, patches and the player: cell (1536, 1536).
        /// </summary>
        public static readonly Vector2 Lawn = new Vector2(1536 + 8, 1536 + 8);

        public static MouseState Mouse(Vector2 screen, ButtonState left = ButtonState.Released, ButtonState right = ButtonState.Released, int wheel = 0)
        {
            return new MouseState((int)screen.X, (int)screen.Y, wheel, left, ButtonState.Released, right, ButtonState.Released, ButtonState.Released);
        }

        /// <summary>
        /// A new game. Disposing the last one shut MonoGame's sound system down but left it marked
        /// as started, so the mark is cleared and the sound system started again.
        /// </summary>
        public static Engine New()
        {
            return New(null);
        }
        static Engine New(Engine made)
        {
            FieldInfo state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
            SoundEffect.Initialize();
            return made ?? new Engine();
        }

        /// <summary>
        /// The game after its first frame, with the intro skipped by Space.
        /// </summary>
        public static Engine Start()
        {
            return Start<Engine>(null);
        }
        public static T Start<T>(T made) where T : Engine
        {
            T engine = (T)New(made);
            engine.RunOneFrame();
            Release(engine, Keys.Space);
            return engine;
        }

        /// <summary>
        /// One interface frame in which the keys are let go (they were down the frame before)
        /// while the held keys stay down.
        /// </summary>
        public static void Release(Engine engine, params Keys[] keys)
        {
            ReleaseAt(engine, Vector2.Zero, None, keys);
        }
        public static void ReleaseAt(Engine engine, Vector2 screen, KeyboardState held, params Keys[] keys)
        {
            Keys[] before = new Keys[keys.Length + held.GetPressedKeys().Length];
            keys.CopyTo(before, 0);
            held.GetPressedKeys().CopyTo(before, keys.Length);
            engine.myInterface.Update(held, new KeyboardState(before), Mouse(screen), Mouse(screen));
        }

        /// <summary>
        /// One interface frame with the mouse at a point, clicking when asked.
        /// </summary>
        public static void Point(Engine engine, Vector2 screen, bool click = false)
        {
            engine.myInterface.Update(None, None, Mouse(screen, click ? ButtonState.Pressed : ButtonState.Released), Mouse(screen));
        }

        /// <summary>
        /// Where a world point is on the screen.
        /// </summary>
        public static Vector2 Screen(Engine engine, Vector2 world)
        {
            return world - engine.camera;
        }

        /// <summary>
        /// The middle of a row of the open store.
        /// </summary>
        public static Vector2 Row(Engine engine, int row)
        {
            return new Vector2(engine.windowWidth / 2 - 250, engine.windowHeight / 2 - 215 + 20 * row);
        }

        /// <summary>
        /// The store opened with Left Ctrl and shown for a frame, so it takes picks.
        /// </summary>
        public static void OpenStore(Engine engine, Player player)
        {
            player.Update(engine, None, new KeyboardState(Keys.LeftControl), Mouse(Vector2.Zero), Mouse(Vector2.Zero));
            Point(engine, Vector2.Zero);
        }

        /// <summary>
        /// Frames of the player's own update with these keys held and the mouse still.
        /// </summary>
        public static void Hold(Engine engine, Player player, int frames, params Keys[] keys)
        {
            Hold(engine, player, frames, Mouse(Vector2.Zero), keys);
        }
        public static void Hold(Engine engine, Player player, int frames, MouseState mouse, params Keys[] keys)
        {
            for (int i = 0; i < frames; i++)
                player.Update(engine, new KeyboardState(keys), new KeyboardState(keys), mouse, mouse);
        }
    }
}
