/*
 * Defines the abstract base for input/output modules and its creation helper. The base disables
 * the alarm default, sets fault and tamper-relation LEDs and wall tamper, and exposes raw
 * parameter 05 as the module supervision period. The helper checks the device type and always
 * returns an unknown model, and its list of available devices is empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;

using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputOutputModules
{
    public abstract class ChildDeviceModel_InputOutputModule : ChildDeviceModel_InputOutput
    {
        #region Default Params

        /// <summary>
        /// New modules start with alarm disabled, the fault and tamper-relation LEDs on, and wall
        /// tamper on.
        /// </summary>
        protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION
            => LedSettingsFlags.FaultEnabled | LedSettingsFlags.TamperRelationEnabled;

        protected override AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION
            => AlarmSettingsFlags.Disabled;

        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION
            => TamperSettingsFlags.WallTamperEnabled;

        #endregion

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

        #region Raw Parameters

        /// <summary>
        /// Just a named view of RawParameter05. Reads and writes go straight to that raw byte.
        /// </summary>
        public byte ModuleSupervisionPeriod { get => RawParameter05; set => RawParameter05 = value; }

        #endregion

        public ChildDeviceModel_InputOutputModule(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(identifier.GetDeviceType() == DeviceType.InputOutputModule);

            // Only new devices get the value 10. The copy and expander constructors keep whatever
            // the base provides for RawParameter05.
            ModuleSupervisionPeriod = 10;
        }

        public ChildDeviceModel_InputOutputModule(ChildDeviceModel_InputOutputModule source) : base(source)
        {
        }

        protected ChildDeviceModel_InputOutputModule(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }
    }

    internal static class ChildDeviceModel_InputOutputModule_Helper
    {
        /// <summary>
        /// Past the type check, every identifier becomes an UnknownChildDeviceModel, because the
        /// subtype is never inspected.
        /// </summary>
        internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
        {
            if (!(identifier.GetDeviceType() == DeviceType.InputOutputModule))
                throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

            return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
        }

        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            var list = new List<DeviceIdentifier>();

            return list;
        }
    }
}
