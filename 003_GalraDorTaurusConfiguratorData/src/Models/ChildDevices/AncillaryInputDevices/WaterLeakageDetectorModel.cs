using System;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices
{
    /// <summary>
    /// The model of the TauREX or TauREX FIRE Water Leakage Detector device
    /// </summary>
    public sealed class WaterLeakageDetectorModel : ChildDeviceModel_AncillaryInputDevice
    {
        /// <summary>
        /// Constructor for a not till-now mapped device
        /// </summary>
        /// <param name="systemID">System ID</param>
        /// <param name="childDeviceID">System-wide unique ID</param>
        public WaterLeakageDetectorModel(Int32 systemID, Int32 childDeviceID) : base(systemID, childDeviceID, DeviceIdentifier.AncillaryInputDevice_WaterLeakageDetector)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">The source instance</param>
        public WaterLeakageDetectorModel(WaterLeakageDetectorModel source) : base(source)
        {
        }

        /// <summary>
        /// Constructor for already till-now known devices
        /// </summary>
        /// <param name="expanderNumber">Expander number</param>
        /// <param name="deviceNumber">Device number</param>
        internal WaterLeakageDetectorModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }
    }
}
