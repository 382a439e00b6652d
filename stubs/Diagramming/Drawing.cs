// Stand-in for the diagramming library's drawing types (MindFusion.Drawing): a small working
// replacement written for this program, not the library itself.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace MindFusion.Drawing
{
    /// <summary>
    /// A brush that can be saved as text (Format) and turned into the System.Drawing brush it
    /// stands for.
    /// </summary>
    public abstract class Brush
    {
        internal abstract System.Drawing.Brush CreateGdiBrush(RectangleF rect);
        internal abstract string Format();

        internal static Color ParseColor(string s)
        {
            return Color.FromArgb(int.Parse(s.TrimStart('#'), NumberStyles.HexNumber));
        }

        internal static string FormatColor(Color c)
        {
            return "#" + c.ToArgb().ToString("X8");
        }
    }

    public class SolidBrush : Brush
    {
        private readonly Color color;

        public SolidBrush(Color color)
        {
            this.color = color;
        }

        /// <summary>"#AARRGGBB"</summary>
        public SolidBrush(string color) : this(ParseColor(color))
        {
        }

        internal override System.Drawing.Brush CreateGdiBrush(RectangleF rect)
        {
            return new System.Drawing.SolidBrush(color);
        }

        internal override string Format()
        {
            return FormatColor(color);
        }
    }

    public class LinearGradientBrush : Brush
    {
        private readonly Color color1, color2;
        private readonly float angle;

        public LinearGradientBrush(Color color1, Color color2, float angle)
        {
            this.color1 = color1;
            this.color2 = color2;
            this.angle = angle;
        }

        /// <summary>"angle;#AARRGGBB;#AARRGGBB;..."</summary>
        public LinearGradientBrush(string text)
        {
            string[] f = text.Split(';');
            angle = float.Parse(f[0], CultureInfo.InvariantCulture);
            color1 = ParseColor(f[1]);
            color2 = ParseColor(f[2]);
        }

        internal override System.Drawing.Brush CreateGdiBrush(RectangleF rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return new System.Drawing.SolidBrush(color1);
            return new System.Drawing.Drawing2D.LinearGradientBrush(rect, color1, color2, angle);
        }

        internal override string Format()
        {
            return angle.ToString(CultureInfo.InvariantCulture) + ";" + FormatColor(color1) + ";" + FormatColor(color2);
        }
    }

    public class PathGradientBrush : Brush
    {
        private readonly Color center, surround;

        /// <summary>"#AARRGGBB;#AARRGGBB;...": the centre colour, then the edge colour.</summary>
        public PathGradientBrush(string text)
        {
            string[] f = text.Split(';');
            center = ParseColor(f[0]);
            surround = ParseColor(f[1]);
        }

        internal override System.Drawing.Brush CreateGdiBrush(RectangleF rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return new System.Drawing.SolidBrush(center);
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rect);
            System.Drawing.Drawing2D.PathGradientBrush brush = new System.Drawing.Drawing2D.PathGradientBrush(path);
            brush.CenterColor = center;
            brush.SurroundColors = new Color[] { surround };
            return brush;
        }

        internal override string Format()
        {
            return FormatColor(center) + ";" + FormatColor(surround);
        }
    }

    public class Pen
    {
        private readonly Color color;
        private readonly float width;

        public Pen(Color color, float width)
        {
            this.color = color;
            this.width = width;
        }

        internal System.Drawing.Pen CreateGdiPen()
        {
            return new System.Drawing.Pen(color, width);
        }
    }
}
