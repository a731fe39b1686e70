/*
 * Draws a small shape showing a device's consistency state, with brushes from a converter resource
 * and a shape chosen by device kind and state. When the data context changes, the control
 * unsubscribes from the previous device and subscribes to the new one, then redraws. The device
 * may be set directly or wrapped in an annotation whose Content is a device. Later "Consistency"
 * change notifications redraw the icon, and unmatched states leave it empty.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.Converters;
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls
{
    /// <summary>
    /// Логика взаимодействия для ConsistencyIcon.xaml
    /// </summary>
    public partial class ConsistencyIcon : UserControl
    {
        /// <summary>
        /// Cached once and used twice per redraw, with a ConverterOutputType parameter selecting
        /// the fill or the stroke brush.
        /// </summary>
        private readonly IValueConverter _converter;
        /// <summary>
        /// Device currently subscribed to; it is null when the data context is neither a device nor
        /// an annotation holding one.
        /// </summary>
        private DeviceViewModel _device;
        public ConsistencyIcon()
        {
            // This must run before the lookup below so that resources declared in the control's
            // XAML are loaded, and FindResource throws if the key is not found.
            InitializeComponent();
            _converter = (IValueConverter)FindResource("ConsistencyConverter");
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old device stops it from redrawing this control after the context
            // has moved on.
            if (e.OldValue is DeviceMarkAnnotationViewModel oldAnnotation &&
                oldAnnotation.Content is DeviceViewModel oldDevice)
            {
                oldDevice.PropertyChanged -= Device_PropertyChanged;
                _device = null;
            }
            else if (e.OldValue is DeviceViewModel oldDeviceDirect)
            {
                oldDeviceDirect.PropertyChanged -= Device_PropertyChanged;
                _device = null;
            }

            if (e.NewValue is DeviceMarkAnnotationViewModel newAnnotation &&
                newAnnotation.Content is DeviceViewModel newDevice)
            {
                newDevice.PropertyChanged += Device_PropertyChanged;
                _device = newDevice;
            }
            else if (e.NewValue is DeviceViewModel newDeviceDirect)
            {
                newDeviceDirect.PropertyChanged += Device_PropertyChanged;
                _device = newDeviceDirect;
            }

            // Runs even when the new context is not a device, so Content is cleared to null in
            // that case.
            RefreshIcon();
        }

        private void Device_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any other property change is ignored, because only the consistency state affects the
            // icon.
            if (e.PropertyName == "Consistency")
            {
                RefreshIcon();
            }
        }

        private void RefreshIcon()
        {
            Shape shape = null;

            // Shapes follow the legend: triangle to be discovered or linked, ellipse to be updated,
            // diamond to be aligned or associated, rectangle consistent.
            if (_device is NetworkDeviceViewModel net)
            {
                // The state is passed as the converter value, and the parameter picks which brush
                // comes back.
                var fill = (Brush)_converter.Convert(net.Consistency, typeof(Brush), ConverterOutputType.FillBrush, CultureInfo.CurrentUICulture);
                var stroke = (Brush)_converter.Convert(net.Consistency, typeof(Brush), ConverterOutputType.StrokeBrush, CultureInfo.CurrentUICulture);

                // Only the states listed below give a shape here; any other state leaves shape
                // null, so the icon is empty.
                switch (net.Consistency)
                {
                    case DeviceConsistency.ToBeDiscoveredWithoutSN:
                    case DeviceConsistency.ToBeDiscoveredWithSN:
                        shape = IconShapeHelper.CreateTriangle(this, fill, stroke);
                        break;
                    case DeviceConsistency.Consistent:
                        shape = IconShapeHelper.CreateRectangle(this, fill, stroke);
                        break;
                    case DeviceConsistency.ToBeUpdatedWithoutSN:
                    case DeviceConsistency.ToBeUpdatedWithSN:
                        shape = IconShapeHelper.CreateEllipse(this, fill, stroke);
                        break;
                    case DeviceConsistency.ToBeRedundancyAligned:
                        shape = IconShapeHelper.CreateDiamond(this, fill, stroke);
                        break;
                }
            }
            else if (_device is ChildDeviceViewModel child)
            {
                var fill = (Brush)_converter.Convert(child.Consistency, typeof(Brush), ConverterOutputType.FillBrush, CultureInfo.CurrentUICulture);
                var stroke = (Brush)_converter.Convert(child.Consistency, typeof(Brush), ConverterOutputType.StrokeBrush, CultureInfo.CurrentUICulture);

                // Child devices differ from network devices: associated states give a diamond and
                // linked states a triangle, so ToBeUpdatedWithSN on a child still gives an
                // ellipse.
                switch (child.Consistency)
                {
                    case DeviceConsistency.ToBeAssociatedWithoutSN:
                    case DeviceConsistency.ToBeAssociatedWithSN:
                        shape = IconShapeHelper.CreateDiamond(this, fill, stroke);
                        break;
                    case DeviceConsistency.ToBeLinkedWithoutSN:
                    case DeviceConsistency.ToBeLinkedWithSN:
                        shape = IconShapeHelper.CreateTriangle(this, fill, stroke);
                        break;
                    case DeviceConsistency.Consistent:
                        shape = IconShapeHelper.CreateRectangle(this, fill, stroke);
                        break;
                    case DeviceConsistency.ToBeUpdatedWithoutSN:
                    case DeviceConsistency.ToBeUpdatedWithSN:
                        shape = IconShapeHelper.CreateEllipse(this, fill, stroke);
                        break;
                }
            }

            // Each redraw replaces the previous shape, and a null shape clears the control.
            Content = shape;
        }
    }
}
