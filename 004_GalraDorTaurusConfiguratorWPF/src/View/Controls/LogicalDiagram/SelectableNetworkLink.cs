/*
 * Pairs a source network device with a target network device as a link that can be selected, and
 * raises change notifications for IsSelected through SetProperty. ToString shows the two expander
 * numbers, for example "3-7". Equality compares the two device objects. The hash puts the source
 * number in the high byte and the target number in the low byte, so 3 and 7 give 3 << 8 | 7 = 775.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram
{
    public class SelectableNetworkLink : ObservableObject
    {
        /// <summary>
        /// Source network device
        /// </summary>
        public NetworkDeviceViewModel SourceDevice { get; private set; }

        /// <summary>
        /// Номер исходного устройства
        /// </summary>
        public Byte SourceDeviceNumber => SourceDevice.ExpanderNumber.Value;

        /// <summary>
        /// Target network device
        /// </summary>
        public NetworkDeviceViewModel TargetDevice { get; private set; }

        /// <summary>
        /// Номер принимающего устройства
        /// </summary>
        public Byte TargetDeviceNumber => TargetDevice.ExpanderNumber.Value;

        private bool _isSelected;
        /// <summary>
        /// Признак выбранного линка
        /// </summary>
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

        public SelectableNetworkLink(NetworkDeviceViewModel sourceDevice, NetworkDeviceViewModel targetDevice)
        {
            SourceDevice = sourceDevice;
            TargetDevice = targetDevice;
            // Setting the field directly means no PropertyChanged is raised while the object is
            // being built.
            _isSelected = false;
        }

        /// <inheritdoc />
        public override string ToString() => $"{SourceDeviceNumber}-{TargetDeviceNumber}";

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var link = obj as SelectableNetworkLink;
            // Direction matters: a link from 7 to 3 is not equal to a link from 3 to 7. A null
            // argument or an object of another type gives false.
            if (link is not null && SourceDevice.Equals(link.SourceDevice) && TargetDevice.Equals(link.TargetDevice))
                return true;
            return false;
        }

        /// <inheritdoc />
        public override int GetHashCode() => SourceDeviceNumber << 8 | TargetDeviceNumber;
    }
}
