/*
 * Radio channel number as one byte. The member's value is the channel number itself, from 1 to 66,
 * and 0xFF marks an invalid channel.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum RadioChannel : byte
    {
        /// <summary>
        /// There is no member for 0, which is the default of any RadioChannel field. An unset
        /// channel is therefore neither a real channel nor Channel_Invalid, and Enum.IsDefined
        /// returns false for it, as it does for 67 to 254.
        /// </summary>
        Channel_1 = 1,
        Channel_2 = 2,
        Channel_3 = 3,
        Channel_4 = 4,
        Channel_5 = 5,
        Channel_6 = 6,
        Channel_7 = 7,
        Channel_8 = 8,
        Channel_9 = 9,
        Channel_10 = 10,
        Channel_11 = 11,
        Channel_12 = 12,
        Channel_13 = 13,
        Channel_14 = 14,
        Channel_15 = 15,
        Channel_16 = 16,
        Channel_17 = 17,
        Channel_18 = 18,
        Channel_19 = 19,
        Channel_20 = 20,
        Channel_21 = 21,
        Channel_22 = 22,
        Channel_23 = 23,
        Channel_24 = 24,
        Channel_25 = 25,
        Channel_26 = 26,
        Channel_27 = 27,
        Channel_28 = 28,
        Channel_29 = 29,
        Channel_30 = 30,
        Channel_31 = 31,
        Channel_32 = 32,
        Channel_33 = 33,
        Channel_34 = 34,
        Channel_35 = 35,
        Channel_36 = 36,
        Channel_37 = 37,
        Channel_38 = 38,
        Channel_39 = 39,
        Channel_40 = 40,
        Channel_41 = 41,
        Channel_42 = 42,
        Channel_43 = 43,
        Channel_44 = 44,
        Channel_45 = 45,
        Channel_46 = 46,
        Channel_47 = 47,
        Channel_48 = 48,
        Channel_49 = 49,
        Channel_50 = 50,
        Channel_51 = 51,
        Channel_52 = 52,
        Channel_53 = 53,
        Channel_54 = 54,
        Channel_55 = 55,
        Channel_56 = 56,
        Channel_57 = 57,
        Channel_58 = 58,
        Channel_59 = 59,
        Channel_60 = 60,
        Channel_61 = 61,
        Channel_62 = 62,
        Channel_63 = 63,
        Channel_64 = 64,
        Channel_65 = 65,
        Channel_66 = 66,
        /// <summary>
        /// Channel_Invalid is 0xFF, the top of the byte range, so it cannot collide with a channel
        /// number. Casting a raw byte of 255 gives this member directly.
        /// </summary>
        Channel_Invalid = 0xFF,
    }
}
