// Stand-in for the PrimitiveBuddy library (not served here): lines drawn through the SpriteBatch as a
// stretched and rotated white pixel, between the caller's Begin and End.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PrimitiveBuddy
{
    public interface IPrimitive
    {
        float Thickness { get; set; }

        void Line(Vector2 start, Vector2 end, Color color);
    }

    public class Primitive : IPrimitive
    {
        readonly SpriteBatch spriteBatch;
        readonly Texture2D pixel;

        public Primitive(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch)
        {
            this.spriteBatch = spriteBatch;
            pixel = new Texture2D(graphicsDevice, 1, 1);
            pixel.SetData(new[] { Color.White });
        }

        public float Thickness { get; set; } = 1f;

        public void Line(Vector2 start, Vector2 end, Color color)
        {
            var line = end - start;
            var angle = (float)Math.Atan2(line.Y, line.X);
            spriteBatch.Draw(pixel, start, null, color, angle, new Vector2(0f, 0.5f), new Vector2(line.Length(), Thickness),
                SpriteEffects.None, 0f);
        }
    }
}
