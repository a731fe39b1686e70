/*
 * Defines the abstract base for audio-visual fire detectors and its creation helper. The base sets
 * wall tamper as the default and ties the tamper toggle to that bit. The helper has no concrete
 * model to build: it rejects wrong device types and the thermal link subtype, and wraps every
 * other subtype in an unknown model.
 */
using System;
using System.Collections.Generic;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System.Diagnostics;

using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors_AudioVisual
{
    /// <summary>
    /// Derives from the input/output base, so these detectors carry both input and output settings.
    /// </summary>
    public abstract class ChildDeviceModel_FireDetector_AudioVisual : ChildDeviceModel_InputOutput
    {
        #region Default Params

        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION
            => TamperSettingsFlags.WallTamperEnabled;

        #endregion

        /// <summary>
        /// Reads and writes only the wall tamper bit. Other tamper bits keep their values.
        /// </summary>
        public override bool IsTamperEnabled
        {
            get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
            set
            {
                if (value)
                {
                    TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
                }
                else
                {
                    TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
                }
            }
        }

        public ChildDeviceModel_FireDetector_AudioVisual(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(identifier.GetDeviceType() == DeviceType.FireDetector_AudioVisual);
        }

        public ChildDeviceModel_FireDetector_AudioVisual(ChildDeviceModel_FireDetector_AudioVisual source) : base(source)
        {
        }

        protected ChildDeviceModel_FireDetector_AudioVisual(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }
    }

    internal static class ChildDeviceModel_FireDetector_AudioVisual_Helper
    {
        /// <summary>
        /// Either throws or returns an UnknownChildDeviceModel, because no subtype is mapped to a
        /// concrete class.
        /// </summary>
        internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
        {
            if (!(identifier.GetDeviceType() == DeviceType.FireDetector_AudioVisual))
                throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

            var subtypeOperational = (DeviceSubtype_FireDetector_AudioVisual)identifier.GetDeviceSubtype_Operational();
            switch (subtypeOperational)
            {
                // The link subtype gets the same localised error as a wrong device type.
                case DeviceSubtype_FireDetector_AudioVisual.Thermal_Link:
                    throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));
                default:
                    return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
            }
        }

        /// <summary>
        /// The list is empty, so nothing from this family is offered for selection.
        /// </summary>
        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            var list = new List<DeviceIdentifier>();

            return list;
        }
    }
}
