/*
 * Holds one device node's data for the logical diagram. Fixed identity values come from the
 * constructor, and reachability and highlighting can change afterward through the toolkit's
 * SetProperty, which notifies only on a real change.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram
{
    public class SelectableNodeData : ObservableObject
    {
        private ReachabilityState _reachability;
        private bool _isHighlighted;

        /// <summary>
        /// These four properties have private setters and are assigned only in the constructor, so
        /// they stay fixed for the node's lifetime.
        /// </summary>
        public int Number { get; private set; }

        public DeviceIdentifier Identifier { get; private set; }

        public string FloorDescription { get; private set; }

        public string UniqueIDString { get; private set; }

        /// <summary>
        ///     Gets or sets the reachability state of this device
        /// </summary>
        public ReachabilityState Reachability
        {
            get => _reachability;
            set => SetProperty(ref _reachability, value);
        }

        /// <summary>
        ///     Gets or sets whether this node is highlighted (for path tracing)
        /// </summary>
        public bool IsHighlighted
        {
            get => _isHighlighted;
            set => SetProperty(ref _isHighlighted, value);
        }

        public SelectableNodeData(int number, DeviceIdentifier identifier, string floorDescription,
            string uniqueIDString)
        {
            Number = number;
            Identifier = identifier;
            FloorDescription = floorDescription;
            UniqueIDString = uniqueIDString;
            // This assignment goes through the setter, but the field already defaults to false, so
            // SetProperty sees no change and raises no notification.
            IsHighlighted = false;
        }
    }
}
