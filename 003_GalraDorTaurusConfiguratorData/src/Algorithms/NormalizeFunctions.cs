namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    public static class NormalizeFunctions
    {
        /// <summary>
        /// Signal values are in signed-byte units, matching the link quality encoding of -128 to
        /// 127.
        /// </summary>
        public const double RF_MIN_VALUE = -128;
        public const double RF_SENSITIVITY_VALUE = -105;

        public const double LINK_QUALITY_LOW_THRESHOLD_MARK3 = -90;
        public const double LINK_QUALITY_LOW_THRESHOLD_MARK2 = -100;
        public const double LINK_QUALITY_HIGH_THRESHOLD = -30;
        /// <summary>
        /// The ranges are 60 (without Mark2) and 70 (with Mark2) units of link quality.
        /// </summary>
        internal const double LINK_QUALITY_RANGE_MARK3 = LINK_QUALITY_HIGH_THRESHOLD - LINK_QUALITY_LOW_THRESHOLD_MARK3;
        internal const double LINK_QUALITY_RANGE_MARK2 = LINK_QUALITY_HIGH_THRESHOLD - LINK_QUALITY_LOW_THRESHOLD_MARK2;

        public const double PACKET_RECEIVED_RATIO_MIN_VALUE = 0;
        public const double PACKET_RECEIVED_RATIO_MAX_VALUE = 100;
        public const double PACKET_RECEIVED_RATIO_LOW_THRESHOLD = 50;
        internal const double PACKET_RECEIVED_RATIO_RANGE = PACKET_RECEIVED_RATIO_MAX_VALUE - PACKET_RECEIVED_RATIO_LOW_THRESHOLD;

        #region Normalize methods

        /// <summary>
        /// Maps link quality to 0..1. Example without Mark2: -60 becomes (-60 + 90) / 60 = 0.5.
        /// Values above -30 clip to 1.
        /// </summary>
        public static double NormalizeLinkQualityValue(double rawValue, bool includeMark2)
        {
            // Infinity means no existing data
            if (double.IsInfinity(rawValue)) return double.NegativeInfinity;

            var low = includeMark2 ? LINK_QUALITY_LOW_THRESHOLD_MARK2 : LINK_QUALITY_LOW_THRESHOLD_MARK3;
            var range = includeMark2 ? LINK_QUALITY_RANGE_MARK2 : LINK_QUALITY_RANGE_MARK3;

            // Below minimal value decoded as instruction to not route message
            if (rawValue < low) return double.NegativeInfinity;

            // Normalize values higher than high threshold
            if (rawValue > LINK_QUALITY_HIGH_THRESHOLD) rawValue = LINK_QUALITY_HIGH_THRESHOLD;

            // Normalize value between low and high thresholds
            double normalizedValue = (rawValue - low) / range;

            return normalizedValue;
        }

        /// <summary>
        /// The flag parameter exists only to match the normalize function signature and is ignored.
        /// Ratio 75 maps to (75 - 50) / 50 = 0.5.
        /// </summary>
        public static double NormalizePacketReceivedRatioValue(double rawValue, bool b)
        {
            // Infinity means no existing data
            if (double.IsInfinity(rawValue)) return double.NegativeInfinity;

            // Below minimal value decoded as instruction to not route message
            if (rawValue < PACKET_RECEIVED_RATIO_LOW_THRESHOLD) return double.NegativeInfinity;

            // Normalize value between low and high thresholds
            double normalizedValue = (rawValue - PACKET_RECEIVED_RATIO_LOW_THRESHOLD) / PACKET_RECEIVED_RATIO_RANGE;

            return normalizedValue;
        }

        #endregion

    }
}
