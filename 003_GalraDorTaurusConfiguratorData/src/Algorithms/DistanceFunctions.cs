/*
 * Scores a radio link as a routing cost from a link quality and a packet received ratio: each is
 * inverted, the two are averaged, and the average is scaled by MAX_ROUTING_HOPS, so a perfect link
 * costs exactly 1.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    public static class DistanceFunctions
    {
        public const double MAX_ROUTING_HOPS = 8d;

        public static double Average_BothSquared(
            double linkQuality,
            double packetsReceivedRatio)
        {
            // Example with 0.5 and 0.8: inverted 0.5 and 0.2, squared 0.25 and 0.04, average
            // 0.145, result 1 + 0.145 / 8 = 1.018125.
            double invertedLinkQuality = (1 - linkQuality);
            double invertedPacketsReceivedRatio = (1 - packetsReceivedRatio);

            double squaredLinkQuality = Math.Pow(invertedLinkQuality, 2);
            double squaredPacketsReceivedRatio = Math.Pow(invertedPacketsReceivedRatio, 2);
            double squaredAverage = (squaredLinkQuality + squaredPacketsReceivedRatio) / 2;

            // Apply normalization function f(x) = 1 + (x / MAX_ROUTING_HOPS)
            double result = 1 + (squaredAverage / MAX_ROUTING_HOPS);

            return result;
        }

        public static double Average_LinkQualityLinear_PacketsReceivedRatioSquared(
            double linkQuality,
            double packetsReceivedRatio)
        {
            // Here only the ratio is squared: with 0.5 and 0.8, (0.5 + 0.04) / 2 = 0.27, which
            // gives 1.03375.
            double invertedLinkQuality = (1 - linkQuality);
            double invertedPacketsReceivedRatio = (1 - packetsReceivedRatio);

            double squaredPacketsReceivedRatio = Math.Pow(invertedPacketsReceivedRatio, 2);
            double average = (invertedLinkQuality + squaredPacketsReceivedRatio) / 2;

            // Apply normalization function f(x) = 1 + (x / MAX_ROUTING_HOPS)
            double result = 1 + (average / MAX_ROUTING_HOPS);

            return result;
        }
    }
}
