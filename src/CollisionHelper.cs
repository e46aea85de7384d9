/*
 * Shared geometry helpers for axis-aligned boxes described by a Position corner and a Size. They
 * cover overlap tests, per-axis sweeps that return a {min, max} range of free space around an
 * object, clamped per-axis movement and velocity friction. A MaxMin result fits the min and max
 * parameters of the matching MoveObject method, which places the object flush against whichever
 * bound it would reach. The static random here is also used by the enemy spawner and the
 * sprinkler.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    public static class CollisionHelper
    {
        /// <summary>
        /// Each component is uniform in [-1, 1): NextDouble's [0, 1) doubled and shifted down by 1.
        /// </summary>
        public static Vector2 RandomVector2()
        {
            return new Vector2((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
        }
        public static Vector3 RandomVector3()
        {
            return new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
        }
        /// <summary>
        /// Returns a length-1 vector in a random direction, or Vector2.Zero if both components come
        /// out exactly zero.
        /// </summary>
        public static Vector2 RandomUnitVector2()
        {
            Vector2 vector = new Vector2((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
            return SafeNormalize(vector);
        }
        /// <summary>
        /// Divides by the length only for non-zero vectors; dividing a zero vector by its zero
        /// length would give NaN components.
        /// </summary>
        public static Vector2 SafeNormalize(Vector2 Vector)
        {
            if (Vector != Vector2.Zero)
                return Vector / Vector.Length();
            return Vector2.Zero;
        }
        /// <summary>
        /// Angle is in radians, measured from +X toward +Y; for example 0 gives (1, 0).
        /// </summary>
        public static Vector2 VectorFromAngle(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// Fisher–Yates shuffle. Walking i down from the last index, each element swaps with a
        /// random index in [0, i]. Lists with 0 or 1 elements are left unchanged.
        /// </summary>
        public static void ShuffleList<E>(IList<E> list)
        {
            if (list.Count > 1)
            {
                for (var i = list.Count - 1; i >= 0; i--)
                {
                    var swapKey = list[i];
                    var index = random.Next(i + 1);
                    list[i] = list[index];
                    list[index] = swapKey;
                }
            }
        }
        /// <summary>
        /// One Random shared by the helpers here and by ActionTimer and Sprinkler.
        /// </summary>
        public static Random random = new Random();
        /// <summary>
        /// Moves thing along X by move.X unless it would reach a bound. Touching or passing max
        /// puts its far edge on max and returns 1; touching or passing min puts it at min and
        /// returns -1; otherwise it returns 0. The max test runs first. Example: max 100, Size.X
        /// 20, Position.X 75, move 10: 75+20+10 = 105 ≥ 100, so Position.X becomes 80 and the
        /// result is 1.
        /// </summary>
        public static int MoveObjectX(float min, float max, WorldObject thing, Vector3 move)
        {
            //Move the player by the correct amount
            if (thing.Position.X + thing.Size.X + move.X >= max)
            {
                thing.Position.X = max - thing.Size.X;
                move.X = 0;
                return 1;
            }
            else if (thing.Position.X + move.X <= min)
            {
                thing.Position.X = min;
                move.X = 0;
                return -1;
            }
            thing.Position.X += move.X;
            return 0;
        }
        /// <summary>
        /// Same clamping and return codes along Y.
        /// </summary>
        public static int MoveObjectY(float min, float max, WorldObject thing, Vector3 move)
        {
            if (thing.Position.Y + thing.Size.Y + move.Y >= max)
            {
                thing.Position.Y = max - thing.Size.Y;
                move.Y = 0;
                return 1;
            }
            else if (thing.Position.Y + move.Y <= min)
            {
                thing.Position.Y = min;
                move.Y = 0;
                return -1;
            }
            thing.Position.Y += move.Y;
            return 0;
        }
        /// <summary>
        /// Same clamping and return codes along Z.
        /// </summary>
        public static int MoveObjectZ(float min, float max, WorldObject thing, Vector3 move)
        {
            //Move the player by the correct amount
            if (thing.Position.Z + thing.Size.Z + move.Z >= max)
            {
                thing.Position.Z = max - thing.Size.Z;
                move.Z = 0;
                return 1;
            }
            else if (thing.Position.Z + move.Z <= min)
            {
                thing.Position.Z = min;
                move.Z = 0;
                return -1;
            }
            thing.Position.Z += move.Z;
            return 0;
        }
        /// <summary>
        /// Moves Velocity.X toward zero by friction, stopping at zero instead of reversing.
        /// Example: 2 with friction 0.5 becomes 1.5; 0.3 would become -0.2, whose sign differs, so
        /// it is set to 0. A zero velocity has sign 0, so the friction term is 0 and it stays 0.
        /// </summary>
        public static void FrictionX(DynamicObject player, float friction)
        {
            friction = -Math.Sign(player.Velocity.X) * friction;
            if (Math.Sign(player.Velocity.X + friction) != Math.Sign(player.Velocity.X))
                player.Velocity.X = 0;
            else
                player.Velocity.X += friction;
        }
        /// <summary>
        /// Same as FrictionX, applied to Velocity.Y.
        /// </summary>
        public static void FrictionY(DynamicObject player, float friction)
        {
            friction = -Math.Sign(player.Velocity.Y) * friction;
            if (Math.Sign(player.Velocity.Y + friction) != Math.Sign(player.Velocity.Y))
                player.Velocity.Y = 0;
            else
                player.Velocity.Y += friction;
        }
        /// <summary>
        /// True only when the boxes overlap on all three axes. The inequalities are strict, so
        /// boxes that merely touch on a face do not count.
        /// </summary>
        public static bool Overlap(WorldObject one, WorldObject two)
        {
            if (one.Position.Y + one.Size.Y > two.Position.Y && one.Position.Y < two.Position.Y + two.Size.Y)
            {
                if (one.Position.X + one.Size.X > two.Position.X && one.Position.X < two.Position.X + two.Size.X)
                {
                    if (one.Position.Z + one.Size.Z > two.Position.Z && one.Position.Z < two.Position.Z + two.Size.Z)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same strict three-axis test as Overlap, against a box given by corner position and size.
        /// </summary>
        public static bool InBoxOverlap(WorldObject thing, Vector3 position, Vector3 size)
        {
            if (thing.Position.Y + thing.Size.Y > position.Y && thing.Position.Y < position.Y + size.Y)
            {
                if (thing.Position.X + thing.Size.X > position.X && thing.Position.X < position.X + size.X)
                {
                    if (thing.Position.Z + thing.Size.Z > position.Z && thing.Position.Z < position.Z + size.Z)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Considers only objects that overlap player on Y and Z. An object whose right edge is at
        /// or left of the player's right edge raises min to that edge. An object starting at or
        /// past the player's right edge lowers max to its left edge. Example: player at X 100 with
        /// size 20; an object at X 40 with size 30 gives min 70, and one at X 150 gives max 150.
        /// </summary>
        public static float[] MaxMinX(float min, float max, WorldObject player, List<WorldObject> objectList)
        {
            foreach (var thing in objectList)
            {
                if (player.Position.Y + player.Size.Y > thing.Position.Y && player.Position.Y < thing.Position.Y + thing.Size.Y)
                {
                    if (player.Position.Z + player.Size.Z > thing.Position.Z && player.Position.Z < thing.Position.Z + thing.Size.Z)
                    {
                        // Because of else-if, an object can set at most one of the two bounds.
                        if (thing.Position.X + thing.Size.X > min && thing.Size.X + thing.Position.X <= player.Position.X + player.Size.X)
                        {
                            min = thing.Size.X + thing.Position.X;
                        }
                        else if (thing.Position.X < max && thing.Position.X >= player.Position.X + player.Size.X)
                        {
                            max = thing.Position.X;
                        }
                    }
                }
            }
            return new float[2] { min, max };
        }
        /// <summary>
        /// Same sweep as MaxMinX along Y, considering only objects that overlap player on X and Z.
        /// </summary>
        public static float[] MaxMinY(float min, float max, WorldObject player, List<WorldObject> objectList)
        {
            foreach (var thing in objectList)
            {
                if (player.Position.X + player.Size.X > thing.Position.X && player.Position.X < thing.Position.X + thing.Size.X)
                {
                    if (player.Position.Z + player.Size.Z > thing.Position.Z && player.Position.Z < thing.Position.Z + thing.Size.Z)
                    {
                        if (thing.Position.Y + thing.Size.Y > min && thing.Size.Y + thing.Position.Y <= player.Position.Y + player.Size.Y)
                        {
                            min = thing.Size.Y + thing.Position.Y;
                        }
                        else if (thing.Position.Y < max && thing.Position.Y >= player.Position.Y + player.Size.Y)
                        {
                            max = thing.Position.Y;
                        }
                    }
                }
            }
            return new float[2] { min, max };
        }
        /// <summary>
        /// Same sweep along Z, considering only objects that overlap player on X and Y. Here the
        /// two bound checks are separate ifs, not else-if.
        /// </summary>
        public static float[] MaxMinZ(float min, float max, WorldObject player, List<WorldObject> objectList)
        {
            foreach (var thing in objectList)
            {
                if (player.Position.X + player.Size.X > thing.Position.X && player.Position.X < thing.Position.X + thing.Size.X)
                {
                    if (player.Position.Y + player.Size.Y > thing.Position.Y && player.Position.Y < thing.Position.Y + thing.Size.Y)
                    {
                        if (thing.Position.Z + thing.Size.Z > min && thing.Size.Z + thing.Position.Z <= player.Position.Z + player.Size.Z)
                        {
                            min = thing.Size.Z + thing.Position.Z;
                        }
                        if (thing.Position.Z < max && thing.Position.Z >= player.Position.Z + player.Size.Z)
                        {
                            max = thing.Position.Z;
                        }
                    }
                }
            }
            return new float[2] { min, max };
        }
        /// <summary>
        /// Same as MaxMinZ, but skips the entry that is player itself. So a list containing the
        /// player does not raise min to the player's own top.
        /// </summary>
        public static float[] CarefulMaxMinZ(float min, float max, WorldObject player, List<WorldObject> objectList)
        {
            foreach (var thing in objectList)
            {
                if (player.Position.X + player.Size.X > thing.Position.X && player.Position.X < thing.Position.X + thing.Size.X)
                {
                    if (player.Position.Y + player.Size.Y > thing.Position.Y && player.Position.Y < thing.Position.Y + thing.Size.Y)
                    {
                        if (thing.Position.Z + thing.Size.Z > min && thing.Size.Z + thing.Position.Z <= player.Position.Z + player.Size.Z)
                        {
                            if (thing != player)
                                min = thing.Size.Z + thing.Position.Z;
                        }
                        if (thing.Position.Z < max && thing.Position.Z >= player.Position.Z + player.Size.Z)
                        {
                            if (thing != player)
                                max = thing.Position.Z;
                        }
                    }
                }
            }
            return new float[2] { min, max };
        }
    }
}
