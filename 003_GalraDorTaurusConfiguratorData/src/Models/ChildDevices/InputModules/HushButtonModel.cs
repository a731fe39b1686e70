/*
 * Hush-button input module. It stores its hold period as a 16-bit value split high byte first
 * across raw parameters 6 and 7, its buzzer option in parameter 8 and its buzzer on-time in
 * parameter 9. Only the public constructor assigns defaults, and the copy constructor backs Clone.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.Models;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules
{
    public sealed class HushButtonModel : ChildDeviceModel_InputModule
    {
        public ushort HoldPeriod_s
        {
            // Example: RawParameter06 = 0x01 and RawParameter07 = 0x2C give (1 << 8) | 44 = 300.
            // The default 120 is stored as 0x00 and 0x78.
            get { return (ushort)((RawParameter06 << 8) | (RawParameter07)); }
            set
            {
                RawParameter06 = (byte)((value >> 8) & 0xFF);
                RawParameter07 = (byte)(value & 0xFF);
            }
        }

        public HushButtonBuzzerOption BuzzerOption
        {
            get { return (HushButtonBuzzerOption)RawParameter08; }
            // The enum is cast to byte, so only the low 8 bits of its value are stored.
            set { RawParameter08 = (byte)value; }
        }

        public byte BuzzerOnTime_s
        {
            get { return RawParameter09; }
            set { RawParameter09 = value; }
        }

        public HushButtonModel(
            int systemID
            , int childDeviceID
            )
            : base(systemID, childDeviceID, DeviceIdentifier.InputModule_HushButton)
        {
            //default values:
            HoldPeriod_s = 120;
            BuzzerOption = HushButtonBuzzerOption.PeriodEnd;
            BuzzerOnTime_s = 15;
        }

        public HushButtonModel(
            HushButtonModel source
            )
            : base(source)
        {
        }

        internal
            HushButtonModel(
            byte expanderNumber
            , byte deviceNumber
            )
            : base(expanderNumber, deviceNumber)
        {
        }


        public override DeviceModel Clone()
        {
            return new HushButtonModel(this);
        }
    }
}
