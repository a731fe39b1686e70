/*
 * Defines the call point child device model and a helper that creates call points from an
 * identifier. The abstract input base sets wall tamper as the default and ties the tamper toggle
 * to that bit. The sealed CallPointModel serves both the default and the weatherproof variants.
 * The helper checks the device type, maps known subtypes to CallPointModel and any other subtype
 * to an unknown model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;

using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints
{
    /// <summary>
    /// One class covers both variants. The public constructor takes the identifier, so the caller
    /// chooses the variant.
    /// </summary>
    public sealed class CallPointModel : ChildDeviceModel_CallPoint
    {
        public CallPointModel(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(identifier == DeviceIdentifier.CallPoint_Default
                || identifier == DeviceIdentifier.CallPoint_Weatherproof);
        }

        public CallPointModel(CallPointModel source) : base(source)
        {
        }

        /// <summary>
        /// Called only by the helper. No identifier is passed, so both subtypes produce the same
        /// model.
        /// </summary>
        internal CallPointModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }

        public override DeviceModel Clone()
            => new CallPointModel(this);
    }

    public abstract class ChildDeviceModel_CallPoint : ChildDeviceModel_Input
    {
        #region Default Params

        /// <summary>
        /// A new call point starts with only the wall tamper bit set.
        /// </summary>
        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION
            => TamperSettingsFlags.WallTamperEnabled;

        #endregion

        public override bool IsTamperEnabled
        {
            get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
            // Sets or clears just the wall bit, so other tamper flags survive the toggle.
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

        public ChildDeviceModel_CallPoint(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(identifier.GetDeviceType() == DeviceType.CallPoint);
        }

        public ChildDeviceModel_CallPoint(ChildDeviceModel_CallPoint source) : base(source)
        {
        }

        protected ChildDeviceModel_CallPoint(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }
    }

    internal static class ChildDeviceModel_CallPoint_Helper
    {
        /// <summary>
        /// A wrong device type throws a localised ArgumentException. A right type with an unlisted
        /// subtype gives an UnknownChildDeviceModel.
        /// </summary>
        internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
        {
            if (!(identifier.GetDeviceType() == DeviceType.CallPoint))
                throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

            var subtypeOperational = (DeviceSubtype_CallPoint)identifier.GetDeviceSubtype_Operational();
            switch (subtypeOperational)
            {
                case DeviceSubtype_CallPoint.Default:
                case DeviceSubtype_CallPoint.Weatherproof:
                    return new CallPointModel(expanderNumber, deviceNumber);
                default:
                    return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
            }
        }

        /// <summary>
        /// Returns a new list of the two call point identifiers on each call.
        /// </summary>
        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            var list = new List<DeviceIdentifier>()
            {
                DeviceIdentifier.CallPoint_Default,
                DeviceIdentifier.CallPoint_Weatherproof,
            };

            return list;
        }
    }
}
