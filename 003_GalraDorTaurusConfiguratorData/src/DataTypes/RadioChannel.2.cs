/*
 * Defines the byte codes that name a Communication Module's radio channel, with each named
 * channel's code equal to its channel number. A separate 0xFF code marks an invalid selection.
 * Because the type is backed by a byte, any value from 0 to 255 can be cast to it, including codes
 * with no named member.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Identifies the operating channel for a Communication Module.
    /// </summary>
    /// <remarks>
    /// These values match the firmware's internal enumeration values.
    /// </remarks>
    public enum RadioChannel : byte
    {
        /// <summary>
        /// Numbering starts at 1, so default(RadioChannel), which is 0, matches no named channel
        /// and is not the invalid code either.
        /// </summary>
        Channel_1 = 0x01,

        Channel_2 = 0x02,

        Channel_3 = 0x03,

        Channel_4 = 0x04,

        Channel_5 = 0x05,

        Channel_6 = 0x06,

        Channel_7 = 0x07,

        Channel_8 = 0x08,

        Channel_9 = 0x09,

        /// <summary>
        /// The hex code continues to equal the channel number, so 0x0A is decimal 10.
        /// </summary>
        Channel_10 = 0x0A,

        Channel_11 = 0x0B,

        Channel_12 = 0x0C,

        Channel_13 = 0x0D,

        Channel_14 = 0x0E,

        Channel_15 = 0x0F,

        Channel_16 = 0x10,

        Channel_17 = 0x11,

        Channel_18 = 0x12,

        Channel_19 = 0x13,

        Channel_20 = 0x14,

        Channel_21 = 0x15,

        Channel_22 = 0x16,

        Channel_23 = 0x17,

        Channel_24 = 0x18,

        Channel_25 = 0x19,

        Channel_26 = 0x1A,

        Channel_27 = 0x1B,

        Channel_28 = 0x1C,

        Channel_29 = 0x1D,

        Channel_30 = 0x1E,

        Channel_31 = 0x1F,

        Channel_32 = 0x20,

        Channel_33 = 0x21,

        Channel_34 = 0x22,

        Channel_35 = 0x23,

        Channel_36 = 0x24,

        Channel_37 = 0x25,

        Channel_38 = 0x26,

        Channel_39 = 0x27,

        Channel_40 = 0x28,

        Channel_41 = 0x29,

        Channel_42 = 0x2A,

        Channel_43 = 0x2B,

        Channel_44 = 0x2C,

        Channel_45 = 0x2D,

        Channel_46 = 0x2E,

        Channel_47 = 0x2F,

        Channel_48 = 0x30,

        Channel_49 = 0x31,

        Channel_50 = 0x32,

        Channel_51 = 0x33,

        Channel_52 = 0x34,

        Channel_53 = 0x35,

        Channel_54 = 0x36,

        Channel_55 = 0x37,

        Channel_56 = 0x38,

        Channel_57 = 0x39,

        Channel_58 = 0x3A,

        Channel_59 = 0x3B,

        Channel_60 = 0x3C,

        Channel_61 = 0x3D,

        Channel_62 = 0x3E,

        Channel_63 = 0x3F,

        Channel_64 = 0x40,

        Channel_65 = 0x41,

        /// <summary>
        /// This is the highest named channel, since 0x42 is 66. Codes 0x43 through 0xFE have no
        /// name.
        /// </summary>
        Channel_66 = 0x42,

        /// <summary>
        /// Used to specify an invalid selection.
        /// </summary>
        Channel_Invalid = 0xFF
    }
}
