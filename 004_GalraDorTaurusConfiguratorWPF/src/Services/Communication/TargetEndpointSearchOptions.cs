/*
 * Immutable options for CommunicationDeviceHelperWpf's endpoint lookup: which device identifier to
 * search by, and whether to skip the channel availability check. Passing null there acts like the
 * parameterless constructor.
 */
namespace GalraDor.TaurusConfigurator.WPF.Services.Communication
{
    /// <summary>
    /// Options for searching the target endpoint of a network device.
    /// </summary>
    public class TargetEndpointSearchOptions
    {
        public enum Device
        {
            None = 0,

            /// <summary>
            /// Fails with Error_NoDeviceFound unless redundancy is enabled; otherwise the other
            /// unique ID or USB serial is used.
            /// </summary>
            RedundantSlave,
            /// <summary>
            /// Only the USB serial lookup changes; BLE still uses the device's own unique ID.
            /// </summary>
            ExpanderMark2
        };

        public Device ForcedDevice
        {
            get;
            private set;
        }

        /// <summary>
        /// When true, no TargetEndpointException is thrown for an unavailable channel.
        /// </summary>
        public bool IgnoreCommunicationChannelValidation
        {
            get;
            private set;
        }


        public TargetEndpointSearchOptions(Device forcedDevice, bool ignoreCommunicationChannelValidation)
        {
            ForcedDevice = forcedDevice;
            IgnoreCommunicationChannelValidation = ignoreCommunicationChannelValidation;
        }

        public TargetEndpointSearchOptions(Device forcedDevice)
        : this(forcedDevice, false)
        { }

        public TargetEndpointSearchOptions(bool ignoreCommunicationChannelValidation)
        : this(TargetEndpointSearchOptions.Device.None, ignoreCommunicationChannelValidation)
        { }

        public TargetEndpointSearchOptions()
        :this(TargetEndpointSearchOptions.Device.None, false)
        {   }
    }
}
