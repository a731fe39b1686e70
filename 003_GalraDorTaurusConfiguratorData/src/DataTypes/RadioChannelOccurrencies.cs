/*
 * Pairs a radio channel with a count, changeable in place, of how often that channel is used
 * across the system. The channel is fixed at construction, while the count moves up and down by
 * one.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// A class for occurrences count of a radio channel throughout the system
    /// </summary>
    public class RadioChannelOccurrencies
    {
        /// <summary>
        /// The radio channel
        /// </summary>
        public RadioChannel Channel { get; private set; }

        /// <summary>
        /// The occurrencies count
        /// </summary>
        public int Occurrencies { get; private set; }

        /// <summary>
        /// Class constructor
        /// </summary>
        public RadioChannelOccurrencies(RadioChannel channel, int occurrencies)
        {
            // The starting count is taken as given, negative values included.
            this.Channel = channel;
            // Neither method below bounds the count, so decreasing from 0 gives -1.
            this.Occurrencies = occurrencies;
        }

        /// <summary>
        /// Increase occurrencies count for the current channel
        /// </summary>
        public void IncreaseOccurrencies() => Occurrencies++;

        /// <summary>
        /// Decrease occurrencies count for the current channel
        /// </summary>
        public void DecreaseOccurrencies() => Occurrencies--;
    }
}
