/*
 * Base for network devices that own child devices. It derives their virtual-address range and
 * child limit from the identifier's operational subtype, and stores the tones period in raw
 * parameter 3. Subclasses pass a fixed identifier to the public constructor, which checks it and
 * sets the default.
 */
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public abstract class CoordinatorModel : NetworkDeviceModel, ICoordinatorModel
    {
        #region Properties
        /// <summary>
        /// Get the minimum address for child devices of this hub/coordinator
        /// </summary>
        public UInt16 MinVirtualAddress
        {
            get
            {
                // Each of these three properties reads the subtype from Identifier again on every
                // call; the cast treats it as a DeviceSubtype_NetworkDevice value.
                var deviceSubtype = (DeviceSubtype_NetworkDevice)Identifier.GetDeviceSubtype_Operational();
                return deviceSubtype.GetMinVirtualAddress();
            }
        }

        /// <summary>
        /// Get the maximum address for child devices of this hub/coordinator
        /// </summary>
        public UInt16 MaxVirtualAddress
        {
            get
            {
                var deviceSubtype = (DeviceSubtype_NetworkDevice)Identifier.GetDeviceSubtype_Operational();
                return deviceSubtype.GetMaxVirtualAddress();
            }
        }

        /// <summary>
        /// Get the maximum number of child devices of this hub/coordinator
        /// </summary>
        public int MaxChildDevices
        {
            get
            {
                var deviceSubtype = (DeviceSubtype_NetworkDevice)Identifier.GetDeviceSubtype_Operational();
                return deviceSubtype.GetMaxChildDevices();
            }
        }
        #endregion

        #region Specialized properties
        public byte TonesPeriod
        {
            get => RawParameter03;
            set => RawParameter03 = value;
        }
        #endregion

        #region Ctor/dtor
        public CoordinatorModel(
            int systemID,
            int networkDeviceID,
            DeviceIdentifier identifier,
            FrequencyBand frequencyBand
            ) 
        : base(
            systemID, 
            networkDeviceID, 
            identifier, 
            frequencyBand
            )
        {
            // Debug-only checks: the identifier must be a network device whose operational subtype
            // is not Expander.
            Debug.Assert(identifier.GetDeviceType() == DeviceType.NetworkDevice);
            Debug.Assert(identifier.GetDeviceSubtype_Operational() != (byte)DeviceSubtype_NetworkDevice.Expander);
            // Default tones period 2, written before any subclass constructor body runs.
            TonesPeriod = 2;
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public CoordinatorModel(CoordinatorModel source) : base(source)
        {
        }

        /// <summary>
        /// Used by the subclasses' internal constructors; runs neither the checks nor the default.
        /// </summary>
        protected CoordinatorModel()
        {
        }
        #endregion
    }
}
