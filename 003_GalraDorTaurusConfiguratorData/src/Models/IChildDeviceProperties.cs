using System;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Abstracts all the child device properties.
    /// </summary>
    public interface IChildDeviceProperties : IDeviceProperties
    {
        /// <summary>
        /// Gets the network device ID.
        /// </summary>
        int? NetworkDeviceID { get; }
        
        /// <summary>
        /// Gets the child device ID.
        /// </summary>
        int ChildDeviceID { get; }

        /// <summary>
        /// Gets or sets the expander number.
        /// </summary>
        byte? ExpanderNumber { get; set; }

        /// <summary>
        /// Gets or sets the device number.
        /// </summary>
        byte? DeviceNumber { get; set; }

        /// <summary>
        /// Gets or sets the device link index, if any.
        /// </summary>
        byte LinkIndex { get; set; }

        /// <summary>
        /// Gets or Sets the device firmware version.
        /// </summary>
        Version FirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets whether new linkings are required.
        /// </summary>
        bool NeedLink { get; set; }

        /// <summary>
        /// Get or sets whether any device configuration data is outdated.
        /// </summary>
        bool NeedUpdate { get; set; }

        /// <summary>
        /// Supervision period.
        /// </summary>
        byte SupervisionPeriod { get; set; }

        /// <summary>
        /// Gets or sets the device wake up timeout.
        /// </summary>
        byte LinkFaultTimeout { get; set; }

        /// <summary>
        /// Gets or sets the configured automatic shutdown period.
        /// </summary>
        byte AutoShutdownPeriod { get; set; }

        /// <summary>
        /// Gets the direct bytes of the Led configuration.
        /// </summary>
        byte RawLedConfiguration { get; }

        /// <summary>
        /// Gets or sets if the alarm led is enabled.
        /// </summary>
        bool IsAlarmLedEnabled { get; set; }

        /// <summary>
        /// Gets or sets if the fault led is enabled.
        /// </summary>
        bool IsFaultLedEnabled { get; set; }

        /// <summary>
        /// Gets or sets if the communication led is enabled.
        /// </summary>
        bool IsCommunicationLedEnabled { get; set; }

        /// <summary>
        /// Gets the raw tamper configuration.
        /// </summary>
        byte RawTamperConfiguration { get; }

        /// <summary>
        /// Gets or sets if tamper detection is enabled.
        /// </summary>
        bool IsTamperEnabled { get; set; }

        /// <summary>
        /// Gets the raw alarm configuration.
        /// </summary>
        byte RawAlarmConfiguration { get; }

        /// <summary>
        /// Gets or sets whether input latch is enabled.
        /// </summary>
        bool IsInputLatchEnabled { get; set; }

        /// <summary>
        /// Gets the raw specific parameters.
        /// </summary>
        byte[] RawSpecificParameters { get; }
    }
}
