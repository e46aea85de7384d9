/*
 * Holds a 2D position and a sprite name for one tile, with no behaviour of its own.
 */
using System;
using Microsoft.Xna;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    public class Tile
    {
        public Vector2 Position;
        public String SpriteName;

        public Tile(Vector2 Position, String SpriteName)
        {
            this.Position = Position;
            this.SpriteName = SpriteName;
        }
    }
}
