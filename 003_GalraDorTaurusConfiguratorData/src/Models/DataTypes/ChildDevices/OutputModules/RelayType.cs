/*
 * Output mode and voltage enums. OutputVoltage values are codes, not volts: Output_24V is 1. The
 * voltage must come from the member, never from the number.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules
{
    // Source: FireDetector_OutputModule\OM_Profile.h

    // Taurus: Table 13.35 - Type
    public enum OutputType : byte
    {
        Continuous = 0,
        Switching = 1,
        Pulsed = 2
    }

    // Taurus: Table 13.37 - Voltage
    public enum OutputVoltage : int
    {
        Output_12V = 0,
        Output_24V = 1,
    }
}
