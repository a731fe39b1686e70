/*
 * Code-behind for a control that draws a device status icon. The shape is chosen by simplified
 * status and filled by a converter, with optional link-quality text laid over it. The tracked
 * DeviceViewModel comes from the DataContext, either directly or from a
 * DeviceMarkAnnotationViewModel's Content. The control subscribes to that device's
 * PropertyChanged. It rebuilds its Content whenever the data context, ShowLQMark, or the device's
 * simplified status or link quality changes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.Converters;
using Syncfusion.UI.Xaml.Diagram.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

public partial class StatusIcon
{
    /// <summary>
    /// Defaults to true; every change, including one made from XAML, triggers a full icon rebuild.
    /// </summary>
    public static readonly System.Windows.DependencyProperty ShowLQMarkProperty = System.Windows.DependencyProperty.Register(nameof(ShowLQMark), typeof(bool), typeof(StatusIcon), new System.Windows.PropertyMetadata(true, OnShowLQMarkChanged));

    public StatusIcon()
    {
        InitializeComponent();
        // The converters are looked up after InitializeComponent so resources declared in the
        // control's XAML are already loaded; FindResource throws if either key is missing.
        _statusLQConverter = (System.Windows.Data.IValueConverter)FindResource("DeviceStatusLQConverter");
        _linkQualityConverter = (System.Windows.Data.IValueConverter)FindResource("LinkQualityConverter");
    }

    public bool ShowLQMark
    {
        get => (bool)GetValue(ShowLQMarkProperty);
        set => SetValue(ShowLQMarkProperty, value);
    }

    private static void OnShowLQMarkChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
    {
        if (d is StatusIcon statusIcon)
        {
            statusIcon.RefreshIcon();
        }
    }

    private readonly System.Windows.Data.IValueConverter _statusLQConverter;
    private readonly System.Windows.Data.IValueConverter _linkQualityConverter;

    /// <summary>
    /// Stays null when the data context is neither supported kind; RefreshIcon then clears the
    /// Content.
    /// </summary>
    private DeviceViewModel? _device = null;

    private void UserControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
    {
        // The old device is unsubscribed before the new one is attached, so the control stops
        // reacting to a device it no longer shows. The annotation form is checked before a bare
        // device.
        if (e.OldValue is DeviceMarkAnnotationViewModel && e.OldValue is DeviceMarkAnnotationViewModel deviceMarkAnnotationViewModelOLD && deviceMarkAnnotationViewModelOLD.Content is DeviceViewModel deviceViewModelOLD)
        {
            deviceViewModelOLD.PropertyChanged -= this.Device_PropertyChanged;
            _device = null;
        }
        else if (e.OldValue is DeviceViewModel deviceViewModelOLD2)
        {
            deviceViewModelOLD2.PropertyChanged -= this.Device_PropertyChanged;
            _device = null;
        }

        if (e.NewValue is DeviceMarkAnnotationViewModel && e.NewValue is DeviceMarkAnnotationViewModel deviceMarkAnnotationViewModelNEW && deviceMarkAnnotationViewModelNEW.Content is DeviceViewModel deviceViewModelNEW)
        {
            deviceViewModelNEW.PropertyChanged += this.Device_PropertyChanged;
            _device = deviceViewModelNEW;
        }
        else if (e.NewValue is DeviceViewModel deviceViewModelNEW2)
        {
            deviceViewModelNEW2.PropertyChanged += this.Device_PropertyChanged;
            _device = deviceViewModelNEW2;
        }

        // Runs for every context change, so an unsupported new context leaves the control empty.
        this.RefreshIcon();
    }

    private void Device_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Only these two properties affect the drawing; other notifications are ignored.
            case nameof(DeviceViewModel.SimplifiedStatus):
            case nameof(DeviceViewModel.SimplifiedLinkQuality):
                this.RefreshIcon();
                break;
        }
    }

    private void RefreshIcon()
    {
        // Remains null when there is no device or the status has no shape, which clears the icon.
        System.Windows.Controls.Canvas? canvas = null;

        if (_device is not null)
        {
            System.Windows.Shapes.Shape? shape = null;

            // The fill converter receives the whole device with FillBrush as parameter, while the
            // text converter receives only SimplifiedLinkQuality with Text.
            var fillBrush      = (System.Windows.Media.Brush)_statusLQConverter.Convert(_device, typeof(System.Windows.Media.Brush), ConverterOutputType.FillBrush, CultureInfo.CurrentUICulture);
            var linkQualityStr = (string)_linkQualityConverter.Convert(_device.SimplifiedLinkQuality, typeof(string), ConverterOutputType.Text, CultureInfo.CurrentUICulture);

            // The shape encodes the status group as well as the colour. For example, Failed is the
            // triangle.
            switch (_device.SimplifiedStatus)
            {
                case SimplifiedDeviceStatus.Failed:
                    shape = IconShapeHelper.CreateTriangle(this, fillBrush, null);
                    break;

                case SimplifiedDeviceStatus.Offline:
                    shape = IconShapeHelper.CreateEllipse(this, fillBrush, null);
                    break;

                case SimplifiedDeviceStatus.Online:
                    shape = IconShapeHelper.CreateRectangle(this, fillBrush, null);
                    break;

                case SimplifiedDeviceStatus.Unknown:
                    shape = IconShapeHelper.CreateDiamond(this, fillBrush, null);
                    break;

                // Any other status produces no shape, so no canvas is built.
                default:
                    break;
            }

            if (shape is not null)
            {
                // The canvas takes the control's own Width and Height.
                canvas = new System.Windows.Controls.Canvas { Width = this.Width, Height = this.Height };
                canvas.Children.Add(shape);
                // The shape sits at z 0 and the label at z 1, so the quality text draws over the
                // shape.
                System.Windows.Controls.Canvas.SetZIndex(shape, 0);

                // Coordinators never get the quality text, whatever ShowLQMark says.
                var notLQDevice = DeviceIdentifierHelper.IsCoordinator(_device.Identifier);

                if (this.ShowLQMark && !notLQDevice)
                {
                    // The label is the same size as the control, centred with zero padding, so the
                    // text lands in the middle of the shape.
                    var label = new System.Windows.Controls.Label
                    {
                        Width                     = this.Width,
                        Height                    = this.Height,
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                        VerticalContentAlignment   = System.Windows.VerticalAlignment.Center,
                        Padding                   = new System.Windows.Thickness(0),
                        FontSize                  = 10,
                        FontWeight                = System.Windows.FontWeights.SemiBold,
                        Content                   = linkQualityStr,
                    };

                    canvas.Children.Add(label);
                    System.Windows.Controls.Canvas.SetZIndex(label, 1);
                }
            }
        }

        // Fresh elements are created on each refresh and replace the previous Content entirely.
        this.Content = canvas;
    }
}
