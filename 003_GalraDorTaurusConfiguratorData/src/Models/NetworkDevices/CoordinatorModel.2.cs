/*
 * Shared base for coordinator network devices, with the tones period kept in raw parameter byte
 * 03. The virtual address range and the child device limit are not stored. Each read takes the
 * operational subtype from Identifier and asks the subtype helper, so these values follow whatever
 * identifier the instance carries. The creating constructor checks in debug builds that the
 * identifier is a network device but not the expander subtype, and then sets the tones period
 * default.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    //
    // This is an abstract class, do not create instances of this class
    //
    public abstract class CoordinatorModel : NetworkDeviceModel, ICoordinatorProperties
    {
        #region Properties

        //
        // Property binding helpers
        //        

        public ushort MinVirtualAddress
        {
            get
            {
                // This is computed on every read with no caching, so a changed Identifier changes
                // the result at once.
                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(Identifier);
                return DeviceSubtype_NetworkDevice_Helper.GetMinVirtualAddress(subtype);
            }
        }        
        public ushort MaxVirtualAddress
        {
            get
            {
                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(Identifier);
                return DeviceSubtype_NetworkDevice_Helper.GetMaxVirtualAddress(subtype);
            }
        }
        public int MaxChildDevices
        {
            get
            {
                DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(Identifier);
                return DeviceSubtype_NetworkDevice_Helper.GetMaxChildDevices(subtype);
            }
        }
        public byte TonesPeriod
        {
            get => RawParameter03;
            set => RawParameter03 = value;
        }
                        
        #endregion

        #region Constructors & Destructors

        public CoordinatorModel(int systemID, int networkDeviceID,
            DeviceIdentifier identifier, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, identifier, frequencyBand)
        {
            // These are debug-only checks, so release builds accept any identifier here without
            // complaint.
            Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier) == DeviceType.NetworkDevice);
            Debug.Assert(DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier) != (int)DeviceSubtype_NetworkDevice.Expander);
            // This default is set only on fresh creation, after the network device base
            // constructor has run; copies take the value from their source instead.
            TonesPeriod = 0x02;
        }

        public CoordinatorModel(CoordinatorModel source)
            : base(source)
        {
        }

        protected CoordinatorModel()
        {
        }

        #endregion
    }
}
