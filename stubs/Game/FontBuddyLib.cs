// Stand-in for the FontBuddyLib library (not served here). No font file can be rasterized on this machine, so
// a font is built at load time with fixed glyph metrics for its size (each glyph a solid block), and measured
// and drawn through MonoGame's real SpriteFont and SpriteBatch.
using System;
using System.Collections.Generic;
using System.Linq;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FontBuddyLib
{
    public enum Justify
    {
        Left,
        Center,
        Right,
    }

    public interface IFontBuddy : IDisposable
    {
        void LoadContent(ContentManager content, string resourceName, bool useFontBuddyPlus, int fontSize);
        Vector2 MeasureString(string text);
        void Write(string text, Vector2 position, Justify justification, float scale, Color color, SpriteBatch spriteBatch, GameClock time);
        bool NeedsToShrink(string text, float scale, int rowWidth);
        float ScaleToFit(string text, int rowWidth);
        List<string> BreakTextIntoList(string text, int rowWidth);
    }

    public class FontBuddyPlus : IFontBuddy
    {
        Texture2D glyphTexture;

        protected SpriteFont Font { get; private set; }

        /// <summary>Builds the font for this size: glyphs half the size wide, lines 1.2 times the size high.</summary>
        public void LoadContent(ContentManager content, string resourceName, bool useFontBuddyPlus, int fontSize)
        {
            var graphics = (IGraphicsDeviceService)content.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            int cellWidth = Math.Max(1, fontSize / 2), lineSpacing = Math.Max(1, fontSize * 6 / 5);
            int blockWidth = Math.Max(1, fontSize * 2 / 5), blockHeight = Math.Max(1, fontSize * 3 / 5);
            glyphTexture = new Texture2D(graphics.GraphicsDevice, blockWidth, blockHeight);
            glyphTexture.SetData(Enumerable.Repeat(Color.White, blockWidth * blockHeight).ToArray());

            var characters = Enumerable.Range(32, 95).Select(x => (char)x).ToList();
            var block = new Rectangle(0, 0, blockWidth, blockHeight);
            Font = new SpriteFont(glyphTexture,
                characters.Select(x => x == ' ' ? Rectangle.Empty : block).ToList(),
                characters.Select(x => new Rectangle((cellWidth - blockWidth) / 2, (lineSpacing - blockHeight) / 2, cellWidth, lineSpacing)).ToList(),
                characters, lineSpacing, 0f,
                characters.Select(x => new Vector3(0f, cellWidth, 0f)).ToList(), '?');
        }

        /// <summary>A fallback font for other scripts: the fixed metrics already cover every character.</summary>
        public void AddFont(ContentManager content, string resourceName, int fontSize)
        {
        }

        public Vector2 MeasureString(string text) => Font.MeasureString(text ?? string.Empty);

        public virtual void Write(string text, Vector2 position, Justify justification, float scale, Color color,
            SpriteBatch spriteBatch, GameClock time)
        {
            var width = MeasureString(text).X * scale;
            position.X -= justification == Justify.Center ? width / 2f : justification == Justify.Right ? width : 0f;
            spriteBatch.DrawString(Font, text ?? string.Empty, position, color, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }

        public bool NeedsToShrink(string text, float scale, int rowWidth) => MeasureString(text).X * scale > rowWidth;

        public float ScaleToFit(string text, int rowWidth) => rowWidth / MeasureString(text).X;

        /// <summary>Word-wraps the text into lines no wider than the row (a longer word keeps a line of its own).</summary>
        public List<string> BreakTextIntoList(string text, int rowWidth)
        {
            var lines = new List<string>();
            var line = string.Empty;
            foreach (var word in (text ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var longer = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && MeasureString(longer).X > rowWidth)
                {
                    lines.Add(line);
                    longer = word;
                }
                line = longer;
            }
            if (line.Length > 0)
            {
                lines.Add(line);
            }
            return lines;
        }

        public void Dispose() => glyphTexture?.Dispose();
    }

    /// <summary>Text with a black outline of the given width around it.</summary>
    public class FontBuddyPlusStroked : FontBuddyPlus
    {
        readonly int strokeWidth;

        public FontBuddyPlusStroked(int strokeWidth) => this.strokeWidth = strokeWidth;

        public override void Write(string text, Vector2 position, Justify justification, float scale, Color color,
            SpriteBatch spriteBatch, GameClock time)
        {
            var stroke = new Color(Color.Black, color.A);
            for (var x = -1; x <= 1; x++)
            {
                for (var y = -1; y <= 1; y++)
                {
                    if (x != 0 || y != 0)
                    {
                        base.Write(text, position + new Vector2(x, y) * strokeWidth * scale, justification, scale, stroke, spriteBatch, time);
                    }
                }
            }
            base.Write(text, position, justification, scale, color, spriteBatch, time);
        }
    }
}
