/*
 * Defines the radio frequency band as a byte and turns the four named bands into their megahertz
 * text. The extra names at the end share the value of ISM_868_MHz, so a switch case on ISM_868_MHz
 * matches them too.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public enum FrequencyBand : byte
{
    _Reserved_00 = 0x00,
    ISM_868_MHz,
    ISM_915_MHz,
    ISM_865_MHz,
    ISM_434_MHz,
    _Reserved_05,
    _Reserved_06,
    _Reserved_07,
    _Reserved_08,
    _Reserved_09,
    _Reserved_10,
    _Reserved_11,
    _Reserved_12,
    _Reserved_13,
    _Reserved_14,
    _Reserved_15,
    _Reserved_16,

    _Reserved_FF = 0xFF,

    // Other names of the 868 MHz band, as the callers write them.
    MHz868 = ISM_868_MHz,
    Band868MHz = ISM_868_MHz,
    Europe = ISM_868_MHz,
    L1 = ISM_868_MHz
}

public static class FrequencyBandHelper
{
    /// <summary>
    /// Any value without a case, whether reserved or out of range, returns "Invalid" at once, so
    /// the unit is never appended to it. For example, ISM_915_MHz with appendMeasureUnit true gives
    /// "915 MHz".
    /// </summary>
    public static string GetString(this FrequencyBand frequencyBand, bool appendMeasureUnit = false)
    {
        string s;
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
                s = "868";
                break;

            case FrequencyBand.ISM_915_MHz:
                s = "915";
                break;

            case FrequencyBand.ISM_865_MHz:
                s = "865";
                break;

            case FrequencyBand.ISM_434_MHz:
                s = "434";
                break;

            default:
                return "Invalid";
        }
        if (appendMeasureUnit)
            s += " MHz";
        return s;
    }
}
