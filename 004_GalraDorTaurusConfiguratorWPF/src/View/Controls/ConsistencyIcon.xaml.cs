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
        private readonly IValueConverter _converter;
        private DeviceViewModel _device;
        public ConsistencyIcon()
        {
            InitializeComponent();
            // FindResource throws if the key cannot be resolved, so the ConsistencyConverter
            // resource must be reachable from this control when it is constructed.
            _converter = (IValueConverter)FindResource("ConsistencyConverter");
        }

        /// <summary>
        /// The old device is unhooked before the new one is hooked, so a previously bound device
        /// stops redrawing this control.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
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

            // A diagram mark counts only when its Content is a DeviceViewModel; any other
            // DataContext leaves _device null.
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

            // This runs on every change, so a null or unrelated DataContext clears the icon.
            RefreshIcon();
        }

        private void Device_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the Consistency property affects the icon; other notifications are ignored.
            if (e.PropertyName == "Consistency")
            {
                RefreshIcon();
            }
        }

        private void RefreshIcon()
        {
            Shape shape = null;

            // Network devices map only the listed Online states and child devices only the listed
            // Offline states; any other state leaves shape null and the icon blank.
            if (_device is NetworkDeviceViewModel net)
            {
                // The same converter returns either the fill or the stroke, depending on the
                // ConverterOutputType parameter.
                var fill = (Brush)_converter.Convert(net.Consistency, typeof(Brush), ConverterOutputType.FillBrush, CultureInfo.CurrentUICulture);
                var stroke = (Brush)_converter.Convert(net.Consistency, typeof(Brush), ConverterOutputType.StrokeBrush, CultureInfo.CurrentUICulture);

                switch (net.Consistency)
                {
                    case DeviceConsistency.OnlineApproved: // Зелёный треугольник
                    case DeviceConsistency.OnlineNotApproved: // Красный треугольник
                        shape = IconShapeHelper.CreateTriangle(this, fill, stroke);
                        break;
                    case DeviceConsistency.OnlineNetworkNotConfigured: // Белый четырёхугольник
                        shape = IconShapeHelper.CreateRectangle(this, fill, stroke);
                        break;
                    case DeviceConsistency.OnlineNetworkUnknown: // Розовый круг
                    case DeviceConsistency.Online: // Серый круг
                        shape = IconShapeHelper.CreateEllipse(this, fill, stroke);
                        break;
                    case DeviceConsistency.OfflineCreated: // Чёрный ромб
                        shape = IconShapeHelper.CreateDiamond(this, fill, stroke);
                        break;
                }
            }
            else if (_device is ChildDeviceViewModel child)
            {
                var fill = (Brush)_converter.Convert(child.Consistency, typeof(Brush), ConverterOutputType.FillBrush, CultureInfo.CurrentUICulture);
                var stroke = (Brush)_converter.Convert(child.Consistency, typeof(Brush), ConverterOutputType.StrokeBrush, CultureInfo.CurrentUICulture);

                switch (child.Consistency)
                {
                    case DeviceConsistency.OfflineApproved: // Зелёный ромб
                    case DeviceConsistency.OfflineNotApproved: // Красный ромб
                        shape = IconShapeHelper.CreateDiamond(this, fill, stroke);
                        break;
                    case DeviceConsistency.OfflineSynchronizationFailed: // Жёлтый треугольник
                    case DeviceConsistency.OfflinePreparedForSynchronization: // Синий треугольник
                        shape = IconShapeHelper.CreateTriangle(this, fill, stroke);
                        break;
                    case DeviceConsistency.OfflineNetworkNotConfigured: // Белый четырёхугольник
                        shape = IconShapeHelper.CreateRectangle(this, fill, stroke);
                        break;
                    case DeviceConsistency.OfflineNetworkUnknown: // Розовый круг
                    case DeviceConsistency.Offline: // Серый круг
                        shape = IconShapeHelper.CreateEllipse(this, fill, stroke);
                        break;
                }
            }

            // Assigning replaces the previous shape; null empties the control.
            Content = shape;
        }
    }
}
