/*
 * Converts between RGB colours and hue, saturation and brightness, carrying the alpha byte through
 * unchanged. FromColor derives all three components from one Color, and ToColor rebuilds a Color
 * from them. A caller can therefore change B in between to lighten or darken a colour while its
 * hue and saturation stay fixed.
 */
using System;
using System.Windows.Media;

namespace Sticky
{
    /// <summary>
    /// A colour as hue, saturation and brightness (HSB, also called HSV), keeping its alpha.
    /// </summary>
    public class HSBColor
    {
        private byte _A;
        private double _H;      //  Hue, 0..360 degrees.
        private double _S;      //  Saturation, 0..1.

        /// <summary>
        /// Brightness, 0..1.
        /// </summary>
        public double B { get; set; }

        public static HSBColor FromColor(Color color)
        {
            double r = color.R / 255.0;
            double g = color.G / 255.0;
            double b = color.B / 255.0;
            double max = Math.Max(r, Math.Max(g, b));
            double delta = max - Math.Min(r, Math.Min(g, b));

            HSBColor hsb = new HSBColor();
            hsb._A = color.A;
            hsb.B = max;
            // Black has max 0, so its saturation is set to 0 rather than dividing by zero.
            hsb._S = max == 0 ? 0 : delta / max;
            // Greys, with all three channels equal, have no defined hue, so 0 is used.
            if (delta == 0)
            {
                hsb._H = 0;
            }
            else if (max == r)
            {
                hsb._H = 60 * ((g - b) / delta);
            }
            else if (max == g)
            {
                hsb._H = 60 * ((b - r) / delta + 2);
            }
            else
            {
                hsb._H = 60 * ((r - g) / delta + 4);
            }
            // Only the red branch can go negative, when g < b: for (1, 0, 0.5), 60 * ((0 - 0.5) /
            // 1) = -30, which becomes 330.
            if (hsb._H < 0)
            {
                hsb._H += 360;
            }
            return hsb;
        }

        public Color ToColor()
        {
            // B is public and may have been set outside 0..1, so it is clamped before use.
            double v = Math.Max(0, Math.Min(1, B));
            double sector = _H / 60;
            // The sector 0..5 decides which channel gets v; the % 6 sends a hue of 360 back to
            // sector 0.
            int i = (int)Math.Floor(sector) % 6;
            double f = sector - Math.Floor(sector);
            double p = v * (1 - _S);
            double q = v * (1 - _S * f);
            double t = v * (1 - _S * (1 - f));
            switch (i)
            {
                case 0:
                    return FromRgb(v, t, p);
                case 1:
                    return FromRgb(q, v, p);
                case 2:
                    return FromRgb(p, v, t);
                case 3:
                    return FromRgb(p, q, v);
                case 4:
                    return FromRgb(t, p, v);
                default:
                    return FromRgb(v, p, q);
            }
        }

        private Color FromRgb(double r, double g, double b)
        {
            return Color.FromArgb(_A, (byte)Math.Round(r * 255), (byte)Math.Round(g * 255), (byte)Math.Round(b * 255));
        }
    }
}
