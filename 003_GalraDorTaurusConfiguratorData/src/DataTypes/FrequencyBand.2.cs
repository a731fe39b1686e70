namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Identifies the operating frequency band for a Communication Module.
    /// </summary>
    /// <remarks>
    /// These values match the firmware's internal enumeration values.
    /// </remarks>
    public enum FrequencyBand : byte
    {
        /// <summary>
        /// No frequency band is assigned to the module.
        /// </summary>
        _Reserved_00 = 0x00,

        /// <summary>
        /// Assigns 10 channels to the 865.0000 MHz - 865.4000 MHz frequency range.
        /// </summary>
        /// <remarks>
        /// While the "ISM" designator implies Industrial Scientific and Medical (ISM) band use, this band is not an official ISM designated band.
        /// </remarks>
        ISM_865_MHz = 0x03,

        /// <summary>
        /// Assigns 16 channels to the 865.0000 MHz - 867.8000 MHz frequency range.
        /// </summary>
        ISM_868_MHz = 0x01,

        /// <summary>
        /// Values are not in band order: this member is 0x04 while 865 MHz is 0x03 and 915 MHz is
        /// 0x02, so the numbers must follow the firmware rather than declaration order.
        /// </summary>
        ISM_434_MHz = 0x04,

        _Reserved_05 = 0x05,

        _Reserved_06 = 0x06,

        _Reserved_07 = 0x07,

        _Reserved_08 = 0x08,

        _Reserved_09 = 0x09,

        _Reserved_10 = 0x0A,

        _Reserved_11 = 0x0B,

        _Reserved_12 = 0x0C,

        _Reserved_13 = 0x0D,

        _Reserved_14 = 0x0E,

        _Reserved_15 = 0x0F,

        /// <summary>
        /// Codes 0x05 to 0x10 are placeholders that keep the firmware numbering contiguous; they
        /// carry no band and should not be offered as a selection.
        /// </summary>
        _Reserved_16 = 0x10,

        /// <summary>
        /// Assigns 65 channels to the 915.00000 MHz - 927.4000 MHz frequency range.
        /// </summary>
        ISM_915_MHz = 0x02,

        /// <summary>
        /// Used to specify an invalid selection.
        /// </summary>
        _Reserved_FF = 255
    }
}
