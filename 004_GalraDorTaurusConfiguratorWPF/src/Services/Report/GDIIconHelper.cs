using System.Drawing;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    /// <summary>
    /// GDI+ shapes of the consistency markers drawn on the floor images.
    /// </summary>
    internal static class GDIIconHelper
    {
        /// <summary>
        /// Fills the diamond whose corners are the middles of the bounds' sides.
        /// </summary>
        public static void FillDiamond(Graphics graphics, Brush brush, RectangleF bounds)
        {
            graphics.FillPolygon(brush, new[]
            {
                new PointF(bounds.Left + bounds.Width / 2, bounds.Top),
                new PointF(bounds.Right, bounds.Top + bounds.Height / 2),
                new PointF(bounds.Left + bounds.Width / 2, bounds.Bottom),
                new PointF(bounds.Left, bounds.Top + bounds.Height / 2),
            });
        }

        /// <summary>
        /// Fills the upward triangle standing on the bounds' bottom side.
        /// </summary>
        public static void FillTriangle(Graphics graphics, Brush brush, RectangleF bounds)
        {
            graphics.FillPolygon(brush, new[]
            {
                new PointF(bounds.Left + bounds.Width / 2, bounds.Top),
                new PointF(bounds.Right, bounds.Bottom),
                new PointF(bounds.Left, bounds.Bottom),
            });
        }
    }
}
