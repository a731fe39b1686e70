using GalraDor.TaurusConfigurator.Data.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram
{
    /// <summary>
    /// Wraps a network device with a bindable selection flag, so a diagram view can tick devices
    /// without changing the device view model.
    /// </summary>
    public class SelectableNetworkDevice : ObservableObject
    {
        /// <summary>
        /// Network device
        /// </summary>
        public NetworkDeviceViewModel Device { get; private set; }

        /// <summary>
        /// Номер устройства
        /// </summary>
        public Byte Number => Device.ExpanderNumber.Value;

        private bool _isSelected;
        /// <summary>
        /// Признак выбранного устройства
        /// </summary>
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

        /// <summary>
        /// Selectable network device
        /// </summary>
        /// <param name="device"></param>
        public SelectableNetworkDevice(NetworkDeviceViewModel device)
        {
            Device = device;
            // The flag starts cleared, so a new wrapper is never shown as selected.
            IsSelected = false;
        }

        /// <inheritdoc />
        public override string ToString() => $"{Number}";
    }
}
