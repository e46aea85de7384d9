using System;
using System.Collections.Generic;
using Microsoft.Xna;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    /// <summary>
    /// Orders game objects by depth; the float difference is truncated to int, so objects less than
    /// one unit apart in Z compare as equal.
    /// </summary>
    public class ZOrderGameObject : IComparer<GameObject>
    {
        /// <summary>
        /// Compare the depth of one gameobject vs another for display order
        /// </summary>
        public int Compare(GameObject x, GameObject y)
        {
            return (int)(x.Position.Z - y.Position.Z);
        }
    }
    public class DrawOrder : IComparer<Object>
    {
        /// <summary>
        /// Orders world objects for drawing by their on-screen depth
        /// </summary>
        public int Compare(Object x, Object y)
        {
            // Both arguments must be WorldObjects or the cast throws.
            WorldObject a = (WorldObject)x;
            WorldObject b = (WorldObject)y;
            // Screen depth is Y plus the top of the object (Z plus height), so a taller or raised
            // object sorts later and is drawn over.
            float aYcoord = a.Position.Y + (a.Position.Z + a.Size.Z);
            float bYcoord = b.Position.Y + (b.Position.Z + b.Size.Z);
            // The difference is truncated, so depths within one unit of each other count as equal.
            return (int)(aYcoord - bYcoord);
        }
    }
    
}
