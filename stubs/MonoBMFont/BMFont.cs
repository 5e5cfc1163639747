// Stand-in for the MonoBMFont library (AngelCode bitmap fonts for MonoGame), which NuGet does not serve.
// Cyotek.Drawing.BitmapFont parses the .fnt file; MonoGame's own SpriteFont measures and draws the glyphs.
using System.IO;
using System.Linq;
using Cyotek.Drawing.BitmapFont;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoBMFont
{
    public class FontData
    {
        internal readonly BitmapFont Font = new BitmapFont();

        public static FontData Load(Stream stream)
        {
            var data = new FontData();
            data.Font.Load(stream);
            return data;
        }
    }

    public class BMFont
    {
        internal readonly SpriteFont SpriteFont;

        public BMFont(Texture2D texture, FontData data, float spacing, char defaultCharacter)
        {
            var glyphs = data.Font.Characters.Values.OrderBy(c => c.Char).ToList();
            SpriteFont = new SpriteFont(texture,
                glyphs.Select(c => new Rectangle(c.X, c.Y, c.Width, c.Height)).ToList(),
                glyphs.Select(c => new Rectangle(c.XOffset, c.YOffset, c.XAdvance, data.Font.LineHeight)).ToList(),
                glyphs.Select(c => c.Char).ToList(),
                data.Font.LineHeight, spacing,
                glyphs.Select(c => new Vector3(0, c.Width, c.XAdvance - c.Width)).ToList(),
                defaultCharacter);
        }

        public char DefaultCharacter
        {
            get => SpriteFont.DefaultCharacter ?? ' ';
            set => SpriteFont.DefaultCharacter = value;
        }

        public Vector2 MeasureString(string text) => SpriteFont.MeasureString(text);
    }

    public static class SpriteBatchExtensions
    {
        public static void DrawString(this SpriteBatch spriteBatch, BMFont font, string text, Vector2 position, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            spriteBatch.DrawString(font.SpriteFont, text, position, color, rotation, origin, scale, effects, layerDepth);
        }
    }
}
