/*
 * Each getter draws its image into a new Bitmap on every read, so the caller owns each returned
 * bitmap; the Graphics, brush, pen and font are disposed before it is returned.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CleanMyPC.Properties
{
    /// <summary>
    /// The splash screen's images, drawn here rather than shipped as files: its background and
    /// its close and minimize glyphs.
    /// </summary>
    internal partial class Resources
    {
        internal static Bitmap splash_back
        {
            get
            {
                // The gradient rectangle matches the bitmap's 500 by 335 size, so the fill runs
                // from white at the top to a light grey-blue at the bottom.
                var bitmap = new Bitmap(500, 335);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (var brush = new LinearGradientBrush(new Rectangle(0, 0, 500, 335), Color.White, Color.FromArgb(226, 232, 240), LinearGradientMode.Vertical))
                using (var font = new Font("Verdana", 28F, FontStyle.Bold, GraphicsUnit.Pixel))
                {
                    graphics.FillRectangle(brush, 0, 0, 500, 335);
                    // The title is drawn at a fixed point, 150 px across and 120 px down, not
                    // centered by measuring the text.
                    graphics.DrawString("CleanMyPC", font, Brushes.SteelBlue, 150, 120);
                }
                return bitmap;
            }
        }

        internal static Bitmap splash_close
        {
            get
            {
                return Glyph((graphics, pen) =>
                {
                    // Lines from (1,1) to (9,9) and from (1,9) to (9,1) cross into an X.
                    graphics.DrawLine(pen, 1, 1, 9, 9);
                    graphics.DrawLine(pen, 1, 9, 9, 1);
                });
            }
        }

        internal static Bitmap splash_minimize
        {
            get { return Glyph((graphics, pen) => graphics.DrawLine(pen, 1, 9, 9, 9)); }
        }

        private static Bitmap Glyph(System.Action<Graphics, Pen> draw)
        {
            // Both glyphs share this 11 by 11 canvas and a grey pen two pixels wide.
            var bitmap = new Bitmap(11, 11);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var pen = new Pen(Color.FromArgb(144, 144, 144), 2))
            {
                draw(graphics, pen);
            }
            return bitmap;
        }
    }
}
