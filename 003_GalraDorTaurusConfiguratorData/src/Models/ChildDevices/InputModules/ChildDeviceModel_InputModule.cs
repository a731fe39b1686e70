/*
 * Shared base for input-module child devices. It supplies the LED, alarm and tamper defaults that
 * the input base class reads through overridden properties, and it ties wall tamper to a single
 * flag. It also exposes the module supervision period, which lives in raw parameter 5. The public
 * constructor checks the identifier's device type with Debug.Assert and sets a supervision period
 * of 10. The copy constructor and the expander/device constructor add no values of their own.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules
{
    public abstract class ChildDeviceModel_InputModule : ChildDeviceModel_Input
    {
        protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION =>
                LedSettingsFlags.FaultEnabled
                | LedSettingsFlags.TamperRelationEnabled;

        protected override AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION =>
                AlarmSettingsFlags.AlarmLatchEnabled;


        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.WallTamperEnabled;


        /// <summary>
        /// Only the WallTamperEnabled bit is set or cleared, so other flags in TamperConfiguration
        /// keep their values.
        /// </summary>
        public override bool IsTamperEnabled
        {
            get { return TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled); }

            set
            {
                if (value)
                    TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
                else
                    TamperConfiguration &= (TamperSettingsFlags)~TamperSettingsFlags.WallTamperEnabled;
            }
        }

        public byte ModuleSupervisionPeriod
        {
            get { return RawParameter05; }
            set { RawParameter05 = value; }
        }


        public ChildDeviceModel_InputModule(
            int systemID
            , int childDeviceID
            , DeviceIdentifier identifier
            )
            : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier) == DeviceType.InputModule);


            //default values:
            ModuleSupervisionPeriod = 10;
        }

        public ChildDeviceModel_InputModule(
            ChildDeviceModel_InputModule source
            )
            : base(source)
        {
        }

        protected
            ChildDeviceModel_InputModule(
            byte expanderNumber
            , byte deviceNumber
            )
            : base(expanderNumber, deviceNumber)
        {
        }
    }
}
