using System;

namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    public static class DistanceFunctions
    {
        /// <summary>
        /// Divisor that keeps the added cost of one link small: a link always costs between 1 and 1
        /// + 1/8 when both inputs lie in 0..1.
        /// </summary>
        public const double MAX_ROUTING_HOPS = 8d;

        #region Distance methods

        /// <summary>
        /// Distance computing algorithm (distance varies from 0 to infinite - closests have smaller distance, might be null value = infinite)
        /// </summary>
        /// <param name="linkQuality">LinkQuality value normalized</param>
        /// <param name="packetsReceivedRatio">PacketsReceivedRatio value normalized</param>
        /// <returns>Distance value that is inversely proportional to Link Quality and packets received ratio  </returns>
        public static double Average_BothSquared(double linkQuality, double packetsReceivedRatio)
        {
            // Inputs are normalized so that 1 is best; the shortfall from 1 is what adds cost.
            double dLinkQuality = 1 - linkQuality;
            double dPacketsReceivedRatio = 1 - packetsReceivedRatio;
            double pow_dLinkQuality, pow_dPacketsReceivedRatio, mean, result;

            pow_dLinkQuality = Math.Pow(dLinkQuality, 2);
            pow_dPacketsReceivedRatio = Math.Pow(dPacketsReceivedRatio, 2);
            mean = (pow_dLinkQuality + pow_dPacketsReceivedRatio) / 2;
            // Each hop costs at least 1, so paths with fewer hops are favored. Example: quality
            // 0.5 and ratio 1 give mean 0.125 and a distance of 1.015625.
            result = 1 + mean / MAX_ROUTING_HOPS;

            return result;
        }

        /// <summary>
        /// Distance computing algorithm (distance varies from 0 to infinite - closests have smaller distance, might be null value = infinite)
        /// </summary>
        /// <param name="linkQuality">LinkQuality value normalized</param>
        /// <param name="packetsReceivedRatio">PacketsReceivedRatio value normalized</param>
        /// <returns>Distance value that is inversely proportional to Link Quality and packets received ratio  </returns>
        public static double Average_LinkQualityLinear_PacketsReceivedRatioSquared(double linkQuality, double packetsReceivedRatio)
        {
            double dLinkQuality = 1 - linkQuality;
            double dPacketsReceivedRatio = 1 - packetsReceivedRatio;
            double pow_dPacketsReceivedRatio, mean, result;

            pow_dPacketsReceivedRatio = Math.Pow(dPacketsReceivedRatio, 2);
            mean = (dLinkQuality + pow_dPacketsReceivedRatio) / 2;
            result = 1 + mean / MAX_ROUTING_HOPS;

            return result;
        }

        #endregion

    }
}
