/*
 * Supplies, for a given frequency band, the radio channel lists and default channels for network
 * identification, field configuration and free use. Only ISM_868_MHz and ISM_915_MHz are handled;
 * every method throws NotImplementedException for any other band, such as ISM_865_MHz or
 * ISM_434_MHz. For one band, the five lists (network A and B, field A and B, free) share no
 * channel and together cover Channel_1 to Channel_66. Each default is the first entry of its
 * matching list. Every call builds a new array, so a caller may edit its copy without affecting
 * later results.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Helper methods for <see cref="RadioChannel"/>
    /// </summary>
    public static class RadioChannelHelper
    {
        /// <summary>
        /// Retrieve available channel set for radio channel identification procedure
        /// </summary>
        /// <param name="frequencyBand">The current frequency band configuration</param>
        /// <returns>A <see cref="RadioChannel"/>[] containing the radio channel set</returns>
        /// <exception cref="NotImplementedException">The frequency band is not supported</exception>
        public static RadioChannel[] GetNetworkChannelsA(FrequencyBand frequencyBand)
        {
            // The two supported bands swap the network blocks. Set A is Channel_9 to Channel_16 at
            // 868 MHz and Channel_45 to Channel_52 at 915 MHz, the reverse of GetNetworkChannelsB.
            switch (frequencyBand)
            {
                // Eight consecutive channels; GetDefaultNetworkChannelA returns the first of them,
                // Channel_9.
                case FrequencyBand.ISM_868_MHz:
                    return new RadioChannel[]
                    {
                        RadioChannel.Channel_9,
                        RadioChannel.Channel_10,
                        RadioChannel.Channel_11,
                        RadioChannel.Channel_12,
                        RadioChannel.Channel_13,
                        RadioChannel.Channel_14,
                        RadioChannel.Channel_15,
                        RadioChannel.Channel_16
                    };
                // This is the block that 868 MHz uses for set B, so a 915 MHz system's A set
                // equals an 868 MHz system's B set.
                case FrequencyBand.ISM_915_MHz:
                    return new RadioChannel[]
                    {
                        RadioChannel.Channel_45,
                        RadioChannel.Channel_46,
                        RadioChannel.Channel_47,
                        RadioChannel.Channel_48,
                        RadioChannel.Channel_49,
                        RadioChannel.Channel_50,
                        RadioChannel.Channel_51,
                        RadioChannel.Channel_52
                    };
                // An unsupported band throws rather than returning an empty set, so callers must
                // pass one of the two supported bands.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Retrieve available channel set for radio channel identification procedure
        /// </summary>
        /// <param name="frequencyBand">The current frequency band configuration</param>
        /// <returns>A <see cref="RadioChannel"/>[] containing the radio channel set</returns>
        /// <exception cref="NotImplementedException">The frequency band is not supported</exception>
        public static RadioChannel[] GetNetworkChannelsB(FrequencyBand frequencyBand)
        {
            // Mirror of GetNetworkChannelsA. For either supported band, A and B together are the
            // sixteen channels 9 to 16 and 45 to 52, with no channel in both.
            switch (frequencyBand)
            {
                // At 868 MHz set B is Channel_45 to Channel_52, whose first entry, Channel_45, is
                // what GetDefaultNetworkChannelB returns for this band.
                case FrequencyBand.ISM_868_MHz:
                    return new RadioChannel[]
                    {
                        RadioChannel.Channel_45,
                        RadioChannel.Channel_46,
                        RadioChannel.Channel_47,
                        RadioChannel.Channel_48,
                        RadioChannel.Channel_49,
                        RadioChannel.Channel_50,
                        RadioChannel.Channel_51,
                        RadioChannel.Channel_52
                    };
                // At 915 MHz set B takes the block that 868 MHz uses for set A.
                case FrequencyBand.ISM_915_MHz:
                    return new RadioChannel[]
                    {
                        RadioChannel.Channel_9,
                        RadioChannel.Channel_10,
                        RadioChannel.Channel_11,
                        RadioChannel.Channel_12,
                        RadioChannel.Channel_13,
                        RadioChannel.Channel_14,
                        RadioChannel.Channel_15,
                        RadioChannel.Channel_16
                    };
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Retrieve default channel for radio channel identification procedure
        /// </summary>
        /// <param name="frequencyBand">The current frequency band configuration</param>
        /// <returns>The <see cref="RadioChannel"/> representing the default channel</returns>
        /// <exception cref="NotImplementedException">The frequency band is not supported</exception>
        public static RadioChannel GetDefaultNetworkChannelA(FrequencyBand frequencyBand)
        {
            // Must stay in step with GetNetworkChannelsA: the value is that list's first entry for
            // the same band, so changing the list's order or contents means changing this too.
            switch (frequencyBand)
            {
                case FrequencyBand.ISM_868_MHz:
                    return RadioChannel.Channel_9;
                // ISM_915_MHz gives Channel_45, the first channel of the 915 MHz A set.
                case FrequencyBand.ISM_915_MHz:
                    return RadioChannel.Channel_45;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Retrieve default channel for radio channel identification procedure
        /// </summary>
        /// <param name="frequencyBand">The current frequency band configuration</param>
        /// <returns>The <see cref="RadioChannel"/> representing the default channel</returns>
        /// <exception cref="NotImplementedException">The frequency band is not supported</exception>
        public static RadioChannel GetDefaultNetworkChannelB(FrequencyBand frequencyBand)
        {
            // Mirrors the A default: Channel_45 at 868 MHz and Channel_9 at 915 MHz, each the
            // first entry of GetNetworkChannelsB for that band.
            switch (frequencyBand)
            {
                case FrequencyBand.ISM_868_MHz:
                    return RadioChannel.Channel_45;
                case FrequencyBand.ISM_915_MHz:
                    return RadioChannel.Channel_9;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Retrieve available channel set for supported configurations enabling
        /// </summary>
        /// <param name="frequencyBand">The current frequency band configuration</param>
        /// <returns>A <see cref="RadioChannel"/>[] containing the radio channel set</returns>
        /// <exception cref="NotImplementedException">The frequency band is not supported</exception>
        public static RadioChannel[] GetFieldChannelsA(FrequencyBand frequencyBand)
        {
            // Each band's A list holds 22 channels: first the shared block Channel_55 to
            // Channel_66, then ten channels that depend on the band.
            switch (frequencyBand)
            {
                // At 868 MHz the ten extra channels are Channel_1 to Channel_8 plus Channel_17 and
                // Channel_18.
                case FrequencyBand.ISM_868_MHz:
                    return new RadioChannel[]
                    {
                        RadioChannel.Channel_55,
                        RadioChannel.Channel_56,
                        RadioChannel.Channel_57,
                        RadioChannel.Channel_58,
                        RadioChannel.Channel_59,
                        RadioChannel.Channel_60,
                        RadioChannel.Channel_61,
                        RadioChannel.Channel_62,
                        RadioChannel.Channel_63,
                        RadioChannel.Channel_64,
                        RadioChannel.Channel_65,
                        RadioChannel.Channel_66,
                        RadioChannel.Channel_1,
                        RadioChannel.Channel_2,
                        RadioChannel.Channel_3,
                        RadioChannel.Channel_4,
                        RadioChannel.Channel_5,
                        RadioChannel.Channel_6,
                        RadioChannel.Channel_7,
                        RadioChannel.Channel_8,
                        RadioChannel.Channel_17,
                        RadioChannel.Channel_18
                    };
                // At 915 MHz, Channel_1 to Channel_5 move to the B list and Channel_37 to
                // Channel_41 come in from it. Channel_6 to Channel_8, Channel_17 and Channel_18
                // stay, so the list still holds 22 channels.
                case FrequencyBand.ISM_915_MHz:
                    return new RadioChannel[]
                    {
                        RadioChannel.Channel_55,
                        RadioChannel.Channel_56,
                        RadioChannel.Channel_57,
                        RadioChannel.Channel_58,
                        RadioChannel.Channel_59,
                        RadioChannel.Channel_60,
                        RadioChannel.Channel_61,
                        RadioChannel.Channel_62,
                        RadioChannel.Channel_63,
                        RadioChannel.Channel_64,
                        RadioChannel.Channel_65,
                        RadioChannel.Channel_66,
                        RadioChannel.Channel_37,
                        RadioChannel.Channel_38,
                        RadioChannel.Channel_39,
                        RadioChannel.Channel_40,
                        RadioChannel.Channel_41,
                        RadioChannel.Channel_6,
                        RadioChannel.Channel_7,
                        RadioChannel.Channel_8,
                        RadioChannel.Channel_17,
                        RadioChannel.Channel_18
                    };
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Retrieve available channel set for supported configurations disabling
        /// </summary>
        /// <param name="frequencyBand">The current frequency band configuration</param>
        /// <returns>A <see cref="RadioChannel"/>[] containing the radio channel set</returns>
        /// <exception cref="NotImplementedException">The frequency band is not supported</exception>
        public static RadioChannel[] GetFieldChannelsB(FrequencyBand frequencyBand)
        {
            // Each band's B list also holds 22 channels, starting with the shared block Channel_25
            // to Channel_36. A and B for one band never overlap, and at both bands their union is
            // the same 44 channels.
            switch (frequencyBand)
            {
                // At 868 MHz the ten extra channels are Channel_37 to Channel_44 plus Channel_53
                // and Channel_54.
                case FrequencyBand.ISM_868_MHz:
                    return new RadioChannel[]
                    {
                        RadioChannel.Channel_25,
                        RadioChannel.Channel_26,
                        RadioChannel.Channel_27,
                        RadioChannel.Channel_28,
                        RadioChannel.Channel_29,
                        RadioChannel.Channel_30,
                        RadioChannel.Channel_31,
                        RadioChannel.Channel_32,
                        RadioChannel.Channel_33,
                        RadioChannel.Channel_34,
                        RadioChannel.Channel_35,
                        RadioChannel.Channel_36,
                        RadioChannel.Channel_37,
                        RadioChannel.Channel_38,
                        RadioChannel.Channel_39,
                        RadioChannel.Channel_40,
                        RadioChannel.Channel_41,
                        RadioChannel.Channel_42,
                        RadioChannel.Channel_43,
                        RadioChannel.Channel_44,
                        RadioChannel.Channel_53,
                        RadioChannel.Channel_54
                    };
                // At 915 MHz, Channel_37 to Channel_41 give way to Channel_1 to Channel_5, exactly
                // the channels GetFieldChannelsA gives up at this band.
                case FrequencyBand.ISM_915_MHz:
                    return new RadioChannel[]
                    {
                        RadioChannel.Channel_25,
                        RadioChannel.Channel_26,
                        RadioChannel.Channel_27,
                        RadioChannel.Channel_28,
                        RadioChannel.Channel_29,
                        RadioChannel.Channel_30,
                        RadioChannel.Channel_31,
                        RadioChannel.Channel_32,
                        RadioChannel.Channel_33,
                        RadioChannel.Channel_34,
                        RadioChannel.Channel_35,
                        RadioChannel.Channel_36,
                        RadioChannel.Channel_1,
                        RadioChannel.Channel_2,
                        RadioChannel.Channel_3,
                        RadioChannel.Channel_4,
                        RadioChannel.Channel_5,
                        RadioChannel.Channel_42,
                        RadioChannel.Channel_43,
                        RadioChannel.Channel_44,
                        RadioChannel.Channel_53,
                        RadioChannel.Channel_54
                    };
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Retrieve default channel for supported configurations enabling
        /// </summary>
        /// <param name="frequencyBand">The current frequency band configuration</param>
        /// <returns>The <see cref="RadioChannel"/> representing the default channel</returns>
        /// <exception cref="NotImplementedException">The frequency band is not supported</exception>
        public static RadioChannel GetDefaultFieldChannelA(FrequencyBand frequencyBand)
        {
            // Both bands share Channel_55, the first entry of GetFieldChannelsA for either band,
            // so the default does not depend on the part of the list that changes with the band.
            switch (frequencyBand)
            {
                case FrequencyBand.ISM_868_MHz:
                case FrequencyBand.ISM_915_MHz:
                    return RadioChannel.Channel_55;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Retrieve default channel for supported configurations disabling
        /// </summary>
        /// <param name="frequencyBand">The current frequency band configuration</param>
        /// <returns>The <see cref="RadioChannel"/> representing the default channel</returns>
        /// <exception cref="NotImplementedException">The frequency band is not supported</exception>
        public static RadioChannel GetDefaultFieldChannelB(FrequencyBand frequencyBand)
        {
            // Channel_25 is likewise the first entry of GetFieldChannelsB at both bands.
            switch (frequencyBand)
            {
                case FrequencyBand.ISM_868_MHz:
                case FrequencyBand.ISM_915_MHz:
                    return RadioChannel.Channel_25;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Retrieve available free channels. A free channel is the one not used by the system
        /// </summary>
        /// <param name="frequencyBand">The current frequency band configuration</param>
        /// <returns>A <see cref="RadioChannel"/>[] containing the free radio channel set</returns>
        /// <exception cref="NotImplementedException">The frequency band is not supported</exception>
        public static RadioChannel[] GetFreeChannels(FrequencyBand frequencyBand)
        {
            // The free set is Channel_19 to Channel_24, the only channels absent from every
            // network and field list here.
            switch (frequencyBand)
            {
                // Both supported bands share one case label, so they get equal contents, each call
                // in a fresh array.
                case FrequencyBand.ISM_868_MHz:
                case FrequencyBand.ISM_915_MHz:
                    return new RadioChannel[]
                    {
                        RadioChannel.Channel_19,
                        RadioChannel.Channel_20,
                        RadioChannel.Channel_21,
                        RadioChannel.Channel_22,
                        RadioChannel.Channel_23,
                        RadioChannel.Channel_24
                    };
                // As in the other methods, a band other than 868 or 915 MHz throws instead of
                // returning an empty array.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
