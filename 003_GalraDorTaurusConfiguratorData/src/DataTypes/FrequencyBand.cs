/*
 * Radio band as one byte. Only 0x01 to 0x04 name bands; the rest are reserved.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum FrequencyBand : byte
    {
        _Reserved_00 = 0x00,
        ISM_868_MHz = 0x01,
        ISM_915_MHz = 0x02,
        ISM_865_MHz = 0x03,
        ISM_434_MHz = 0x04,
        _Reserved_05 = 0x05,
        _Reserved_06 = 0x06,
        _Reserved_07 = 0x07,
        _Reserved_08 = 0x08,
        _Reserved_09 = 0x09,
        /// <summary>
        /// Suffixes from _Reserved_05 onward are decimal, so _Reserved_10 is 0x0A and _Reserved_16
        /// is 0x10, while _Reserved_FF is hex.
        /// </summary>
        _Reserved_10 = 0x0A,
        _Reserved_11 = 0x0B,
        _Reserved_12 = 0x0C,
        _Reserved_13 = 0x0D,
        _Reserved_14 = 0x0E,
        _Reserved_15 = 0x0F,
        _Reserved_16 = 0x10,
        _Reserved_FF = 0xFF,
    }
}
