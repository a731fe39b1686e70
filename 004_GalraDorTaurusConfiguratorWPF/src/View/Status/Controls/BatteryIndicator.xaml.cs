/*
 * Shows a battery charge level as a scaled battery icon plus a text label. Setting
 * BatteryEstimation picks a fill style and a localized label for each estimate level. The fill's
 * width is the Width setter of the chosen style times the current width ratio. The constructor's
 * size handlers keep that ratio, and the border and header sizes, in step with the control's
 * actual size. The handlers are detached on Unloaded and re-attached on Loaded, so they run only
 * while the control is in the visual tree.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.Controls
{
    /// <summary>
    /// Interazione logica per BatteryIndicator.xaml
    /// </summary>
    public partial class BatteryIndicator : UserControl
    {
        /// <summary>
        /// Reference layout sizes: every part is scaled by the ratio of the control's actual size
        /// to 220×54, so at exactly that size the parts keep these sizes.
        /// </summary>
        private const int DEFAULT_CONTROL_WIDTH = 220;
        private const int DEFAULT_CONTROL_HEIGHT = 54;
        private const int DEFAULT_BATTERY_ICON_BORDER_WIDTH = 208;
        private const int DEFAULT_BATTERY_ICON_BORDER_HEIGHT = 50;
        private const int DEFAULT_BATTERY_ICON_FILL_WIDTH = 200;
        private const int DEFAULT_BATTERY_ICON_HEADER_WIDTH = 8;
        private const int DEFAULT_BATTERY_ICON_HEADER_HEIGHT = 20;

        /// <summary>
        /// The default is NotAvailable, and WPF runs the change callback only when the value
        /// actually changes, so a fresh control keeps its XAML fill style until a different
        /// estimate is set.
        /// </summary>
        public static readonly DependencyProperty BatteryEstimationProperty = DependencyProperty.Register(
            nameof(BatteryEstimation),
            typeof(ChildDeviceBatteryEstimation),
            typeof(BatteryIndicator),
            new FrameworkPropertyMetadata(ChildDeviceBatteryEstimation.NotAvailable, OnBatteryEstimationPropertyChanged)
            );
        public ChildDeviceBatteryEstimation BatteryEstimation
        {
            get => (ChildDeviceBatteryEstimation)this.GetValue(BatteryEstimationProperty);
            set => this.SetValue(BatteryEstimationProperty, value);
        }

        /// <summary>
        /// Maps the new estimate to a resource style key and a label, then rescales the fill; it
        /// uses the instance's current widthRatio, so it must agree with the width handler's
        /// formula.
        /// </summary>
        private static void OnBatteryEstimationPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var obj = (BatteryIndicator)source;
            var state = (ChildDeviceBatteryEstimation)e.NewValue;
            switch (state)
            {
                case ChildDeviceBatteryEstimation.GreaterThen50:
                    {
                        // Only the three highest levels have "_alt" style variants; lower levels
                        // use one style whatever the app setting is. The setting is read when the
                        // estimate changes, so switching it has no effect until the next change.
                        var useAlternativeColor = obj.UseAlternativeColors ? "_alt" : string.Empty;
                        obj.batteryIconFill.Style = (Style)obj.Resources[$"iconStyle_gt50{useAlternativeColor}"];
                        obj.valueTextBlock.Text = GettextHelper.Catalog.GetString("≥ 50%");
                        break;
                    }
                case ChildDeviceBatteryEstimation.GreaterThen40:
                    {
                        var useAlternativeColor = obj.UseAlternativeColors ? "_alt" : string.Empty;
                        obj.batteryIconFill.Style = (Style)obj.Resources[$"iconStyle_gt40{useAlternativeColor}"];
                        obj.valueTextBlock.Text = GettextHelper.Catalog.GetString("≥ 40%");
                        break;
                    }
                case ChildDeviceBatteryEstimation.GreaterThen30:
                    {
                        var useAlternativeColor = obj.UseAlternativeColors ? "_alt" : string.Empty;
                        obj.batteryIconFill.Style = (Style)obj.Resources[$"iconStyle_gt30{useAlternativeColor}"];
                        obj.valueTextBlock.Text = GettextHelper.Catalog.GetString("≥ 30%");
                        break;
                    }
                case ChildDeviceBatteryEstimation.GreaterThen20:
                    {
                        obj.batteryIconFill.Style = (Style)obj.Resources["iconStyle_gt20"];
                        obj.valueTextBlock.Text = GettextHelper.Catalog.GetString("≥ 20%");
                        break;
                    }
                case ChildDeviceBatteryEstimation.GreaterThen10:
                    {
                        obj.batteryIconFill.Style = (Style)obj.Resources["iconStyle_gt10"];
                        obj.valueTextBlock.Text = GettextHelper.Catalog.GetString("≥ 10%");
                        break;
                    }
                case ChildDeviceBatteryEstimation.GreaterThen5:
                    {
                        obj.batteryIconFill.Style = (Style)obj.Resources["iconStyle_gt5"];
                        obj.valueTextBlock.Text = GettextHelper.Catalog.GetString("≥ 5%");
                        break;
                    }
                case ChildDeviceBatteryEstimation.LessThen5:
                    {
                        obj.batteryIconFill.Style = (Style)obj.Resources["iconStyle_lt5"];
                        obj.valueTextBlock.Text = GettextHelper.Catalog.GetString("< 5%");
                        break;
                    }
                case ChildDeviceBatteryEstimation.NotAvailable:
                    {
                        obj.batteryIconFill.Style = (Style)obj.Resources["iconStyle_notAvailable"];
                        obj.valueTextBlock.Text = GettextHelper.Catalog.GetString("N/A");
                        break;
                    }
                // Used shares the not-available fill style but is labelled "0%" rather than "N/A".
                case ChildDeviceBatteryEstimation.Used:
                    {
                        obj.batteryIconFill.Style = (Style)obj.Resources["iconStyle_notAvailable"];
                        obj.valueTextBlock.Text = GettextHelper.Catalog.GetString("0%");
                        break;
                    }
            }

            // Each level's style carries the fill length at reference size in its Width setter;
            // for example, a setter Width of 100 in a control 330 wide (ratio 1.5) gives a fill
            // 150 wide.
            var style = obj.batteryIconFill.Style;

            // If the style has no Width setter, FirstOrDefault yields 0 and the fill collapses to
            // zero width.
            var baseWidth = style.Setters
                .Where(s => s is Setter setter && setter.Property.Name == nameof(FrameworkElement.Width))
                .Cast<Setter>()
                .Select(s => (double)s.Value)
                .FirstOrDefault();

            obj.batteryIconFill.Width = baseWidth * obj.widthRatio;
        }

        private bool UseAlternativeColors => ((App)Application.Current).UseAlternativeColors;


        /// <summary>
        /// Shared between the size handlers and the estimate callback; 1.0 means reference size
        /// until the first layout pass reports an actual size.
        /// </summary>
        private double widthRatio = 1.0;
        private double heightRatio = 1.0;

        public BatteryIndicator()
        {
            InitializeComponent();

            var widthPropertyNotifier = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ActualWidthProperty, typeof(FrameworkElement));
            EventHandler widthChangedHandler = (s, e) =>
            {
                // Example: ActualWidth 330 gives ratio 1.5, border 312 and header 12.
                widthRatio = ActualWidth / DEFAULT_CONTROL_WIDTH;
                batteryIconBorder.Width = widthRatio * DEFAULT_BATTERY_ICON_BORDER_WIDTH;
                // The fill keeps its level: its width comes from the current style's Width
                // setter, or the full width while no style is set.
                var fillStyle = batteryIconFill.Style;
                var fillBaseWidth = fillStyle == null
                    ? DEFAULT_BATTERY_ICON_FILL_WIDTH
                    : fillStyle.Setters
                        .Where(st => st is Setter setter && setter.Property.Name == nameof(FrameworkElement.Width))
                        .Cast<Setter>()
                        .Select(st => (double)st.Value)
                        .FirstOrDefault();
                batteryIconFill.Width = widthRatio * fillBaseWidth;
                batteryIconHeader.Width = widthRatio * DEFAULT_BATTERY_ICON_HEADER_WIDTH;
            };
            widthPropertyNotifier?.AddValueChanged(this, widthChangedHandler);
            var heightPropertyNotifier = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ActualHeightProperty, typeof(FrameworkElement));
            EventHandler heightChangedHandler = (s, e) =>
            {
                // Example: ActualHeight 81 gives ratio 1.5, border 75 and header 30. The fill's
                // height is not set here.
                heightRatio = ActualHeight / DEFAULT_CONTROL_HEIGHT;
                batteryIconBorder.Height = heightRatio * DEFAULT_BATTERY_ICON_BORDER_HEIGHT;
                batteryIconHeader.Height = heightRatio * DEFAULT_BATTERY_ICON_HEADER_HEIGHT;
            };
            heightPropertyNotifier?.AddValueChanged(this, heightChangedHandler);

            // Removing before adding leaves exactly one subscription per descriptor, whether this
            // is the first load after the constructor attached them or a reload after Unloaded
            // removed them.
            Loaded += (s, e) =>
            {
                widthPropertyNotifier?.RemoveValueChanged(this, widthChangedHandler);
                widthPropertyNotifier?.AddValueChanged(this, widthChangedHandler);
                heightPropertyNotifier?.RemoveValueChanged(this, heightChangedHandler);
                heightPropertyNotifier?.AddValueChanged(this, heightChangedHandler);
            };
            // The descriptor's subscription keeps the control referenced, so it is dropped while
            // the control is out of the tree.
            Unloaded += (s, e) =>
            {
                widthPropertyNotifier?.RemoveValueChanged(this, widthChangedHandler);
                heightPropertyNotifier?.RemoveValueChanged(this, heightChangedHandler);
            };
        }
    }
}
