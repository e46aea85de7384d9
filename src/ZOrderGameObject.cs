using System;
using System.Collections.Generic;
using Microsoft.Xna;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    /// <summary>
    /// Orders game objects by depth in Z.
    /// </summary>
    public class ZOrderGameObject : IComparer<GameObject>
    {
        /// <summary>
        /// Compare the depth of one gameobject vs another for display order
        /// </summary>
        public int Compare(GameObject x, GameObject y)
        {
            return x.Position.Z.CompareTo(y.Position.Z);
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
            return aYcoord.CompareTo(bYcoord);
        }
    }
    
}
