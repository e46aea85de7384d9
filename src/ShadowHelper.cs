/*
 * Builds shadow textures from static collision objects. CreateEnvironmentShadowTexture paints
 * every static footprint black into an offscreen render target. CreateShadowTexture makes a
 * texture for one object: ProjectZPlane finds the highest static top at or below the object under
 * each footprint cell. Each shadow pixel is then moved by the object's height minus that surface,
 * and PointHidden drops pixels that a static object covers. TextureTo2DArray supplies the shadow
 * sprite's pixels indexed by [x, y].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace lawnDefense
{
    public static class ShadowHelper
    {
        public static Texture2D CreateEnvironmentShadowTexture(GraphicsDevice graphics, Texture2D shadow, SpriteBatch spriteBatch, int width, int height, List<WorldObject> staticList)
        {
            // The target carries its own depth buffer of its size, since the target may be
            // larger than the back buffer's depth buffer.
            RenderTarget2D target = new RenderTarget2D(graphics, width, height, false, SurfaceFormat.Color, DepthFormat.Depth24);
            graphics.SetRenderTarget(target);
            spriteBatch.Begin();
            // Only X, Y and size are used, so each footprint is drawn whatever the object's
            // height.
            foreach (WorldObject thing in staticList)
                spriteBatch.Draw(shadow, new Rectangle((int)thing.Position.X, (int)thing.Position.Y, (int)thing.Size.X, (int)thing.Size.Y), Color.Black);
            spriteBatch.End();
            // The back buffer must be restored before returning, or later drawing goes to the
            // offscreen target.
            graphics.SetRenderTarget(null);
            return target;
        }

        public static Texture2D CreateShadowTexture(GraphicsDevice graphics, Texture2D shadow, WorldObject thing, List<WorldObject> staticList)
        {
            int[,] CastArray = ProjectZPlane(new Rectangle((int)thing.Position.X, (int)thing.Position.Y, (int)thing.Size.X, (int)thing.Size.X), (int)thing.Position.Z, staticList);
            Color[,] ShadowColours = TextureTo2DArray(shadow);
            Texture2D myTexture = new Texture2D(graphics, (int)thing.Size.X, (int)(thing.Position.Z + thing.Size.Y));
            Color[] colorData = new Color[(int)thing.Size.X * (int)(thing.Position.Z + thing.Size.Y)];
            for (int i = 0; i < colorData.Length; i++)
                colorData[i] = Color.Transparent;
            // Rows are shifted by Position.Z minus the surface height under the pixel. Example: an
            // object at Z 40 over a 10-high block sends pixel row y to row y + 30. The texture
            // height, Position.Z + Size.Y, leaves room for the largest shift, which happens over
            // ground at height 0.
            int offset = (int)thing.Position.Z;
            for (int x = 0; x < CastArray.GetUpperBound(0) + 1; x++)
            {
                for (int y = 0; y < CastArray.GetUpperBound(1) + 1; y++)
                {
                    // Pixels that PointHidden reports as covered by a static object stay
                    // transparent.
                    if (!PointHidden(x + (int)thing.Position.X, (int)thing.Position.Y + y, CastArray[x, y], staticList))
                        colorData[x + (y + offset - CastArray[x, y]) * (CastArray.GetUpperBound(1) + 1)] = ShadowColours[x, y];
                }
            }
            myTexture.SetData(colorData);
            return myTexture;
        }

        public static int[,] ProjectZPlane(Rectangle rec, int height, List<WorldObject> objectList)
        {
            //M[X][Y]
            int[,] CastArray = new int[rec.Width, rec.Height];
            for (int x = 0; x < rec.Width; x++)
            {
                for (int y = 0; y < rec.Height; y++)
                {
                    CastArray[x, y] = 0;
                }
            }
            foreach (var thing in objectList)
            {
                // Only objects whose top is at or below height can receive the shadow; taller ones
                // are ignored.
                if (thing.Position.Z + thing.Size.Z <= height)
                {
                    if (rec.X + rec.Width > thing.Position.X && rec.X < thing.Position.X + thing.Size.X)
                    {
                        if (rec.Y + rec.Height > thing.Position.Y && rec.Y < thing.Position.Y + thing.Size.Y)
                        {
                            // Clips the object's footprint to rec in local coordinates. Example:
                            // rec.X 100 with width 64 and an object at X 140 with size 50 give
                            // columns 40 to 63.
                            int maxW = (int)Math.Min(thing.Position.X + thing.Size.X - rec.X, rec.Width);
                            int minW = (int)Math.Max(thing.Position.X - rec.X, 0);
                            int maxH = (int)Math.Min(thing.Position.Y + thing.Size.Y - rec.Y, rec.Height);
                            int minH = (int)Math.Max(thing.Position.Y - rec.Y, 0);
                            for(int x = minW; x < maxW; x++)
                            {
                                for (int y = minH; y < maxH; y++)
                                {
                                    // Keeps the highest top per cell; cells with nothing below
                                    // stay 0.
                                    if (thing.Position.Z + thing.Size.Z > CastArray[x, y])
                                        CastArray[x, y] = (int)(thing.Position.Z + thing.Size.Z);
                                }
                            }
                        }
                    }
                }
            }
            return CastArray;
        }
        /// <summary>
        /// True when some object in the list covers point (x, y) at height z. All of these must
        /// hold: x lies strictly inside the object's X span, y is at or past its Y, y - z falls
        /// inside its Y span shifted by its Z extent (open interval), and z is below its top.
        /// </summary>
        public static bool PointHidden(int x, int y, int z, List<WorldObject> list)
        {
            foreach (var thing in list)
            {
                if (x > thing.Position.X && x < thing.Position.X + thing.Size.X)
                {
                    if (y >= thing.Position.Y)
                    {
                        if (y - z < thing.Position.Y + thing.Size.Y - thing.Position.Z && y - z > thing.Position.Y - thing.Position.Z - thing.Size.Z)
                        {
                            if (z < thing.Position.Z + thing.Size.Z)
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies a row-major pixel array into [x, y] form: pixel (x, y) is element x + y * Width.
        /// For example, (1, 2) in a 4-wide texture is element 9.
        /// </summary>
        public static Color[,] TextureTo2DArray(Texture2D texture)
        {
            Color[] colors1D = new Color[texture.Width * texture.Height];
            texture.GetData(colors1D);
            Color[,] colors2D = new Color[texture.Width, texture.Height];
            for (int x = 0; x < texture.Width; x++)
                for (int y = 0; y < texture.Height; y++)
                    colors2D[x, y] = colors1D[x + y * texture.Width];
            return colors2D;
        }
    }
}
