/*
 * Draws a radio-efficiency gauge as three nested 90° arc bands opening upward around a black
 * center dot. Setting RadioEfficiency lights 3, 2, 1 or 0 bands by choosing a style key per band.
 * The keys are stored in fields and applied to the current paths at once. RedrawUI rebuilds every
 * shape from the canvas size and reapplies the stored keys, so the efficiency state survives
 * redraws. Redraws run at construction, on every load, and on each change of ActualWidth or
 * ActualHeight while the control is loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;
using System.Windows.Markup;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.Controls
{
    /// <summary>
    /// Interazione logica per RadioEfficiencyIndicator.xaml
    /// </summary>
    public partial class RadioEfficiencyIndicator : UserControl
    {
        /// <summary>
        /// The default NotAvailable matches the initial style keys, because the change callback
        /// does not run for the default value.
        /// </summary>
        public static readonly DependencyProperty RadioEfficiencyProperty = DependencyProperty.Register(
            nameof(RadioEfficiency),
            typeof(ChildDeviceEfficiency),
            typeof(RadioEfficiencyIndicator),
            new FrameworkPropertyMetadata(ChildDeviceEfficiency.NotAvailable, OnRadioEfficiencyPropertyChanged)
            );
        public ChildDeviceEfficiency RadioEfficiency
        {
            get => (ChildDeviceEfficiency)this.GetValue(RadioEfficiencyProperty);
            set => this.SetValue(RadioEfficiencyProperty, value);
        }

        /// <summary>
        /// Replaced on each RedrawUI; the change callback restyles whichever instances are current,
        /// so RedrawUI must have run before any value is set.
        /// </summary>
        Path arcSegmentGood;
        Path arcSegmentNormal;
        Path arcSegmentBad;
        Ellipse centerEllipse;

        /// <summary>
        /// Sets all three keys in one branch, then applies them, so the bands never show a mix of
        /// old and new state.
        /// </summary>
        private static void OnRadioEfficiencyPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var obj = (RadioEfficiencyIndicator)source;
            var state = (ChildDeviceEfficiency)e.NewValue;
            switch (state)
            {
                // Good lights all three bands with one shared style, and it is the only case with
                // an "_alt" variant. Medium greys out the outer band, and Bad lights only the
                // inner band.
                case ChildDeviceEfficiency.Good:
                    {
                        var useAlternativeColor = obj.UseAlternativeColors ? "_alt" : string.Empty;
                        obj.arcSegmentGoodStyleKey = $"goodPathStyle{useAlternativeColor}";
                        obj.arcSegmentNormalStyleKey = $"goodPathStyle{useAlternativeColor}";
                        obj.arcSegmentBadStyleKey = $"goodPathStyle{useAlternativeColor}";

                        break;
                    }
                case ChildDeviceEfficiency.Medium:
                    {
                        obj.arcSegmentGoodStyleKey = "notAvailablePathStyle";
                        obj.arcSegmentNormalStyleKey = "normalPathStyle";
                        obj.arcSegmentBadStyleKey = "normalPathStyle";
                        break;
                    }
                case ChildDeviceEfficiency.Bad:
                    {
                        obj.arcSegmentGoodStyleKey = "notAvailablePathStyle";
                        obj.arcSegmentNormalStyleKey = "notAvailablePathStyle";
                        obj.arcSegmentBadStyleKey = "badPathStyle";
                        break;
                    }
                case ChildDeviceEfficiency.NotAvailable:
                // Any value outside the named cases also falls back to the all-grey display.
                default:
                    {
                        obj.arcSegmentGoodStyleKey = "notAvailablePathStyle";
                        obj.arcSegmentNormalStyleKey = "notAvailablePathStyle";
                        obj.arcSegmentBadStyleKey = "notAvailablePathStyle";
                        break;
                    }
            }

            // Styles are looked up by key at each change; the stored keys are also reused by the
            // next RedrawUI.
            obj.arcSegmentGood.Style = (Style)obj.Resources[obj.arcSegmentGoodStyleKey];
            obj.arcSegmentNormal.Style = (Style)obj.Resources[obj.arcSegmentNormalStyleKey];
            obj.arcSegmentBad.Style = (Style)obj.Resources[obj.arcSegmentBadStyleKey];
        }

        private bool UseAlternativeColors => ((App)Application.Current).UseAlternativeColors;

        private string arcSegmentGoodStyleKey = "notAvailablePathStyle";
        private string arcSegmentNormalStyleKey = "notAvailablePathStyle";
        private string arcSegmentBadStyleKey = "notAvailablePathStyle";

        public RadioEfficiencyIndicator()
        {
            InitializeComponent();

            // At construction the canvas has no size yet, so this builds zero-size shapes; it
            // mainly ensures the paths exist before the first efficiency change.
            RedrawUI();

            EventHandler sizeChangedHandler = (s, e) => RedrawUI();
            var widthPropertyNotifier = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ActualWidthProperty, typeof(FrameworkElement));
            widthPropertyNotifier?.AddValueChanged(this, sizeChangedHandler);
            var heightPropertyNotifier = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ActualHeightProperty, typeof(FrameworkElement));
            heightPropertyNotifier?.AddValueChanged(this, sizeChangedHandler);

            // The notifiers hold the handler strongly, so it is detached while the control is out
            // of the visual tree; when it is loaded again it is attached once and the arcs redrawn.
            Loaded += (s, e) =>
            {
                widthPropertyNotifier?.RemoveValueChanged(this, sizeChangedHandler);
                widthPropertyNotifier?.AddValueChanged(this, sizeChangedHandler);
                heightPropertyNotifier?.RemoveValueChanged(this, sizeChangedHandler);
                heightPropertyNotifier?.AddValueChanged(this, sizeChangedHandler);
                RedrawUI();
            };
            Unloaded += (s, e) =>
            {
                widthPropertyNotifier?.RemoveValueChanged(this, sizeChangedHandler);
                heightPropertyNotifier?.RemoveValueChanged(this, sizeChangedHandler);
            };
        }

        private void RedrawUI()
        {
            // Example: a 70×70 canvas gives sizeFactor 60, so center (60,60), radius 60, separator
            // 10, horizontal shift ≈ 60 − 42.43 = 17.57, and band width (60 − 5) / 6 ≈ 9.17. The
            // smaller dimension is used so the gauge fits both ways.
            double sizeFactor = Math.Min(canvas.ActualWidth, canvas.ActualHeight);
            sizeFactor = sizeFactor * 6.0 / 7.0;
            var center = new Point(sizeFactor, sizeFactor);
            var externalRadius = sizeFactor;
            var arcSegmentSeparatorDistance = sizeFactor / 6.0;
            var arcSegmentOpeningAngle = 90.0;
            var horizontalShift = (arcSegmentOpeningAngle / 2.0) * Math.PI / 180.0;
            var horizontalShiftSize = center.X - (center.X * Math.Cos(horizontalShift));
            // Dividing by 6 gives room for three bands with a band-wide gap after each. The radii
            // step down by two band widths, so with the example the outer edges are at 60, 41.67
            // and 23.33.
            var arcSegmentWidth = ((externalRadius) - (arcSegmentSeparatorDistance / 2)) / 6.0;

            // Old shapes are discarded before rebuilding; the outer band is added first and the
            // dot last, so the dot draws on top.
            canvas.Children.Clear();

            var innerRadiusGood = externalRadius;
            arcSegmentGood = CreateArcSegment(center, arcSegmentOpeningAngle, innerRadiusGood, arcSegmentWidth);
            arcSegmentGood.Style = (Style)Resources[arcSegmentGoodStyleKey];
            canvas.Children.Add(arcSegmentGood);
            // The outer band's leftmost corner lies horizontalShiftSize right of the canvas origin
            // (17.57 in the example). Shifting every shape left by that amount puts the gauge
            // flush with the canvas's left edge while keeping the shapes aligned.
            Canvas.SetLeft(arcSegmentGood, -horizontalShiftSize);

            var innerRadiusNormal = externalRadius - (2.0 * arcSegmentWidth);
            arcSegmentNormal = CreateArcSegment(center, arcSegmentOpeningAngle, innerRadiusNormal, arcSegmentWidth);
            arcSegmentNormal.Style = (Style)Resources[arcSegmentNormalStyleKey];
            canvas.Children.Add(arcSegmentNormal);
            Canvas.SetLeft(arcSegmentNormal, -horizontalShiftSize);

            var innerRadiusBad = externalRadius - (4.0 * arcSegmentWidth);
            arcSegmentBad = CreateArcSegment(center, arcSegmentOpeningAngle, innerRadiusBad, arcSegmentWidth);
            arcSegmentBad.Style = (Style)Resources[arcSegmentBadStyleKey];
            canvas.Children.Add(arcSegmentBad);
            Canvas.SetLeft(arcSegmentBad, -horizontalShiftSize);

            // The dot's diameter equals the separator distance, 10 in the example.
            centerEllipse = new Ellipse()
            {
                Stroke = new SolidColorBrush(Colors.Black),
                StrokeThickness = 1.0,
                Fill = new SolidColorBrush(Colors.Black),
                Width = arcSegmentSeparatorDistance,
                Height = arcSegmentSeparatorDistance
            };
            canvas.Children.Add(centerEllipse);
            // Centers the dot on the shared arc center, with the same horizontal shift as the
            // bands.
            var ellipseLeft = center.X - (arcSegmentSeparatorDistance / 2) - horizontalShiftSize;
            Canvas.SetLeft(centerEllipse, ellipseLeft);
            var ellipseTop = center.Y - (arcSegmentSeparatorDistance / 2);
            Canvas.SetTop(centerEllipse, ellipseTop);
        }

        /// <summary>
        /// Builds a closed ring sector spanning openingAngle, centered straight up from center. It
        /// runs from radius externalRadius inward by width. The outline is the outer arc left to
        /// right, a radial line inward, and the inner arc back, then it closes.
        /// </summary>
        private Path CreateArcSegment(Point center, double openingAngle, double externalRadius, double width)
        {
            var angleInDegrees = 180.0 - openingAngle;
            // With a 90° opening, each edge sits 45° above horizontal. With radius 60 the outer
            // arc runs from (17.57,17.57) to (102.43,17.57) around center (60,60).
            var angleInRadiants = (angleInDegrees / 2.0) * Math.PI / 180.0;
            var cosine = externalRadius * Math.Cos(angleInRadiants);
            var sine = externalRadius * Math.Sin(angleInRadiants);

            var externalStartPointX = center.X - cosine;
            var externalStartPointY = center.Y - sine;
            var externalStartPoint = new Point(externalStartPointX, externalStartPointY);
            var externalEndPointX = center.X + cosine;
            var externalEndPointY = center.Y - sine;
            var externalEndPoint = new Point(externalEndPointX, externalEndPointY);
            var pathFigure = new PathFigure();
            pathFigure.StartPoint = externalStartPoint;
            var externalArcSize = new Size(externalRadius, externalRadius);
            // isLargeArc is false and the sweep is clockwise, so the arc takes the short way over
            // the top; this matches the opening angle only while it is at most 180°.
            var externalArcSegment = new ArcSegment(externalEndPoint, externalArcSize, 0.0, false, SweepDirection.Clockwise, true);
            pathFigure.Segments.Add(externalArcSegment);

            // The same 45° direction scaled by the band width steps each end point straight toward
            // the center, so both side edges are radial.
            cosine = width * Math.Cos(angleInRadiants);
            sine = width * Math.Sin(angleInRadiants);

            var internalEndPointX = externalEndPointX - cosine;
            var internalEndPointY = externalEndPointY + sine;
            var internalEndPoint = new Point(internalEndPointX, internalEndPointY);
            var internalStartPointX = externalStartPointX + cosine;
            var internalStartPointY = externalStartPointY + sine;
            var internalStartPoint = new Point(internalStartPointX, internalStartPointY);
            var lineEndSegment = new LineSegment(internalEndPoint, true);
            pathFigure.Segments.Add(lineEndSegment);

            var internalRadius = externalRadius - width;
            var internalArcSize = new Size(internalRadius, internalRadius);
            // The inner arc runs back counterclockwise to the inner start point, so the figure
            // traces the ring outline in one direction.
            var internalArcSegment = new ArcSegment(internalStartPoint, internalArcSize, 0.0, false, SweepDirection.Counterclockwise, true);
            pathFigure.Segments.Add(internalArcSegment);

            pathFigure.IsClosed = true;

            var pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(pathFigure);

            var path = new Path()
            {
                Data = pathGeometry,
                Stroke = new SolidColorBrush(Colors.Black),
                StrokeThickness = 1.0
            };

            return path;
        }
    }
}
