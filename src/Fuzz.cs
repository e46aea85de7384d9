/*
 * Short-lived screen effects that drift, fade and expire. Each update adds Velocity to Position,
 * then Acceleration to Velocity, then Fade to Alpha, and takes one from Life. Alive stays true
 * only while both Life and Alpha are above zero, so an effect ends when whichever runs out first.
 * Bang, Splash and Smoke create preset effects and add them to engine.fuzzList. The subclasses add
 * scale, rotation and tint (SuperFuzz), centred text (TextFuzz), or a position tied to another
 * object's centre (TrackerFuzz).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace lawnDefense
{
    /// <summary>
    /// A short-lived effect in world space: it drifts, fades by Fade each update and is removed
    /// once its life or its alpha runs out.
    /// </summary>
    public class Fuzz
    {
        /// <summary>
        /// Counts down by one per Update; at zero Alive turns false.
        /// </summary>
        public int Life;
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        /// <summary>
        /// Starts at 1 and changes by Fade each update, so a negative Fade sets the lifetime in
        /// updates. For example, -1/60 reaches 0 after about 60 updates.
        /// </summary>
        public float Alpha;
        public float Fade;
        public string Sprite;

        public Fuzz(int life, Vector2 position, Vector2 velocity, Vector2 acceleration, float fade, string sprite)
        {
            Life = life;
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Alpha = 1;
            Fade = fade;
            Sprite = sprite;
        }

        public virtual void Update()
        {
            // Position moves before Velocity changes, so the first step uses the starting velocity
            // unchanged.
            Position += Velocity;
            Velocity += Acceleration;
            Alpha += Fade;
            Life--;
        }
        public bool Alive()
        {
            return Life > 0 && Alpha > 0;
        }
        public virtual void Draw(Engine engine)
        {
            // Draws the sprite at its world position minus the camera, with its top-left corner
            // there, tinted white at the current Alpha.
            engine.spriteBatch.Draw(engine.texture[Sprite], Position - engine.camera, new Color(Color.White, Alpha));
        }

        /// <summary>
        /// A hit burst.
        /// </summary>
        public static void Bang(Engine engine, Vector2 position)
        {
            // Rises one pixel per update. Life 10 and a fade of -0.1 both run out at about the
            // 10th update.
            engine.fuzzList.Add(new Fuzz(10, position, -Vector2.UnitY, Vector2.Zero, -0.1f, "bam"));
        }
        /// <summary>
        /// Throws count particles out from the point.
        /// </summary>
        public static void Splash(Engine engine, int count, Vector2 position, string sprite, Color colour)
        {
            // Each particle gets a random direction scaled by 4 and gravity of 0.2 per update on
            // Y. It is drawn at half scale, spins 0.1 per update, and is pivoted at (8, 16). With
            // alpha 1 and fade -1/30 it fades out across its 30-update life.
            for (int i = 0; i < count; i++)
                engine.fuzzList.Add(new SuperFuzz(30, position, CollisionHelper.RandomVector2() * 4, Vector2.UnitY * 0.2f, 0.5f, 0, 0.1f, new Vector2(8, 16), colour, 1, -1 / 30f, sprite));
        }
        public static void Smoke(Engine engine, Vector2 position)
        {
            // Six grey puffs spread at twice a random vector and drift up 0.05 per update. Each
            // grows from scale 0.3 by 0.01 per update, reaching about 0.9 at the end of its
            // 60-update life.
            for (int i = 0; i < 6; i++)
                engine.fuzzList.Add(new SuperFuzz(60, position, CollisionHelper.RandomVector2() * 2, -Vector2.UnitY * 0.05f, 0.3f, 0.01f, 0, 0.02f, new Vector2(64, 64), Color.Gray, 1, -1 / 60f, "poof"));
        }
    }

    /// <summary>
    /// A fuzz that is also scaled, turned and tinted.
    /// </summary>
    public class SuperFuzz : Fuzz
    {
        float Scale;
        float ScaleChange;
        float Rotation;
        float RotationSpeed;
        Vector2 Origin;
        Color Colour;

        /// <summary>
        /// Passes scaleChange 0 and a white tint to the full constructor.
        /// </summary>
        public SuperFuzz(int life, Vector2 position, Vector2 velocity, Vector2 acceleration, float scale, float rotation, float rotationSpeed, Vector2 origin, float alpha, float fade, string sprite)
            : this(life, position, velocity, acceleration, scale, 0, rotation, rotationSpeed, origin, Color.White, alpha, fade, sprite)
        {
        }
        /// <summary>
        /// Same as the full constructor, with scaleChange fixed at 0.
        /// </summary>
        public SuperFuzz(int life, Vector2 position, Vector2 velocity, Vector2 acceleration, float scale, float rotation, float rotationSpeed, Vector2 origin, Color colour, float alpha, float fade, string sprite)
            : this(life, position, velocity, acceleration, scale, 0, rotation, rotationSpeed, origin, colour, alpha, fade, sprite)
        {
        }
        public SuperFuzz(int life, Vector2 position, Vector2 velocity, Vector2 acceleration, float scale, float scaleChange, float rotation, float rotationSpeed, Vector2 origin, Color colour, float alpha, float fade, string sprite)
            : base(life, position, velocity, acceleration, fade, sprite)
        {
            Scale = scale;
            ScaleChange = scaleChange;
            Rotation = rotation;
            RotationSpeed = rotationSpeed;
            Origin = origin;
            Colour = colour;
            // Overwrites the Alpha of 1 that the base constructor always sets, so callers can
            // start partly transparent.
            Alpha = alpha;
        }

        public override void Update()
        {
            base.Update();
            Scale += ScaleChange;
            Rotation += RotationSpeed;
        }
        public override void Draw(Engine engine)
        {
            // Drawn about Origin, so both rotation and scale pivot on that point of the texture.
            engine.spriteBatch.Draw(engine.texture[Sprite], Position - engine.camera, null, new Color(Colour, Alpha), Rotation, Origin, Scale, SpriteEffects.None, 0);
        }
    }

    /// <summary>
    /// A number or word that rises and fades, centred on its position.
    /// </summary>
    public class TextFuzz : Fuzz
    {
        public string Text;
        SpriteFont Font;
        Color Colour;

        public TextFuzz(Vector2 position, string text, SpriteFont font)
            : this(position, text, Color.White, font)
        {
        }
        /// <summary>
        /// Every text effect rises one pixel per update and fades over 60 updates. Its sprite is
        /// null because Draw uses only the font.
        /// </summary>
        public TextFuzz(Vector2 position, string text, Color colour, SpriteFont font)
            : base(60, position, -Vector2.UnitY, Vector2.Zero, -1 / 60f, null)
        {
            Text = text;
            Colour = colour;
            Font = font;
        }

        public override void Draw(Engine engine)
        {
            // Subtracting half the measured string size centres the text on Position.
            engine.spriteBatch.DrawString(Font, Text, Position - engine.camera - Font.MeasureString(Text) / 2, new Color(Colour, Alpha));
        }
    }

    /// <summary>
    /// A fuzz whose offset moves relative to its target's centre, so it follows the target.
    /// </summary>
    public class TrackerFuzz : Fuzz
    {
        WorldObject Target;
        Vector2 Offset;
        float Rotation;
        Vector2 Origin;

        /// <summary>
        /// Fade is 0, so Alpha stays at 1 and the effect ends only when Life runs out.
        /// </summary>
        public TrackerFuzz(int life, WorldObject target, Vector2 offset, Vector2 velocity, Vector2 acceleration, float rotation, Vector2 origin, string sprite)
            : base(life, target.Position2D + target.Size2D / 2 + offset, velocity, acceleration, 0, sprite)
        {
            Target = target;
            Offset = offset;
            Rotation = rotation;
            Origin = origin;
        }

        public override void Update()
        {
            // Velocity moves Offset rather than Position, so the motion is relative to the target.
            Offset += Velocity;
            base.Update();
            // Replaces the position the base update just computed with the target's current centre
            // plus Offset. This is how the effect follows a moving target.
            Position = Target.Position2D + Target.Size2D / 2 + Offset;
        }
        public override void Draw(Engine engine)
        {
            engine.spriteBatch.Draw(engine.texture[Sprite], Position - engine.camera, null, new Color(Color.White, Alpha), Rotation, Origin, 1, SpriteEffects.None, 0);
        }
    }
}
