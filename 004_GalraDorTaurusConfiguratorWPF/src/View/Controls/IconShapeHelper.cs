/*
 * Extension methods that build filled WPF shapes sized to fit a given element, for use as icons.
 * Each shape takes its size from the element's Width and Height, so these must be set explicitly;
 * WPF leaves them NaN by default. Each method draws a 3-unit stroke. When no stroke brush is
 * given, the fill brush is reused, so the outline blends into the fill.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

internal static class IconShapeHelper
{

    /// <summary>
    /// Apex at top centre, base along the bottom, inset one unit from the edges; a 20x20 element
    /// gives (10,1), (19,19), (1,19).
    /// </summary>
    public static Shape CreateTriangle(this FrameworkElement control, Brush fillBrush, Brush strokeBrush = null)
    {
        return new Polygon
        {
            Points = new PointCollection
            {
                new Point(control.Width / 2, 1),
                new Point(control.Width - 1, control.Height - 1),
                new Point(1, control.Height - 1)
            },
            Fill = fillBrush,
            Stroke = strokeBrush ?? fillBrush,
            StrokeThickness = 3
        };
    }

    /// <summary>
    /// Sized one unit smaller than the element in each direction, e.g. 19x19 for a 20x20 element.
    /// </summary>
    public static Shape CreateRectangle(this FrameworkElement control, Brush fillBrush, Brush strokeBrush = null)
    {
        return new Rectangle
        {
            Width = control.Width - 1,
            Height = control.Height - 1,
            Fill = fillBrush,
            Stroke = strokeBrush ?? fillBrush,
            StrokeThickness = 3
        };
    }

    public static Shape CreateEllipse(this FrameworkElement control, Brush fillBrush, Brush strokeBrush = null)
    {
        return new Ellipse
        {
            Width = control.Width - 1,
            Height = control.Height - 1,
            Fill = fillBrush,
            Stroke = strokeBrush ?? fillBrush,
            StrokeThickness = 3
        };
    }

    /// <summary>
    /// Points at the midpoint of each edge, inset one unit; a 20x20 element gives (10,1), (19,10),
    /// (10,19), (1,10).
    /// </summary>
    public static Shape CreateDiamond(this FrameworkElement control, Brush fillBrush, Brush strokeBrush = null)
    {

        return new Polygon
        {
            Points = new PointCollection
            {
                new Point(control.Width / 2, 1),
                new Point(control.Width - 1, control.Height / 2),
                new Point(control.Width / 2, control.Height - 1),
                new Point(1, control.Height / 2),
            },
            Fill = fillBrush,
            Stroke = strokeBrush ?? fillBrush,
            StrokeThickness = 3
        };

    }
}
