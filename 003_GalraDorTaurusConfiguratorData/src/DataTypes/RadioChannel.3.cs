/*
 * Holds the fixed radio channel plans for the 868 and 915 MHz bands: two network lists, two field
 * lists, their defaults and a shared free list, plus a small channel-and-count holder. Within
 * either band these lists share no channel and together name Channel_1 through Channel_66 exactly
 * once: 8 + 8 network, 22 + 22 field and 6 free. Each list getter builds a new array on every
 * call, so a caller can change one result without affecting later ones. Every other band,
 * including ISM_434_MHz and ISM_865_MHz, throws ArgumentOutOfRangeException.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	public static class RadioChannelHelper
	{
		/// <summary>
		/// The A and B network lists swap between bands: at 868 MHz list A is Channel_9 to
		/// Channel_16 and list B is Channel_45 to Channel_52, while 915 MHz does the reverse.
		/// </summary>
		public static RadioChannel[] GetNetworkChannelsA(FrequencyBand frequencyBand)
		{
			switch (frequencyBand)
			{
				case FrequencyBand.ISM_868_MHz:
					return new RadioChannel[]
					{
						RadioChannel.Channel_9 ,
						RadioChannel.Channel_10,
						RadioChannel.Channel_11,
						RadioChannel.Channel_12,
						RadioChannel.Channel_13,
						RadioChannel.Channel_14,
						RadioChannel.Channel_15,
						RadioChannel.Channel_16,
					};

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
						RadioChannel.Channel_52,
					};

				// ISM_434_MHz shares the default branch, so it throws like any band without a
				// case.
				case FrequencyBand.ISM_434_MHz:
				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyBand));
			}
		}

		/// <summary>
		/// Returns exactly the other band's A list, so one band's B plan equals the other band's A
		/// plan.
		/// </summary>
		public static RadioChannel[] GetNetworkChannelsB(FrequencyBand frequencyBand)
		{
			switch (frequencyBand)
			{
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
						RadioChannel.Channel_52,
					};

				case FrequencyBand.ISM_915_MHz:
					return new RadioChannel[]
					{
						RadioChannel.Channel_9 ,
						RadioChannel.Channel_10,
						RadioChannel.Channel_11,
						RadioChannel.Channel_12,
						RadioChannel.Channel_13,
						RadioChannel.Channel_14,
						RadioChannel.Channel_15,
						RadioChannel.Channel_16,
					};

				case FrequencyBand.ISM_434_MHz:
				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyBand));
			}
		}

		/// <summary>
		/// Returns the first entry of GetNetworkChannelsA for the same band, for example Channel_9
		/// for 868 MHz; the two agree only because the literals match, so changing one means
		/// changing the other.
		/// </summary>
		public static RadioChannel GetDefaultNetworkChannelA(FrequencyBand frequencyBand)
		{
			switch (frequencyBand)
			{
				case FrequencyBand.ISM_868_MHz:
					return RadioChannel.Channel_9;

				case FrequencyBand.ISM_915_MHz:
					return RadioChannel.Channel_45;

				case FrequencyBand.ISM_434_MHz:
				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyBand));
			}
		}

		/// <summary>
		/// Mirrors the first entry of GetNetworkChannelsB: Channel_45 for 868 MHz and Channel_9 for
		/// 915 MHz.
		/// </summary>
		public static RadioChannel GetDefaultNetworkChannelB(FrequencyBand frequencyBand)
		{
			switch (frequencyBand)
			{
				case FrequencyBand.ISM_868_MHz:
					return RadioChannel.Channel_45;

				case FrequencyBand.ISM_915_MHz:
					return RadioChannel.Channel_9;

				case FrequencyBand.ISM_434_MHz:
				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyBand));
			}
		}

		/// <summary>
		/// Both bands share the first block of twelve, Channel_55 to Channel_66; only the second
		/// block of ten differs, and at 915 MHz it takes Channel_37 to Channel_41, which field list
		/// B uses at 868 MHz, in place of Channel_1 to Channel_5.
		/// </summary>
		public static RadioChannel[] GetFieldChannelsA(FrequencyBand frequencyBand)
		{
			switch (frequencyBand)
			{
				case FrequencyBand.ISM_868_MHz:
					return new RadioChannel[]
					{
                        // Impianto 1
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
                        // Impianto 2
                        RadioChannel.Channel_1,
						RadioChannel.Channel_2,
						RadioChannel.Channel_3,
						RadioChannel.Channel_4,
						RadioChannel.Channel_5,
						RadioChannel.Channel_6,
						RadioChannel.Channel_7,
						RadioChannel.Channel_8,
						RadioChannel.Channel_17,
						RadioChannel.Channel_18,
                    };

				case FrequencyBand.ISM_915_MHz:
					return new RadioChannel[]
					{
                        // Impianto 1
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
                        // Impianto 2
                        RadioChannel.Channel_37,
						RadioChannel.Channel_38,
						RadioChannel.Channel_39,
						RadioChannel.Channel_40,
						RadioChannel.Channel_41,
						RadioChannel.Channel_6,
						RadioChannel.Channel_7,
						RadioChannel.Channel_8,
						RadioChannel.Channel_17,
						RadioChannel.Channel_18,
                    };

				case FrequencyBand.ISM_434_MHz:
				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyBand));
			}
		}

		/// <summary>
		/// The first block, Channel_25 to Channel_36, is the same in both bands; at 915 MHz the
		/// second block takes Channel_1 to Channel_5 from field list A's 868 MHz plan, which keeps
		/// the two field lists disjoint within each band.
		/// </summary>
		public static RadioChannel[] GetFieldChannelsB(FrequencyBand frequencyBand)
		{
			switch (frequencyBand)
			{
				case FrequencyBand.ISM_868_MHz:
					return new RadioChannel[]
					{
                        // Impianto 1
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
                        // Impianto 2
                        RadioChannel.Channel_37,
						RadioChannel.Channel_38,
						RadioChannel.Channel_39,
						RadioChannel.Channel_40,
						RadioChannel.Channel_41,
						RadioChannel.Channel_42,
						RadioChannel.Channel_43,
						RadioChannel.Channel_44,
						RadioChannel.Channel_53,
						RadioChannel.Channel_54,
                    };

				case FrequencyBand.ISM_915_MHz:
					return new RadioChannel[]
					{
                        // Impianto 1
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
                        // Impianto 2
                        RadioChannel.Channel_1,
						RadioChannel.Channel_2,
						RadioChannel.Channel_3,
						RadioChannel.Channel_4,
						RadioChannel.Channel_5,
						RadioChannel.Channel_42,
						RadioChannel.Channel_43,
						RadioChannel.Channel_44,
						RadioChannel.Channel_53,
						RadioChannel.Channel_54,
                    };

				case FrequencyBand.ISM_434_MHz:
				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyBand));
			}
		}

		/// <summary>
		/// Channel_55 is the first entry of GetFieldChannelsA in both supported bands.
		/// </summary>
		public static RadioChannel GetDefaultFieldChannelA(FrequencyBand frequencyBand)
		{
			switch (frequencyBand)
			{
				case FrequencyBand.ISM_868_MHz:
				case FrequencyBand.ISM_915_MHz:
					return RadioChannel.Channel_55;

				case FrequencyBand.ISM_434_MHz:
				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyBand));
			}
		}

		/// <summary>
		/// Channel_25 is the first entry of GetFieldChannelsB in both supported bands.
		/// </summary>
		public static RadioChannel GetDefaultFieldChannelB(FrequencyBand frequencyBand)
		{
			switch (frequencyBand)
			{
				case FrequencyBand.ISM_868_MHz:
				case FrequencyBand.ISM_915_MHz:
					return RadioChannel.Channel_25;

				case FrequencyBand.ISM_434_MHz:
				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyBand));
			}
		}

		/// <summary>
		/// Channel_19 to Channel_24 are the only channels absent from every network and field list,
		/// in both bands.
		/// </summary>
		public static RadioChannel[] GetFreeChannels(FrequencyBand frequencyBand)
		{
			switch (frequencyBand)
			{
				case FrequencyBand.ISM_868_MHz:
				case FrequencyBand.ISM_915_MHz:
					return new RadioChannel[]
					{
						RadioChannel.Channel_19,
						RadioChannel.Channel_20,
						RadioChannel.Channel_21,
						RadioChannel.Channel_22,
						RadioChannel.Channel_23,
						RadioChannel.Channel_24,
					};

				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyBand));
			}
		}
	}

	/// <summary>
	/// Pairs a fixed channel with a mutable count; the channel can be set only through the
	/// constructor.
	/// </summary>
	public class RadioChannelOccurrencies
	{
		public RadioChannel Channel { get; private set; }
		public int Occurrencies { get; private set; }

		public RadioChannelOccurrencies(RadioChannel channel, int occurrencies)
		{
			Channel = channel;
			Occurrencies = occurrencies;
		}

		/// <summary>
		/// No bounds are checked: the count can go below zero, and in an unchecked context
		/// Occurrencies++ at int.MaxValue wraps to int.MinValue.
		/// </summary>
		public void IncreaseOccurrencies() => Occurrencies++;
		public void DecreaseOccurrencies() => Occurrencies--;
	}
}
