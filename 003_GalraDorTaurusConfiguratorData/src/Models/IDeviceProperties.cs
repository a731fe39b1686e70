using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Abstracts all the properties applicable to the various
    /// Device models.
    /// </summary>
    public interface IDeviceProperties
    {
        /// <summary>
        /// Gets the identifier of the system the device belongs to.
        /// </summary>
        int SystemID { get; }

        /// <summary>
        /// Gets/Sets the identifier of the floor the device is located in.
        /// </summary>
        int? FloorID { get; set; }

        /// <summary>
        /// Gets the Taurus address.
        /// </summary>
        DeviceAddress Address { get; }

        /// <summary>
        /// Gets the device type and subtype identifier.
        /// </summary>
        DeviceIdentifier Identifier { get; }

        /// <summary>
        /// Gets or sets the unique hardware identifier.
        /// </summary>
        ulong UniqueID { get; set; }

        /// <summary>
        /// Gets or sets the production lot details.
        /// </summary>
        ProductionLot ProductionLot { get; set; }

        /// <summary>
        /// Gets or sets the virtual address for conventional translators.
        /// </summary>
        ushort VirtualAddress { get; set; }

        /// <summary>
        /// Gets whether the current virtual address value is valid,
        /// relatively on the VirtualAddress property.
        /// </summary>
        bool HasValidVirtualAddressValue { get; }

        /// <summary>
        /// Gets or sets the MAGICSYS-FCP Zone Number. An explicit null value indicates that this device is not
        /// configured as zoned with other devices.
        /// </summary>
        ushort? FCPZoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the comment for this device.
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Gets or sets the horizontal offset in the layout.
        /// </summary>
        double OffsetX { get; set; }

        /// <summary>
        /// Gets or sets the vertical offset in the layout.
        /// </summary>
        double OffsetY { get; set; }
    }
}
