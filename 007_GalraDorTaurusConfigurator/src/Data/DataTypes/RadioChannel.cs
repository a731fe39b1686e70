/*
 * Names radio channels 1 to 66 plus an invalid marker, and splits them per frequency band into
 * network A and B, field A and B and free sets, with a default for some of them. Only ISM_868_MHz
 * (with its other names) and ISM_915_MHz are handled, and every helper throws
 * NotImplementedException for any other band. For each of these two bands the five lists together
 * cover channels 1 to 66, each exactly once: 8 + 8 network, 22 + 22 field and 6 free. Every list
 * call builds a new array, so a caller may change it without touching other callers.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

/// <summary>
/// Channel_1 is 1 and each later name adds one, up to Channel_66 = 66. The value 0 has no name, and
/// 0xFF marks an invalid channel.
/// </summary>
public enum RadioChannel : byte
{
    Channel_1 = 1,
    Channel_2,
    Channel_3,
    Channel_4,
    Channel_5,
    Channel_6,
    Channel_7,
    Channel_8,
    Channel_9,
    Channel_10,
    Channel_11,
    Channel_12,
    Channel_13,
    Channel_14,
    Channel_15,
    Channel_16,
    Channel_17,
    Channel_18,
    Channel_19,
    Channel_20,
    Channel_21,
    Channel_22,
    Channel_23,
    Channel_24,
    Channel_25,
    Channel_26,
    Channel_27,
    Channel_28,
    Channel_29,
    Channel_30,
    Channel_31,
    Channel_32,
    Channel_33,
    Channel_34,
    Channel_35,
    Channel_36,
    Channel_37,
    Channel_38,
    Channel_39,
    Channel_40,
    Channel_41,
    Channel_42,
    Channel_43,
    Channel_44,
    Channel_45,
    Channel_46,
    Channel_47,
    Channel_48,
    Channel_49,
    Channel_50,
    Channel_51,
    Channel_52,
    Channel_53,
    Channel_54,
    Channel_55,
    Channel_56,
    Channel_57,
    Channel_58,
    Channel_59,
    Channel_60,
    Channel_61,
    Channel_62,
    Channel_63,
    Channel_64,
    Channel_65,
    Channel_66,

    Channel_Invalid = 0xFF,

    // Other names of the same values, as the callers write them.
    Invalid = Channel_Invalid
}

public static class RadioChannelHelper
{
    /// <summary>
    /// Network channels A are 9 to 16 on 868 MHz and 45 to 52 on 915 MHz. GetNetworkChannelsB uses
    /// the same two blocks the other way round.
    /// </summary>
    public static RadioChannel[] GetNetworkChannelsA(this FrequencyBand frequencyBand)
    {
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
                return new[] { RadioChannel.Channel_9, RadioChannel.Channel_10, RadioChannel.Channel_11, RadioChannel.Channel_12, RadioChannel.Channel_13, RadioChannel.Channel_14, RadioChannel.Channel_15, RadioChannel.Channel_16 };

            case FrequencyBand.ISM_915_MHz:
                return new[] { RadioChannel.Channel_45, RadioChannel.Channel_46, RadioChannel.Channel_47, RadioChannel.Channel_48, RadioChannel.Channel_49, RadioChannel.Channel_50, RadioChannel.Channel_51, RadioChannel.Channel_52 };
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Mirror of GetNetworkChannelsA: 45 to 52 on 868 MHz and 9 to 16 on 915 MHz, so A and B never
    /// share a channel within a band.
    /// </summary>
    public static RadioChannel[] GetNetworkChannelsB(this FrequencyBand frequencyBand)
    {
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
                return new[] { RadioChannel.Channel_45, RadioChannel.Channel_46, RadioChannel.Channel_47, RadioChannel.Channel_48, RadioChannel.Channel_49, RadioChannel.Channel_50, RadioChannel.Channel_51, RadioChannel.Channel_52 };

            case FrequencyBand.ISM_915_MHz:
                return new[] { RadioChannel.Channel_9, RadioChannel.Channel_10, RadioChannel.Channel_11, RadioChannel.Channel_12, RadioChannel.Channel_13, RadioChannel.Channel_14, RadioChannel.Channel_15, RadioChannel.Channel_16 };
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Returns the first entry of GetNetworkChannelsA for the band, 9 or 45, so a change to the
    /// head of that list needs the same change here.
    /// </summary>
    public static RadioChannel GetDefaultNetworkChannelA(this FrequencyBand frequencyBand)
    {
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
                return RadioChannel.Channel_9;

            case FrequencyBand.ISM_915_MHz:
                return RadioChannel.Channel_45;
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Returns the first entry of GetNetworkChannelsB: 45 on 868 MHz and 9 on 915 MHz.
    /// </summary>
    public static RadioChannel GetDefaultNetworkChannelB(this FrequencyBand frequencyBand)
    {
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
                return RadioChannel.Channel_45;

            case FrequencyBand.ISM_915_MHz:
                return RadioChannel.Channel_9;
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Both bands give 22 channels, starting with 55 to 66 and ending with 17 and 18. The middle
    /// eight are 1 to 8 on 868 MHz, but 37 to 41 then 6 to 8 on 915 MHz, where 1 to 5 sit in field
    /// list B instead.
    /// </summary>
    public static RadioChannel[] GetFieldChannelsA(this FrequencyBand frequencyBand)
    {
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
                return new[] { RadioChannel.Channel_55, RadioChannel.Channel_56, RadioChannel.Channel_57, RadioChannel.Channel_58, RadioChannel.Channel_59, RadioChannel.Channel_60, RadioChannel.Channel_61, RadioChannel.Channel_62, RadioChannel.Channel_63, RadioChannel.Channel_64, RadioChannel.Channel_65, RadioChannel.Channel_66, RadioChannel.Channel_1, RadioChannel.Channel_2, RadioChannel.Channel_3, RadioChannel.Channel_4, RadioChannel.Channel_5, RadioChannel.Channel_6, RadioChannel.Channel_7, RadioChannel.Channel_8, RadioChannel.Channel_17, RadioChannel.Channel_18 };

            case FrequencyBand.ISM_915_MHz:
                return new[] { RadioChannel.Channel_55, RadioChannel.Channel_56, RadioChannel.Channel_57, RadioChannel.Channel_58, RadioChannel.Channel_59, RadioChannel.Channel_60, RadioChannel.Channel_61, RadioChannel.Channel_62, RadioChannel.Channel_63, RadioChannel.Channel_64, RadioChannel.Channel_65, RadioChannel.Channel_66, RadioChannel.Channel_37, RadioChannel.Channel_38, RadioChannel.Channel_39, RadioChannel.Channel_40, RadioChannel.Channel_41, RadioChannel.Channel_6, RadioChannel.Channel_7, RadioChannel.Channel_8, RadioChannel.Channel_17, RadioChannel.Channel_18 };
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Both bands give 22 channels: 25 to 36, then either 37 to 44 on 868 MHz or 1 to 5 and 42 to
    /// 44 on 915 MHz, then 53 and 54. Trading 37 to 41 for 1 to 5 against field list A keeps the
    /// two lists disjoint.
    /// </summary>
    public static RadioChannel[] GetFieldChannelsB(this FrequencyBand frequencyBand)
    {
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
                return new[] { RadioChannel.Channel_25, RadioChannel.Channel_26, RadioChannel.Channel_27, RadioChannel.Channel_28, RadioChannel.Channel_29, RadioChannel.Channel_30, RadioChannel.Channel_31, RadioChannel.Channel_32, RadioChannel.Channel_33, RadioChannel.Channel_34, RadioChannel.Channel_35, RadioChannel.Channel_36, RadioChannel.Channel_37, RadioChannel.Channel_38, RadioChannel.Channel_39, RadioChannel.Channel_40, RadioChannel.Channel_41, RadioChannel.Channel_42, RadioChannel.Channel_43, RadioChannel.Channel_44, RadioChannel.Channel_53, RadioChannel.Channel_54 };

            case FrequencyBand.ISM_915_MHz:
                return new[] { RadioChannel.Channel_25, RadioChannel.Channel_26, RadioChannel.Channel_27, RadioChannel.Channel_28, RadioChannel.Channel_29, RadioChannel.Channel_30, RadioChannel.Channel_31, RadioChannel.Channel_32, RadioChannel.Channel_33, RadioChannel.Channel_34, RadioChannel.Channel_35, RadioChannel.Channel_36, RadioChannel.Channel_1, RadioChannel.Channel_2, RadioChannel.Channel_3, RadioChannel.Channel_4, RadioChannel.Channel_5, RadioChannel.Channel_42, RadioChannel.Channel_43, RadioChannel.Channel_44, RadioChannel.Channel_53, RadioChannel.Channel_54 };
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Both supported bands default to 55, the first entry of GetFieldChannelsA.
    /// </summary>
    public static RadioChannel GetDefaultFieldChannelA(this FrequencyBand frequencyBand)
    {
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
            case FrequencyBand.ISM_915_MHz:
                return RadioChannel.Channel_55;
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Both supported bands default to 25, the first entry of GetFieldChannelsB.
    /// </summary>
    public static RadioChannel GetDefaultFieldChannelB(this FrequencyBand frequencyBand)
    {
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
            case FrequencyBand.ISM_915_MHz:
                return RadioChannel.Channel_25;
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// Channels 19 to 24 are the six left out of every network and field list, and they are the
    /// same on both bands.
    /// </summary>
    public static RadioChannel[] GetFreeChannels(this FrequencyBand frequencyBand)
    {
        switch (frequencyBand)
        {
            case FrequencyBand.ISM_868_MHz:
            case FrequencyBand.ISM_915_MHz:
                return new[] { RadioChannel.Channel_19, RadioChannel.Channel_20, RadioChannel.Channel_21, RadioChannel.Channel_22, RadioChannel.Channel_23, RadioChannel.Channel_24 };
        }
        throw new NotImplementedException();
    }
}
