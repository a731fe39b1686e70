/*
 * Turns raw link quality and packet received ratio matrices into a distance matrix, finds a
 * primary and a secondary path from the coordinator to every device, and builds one routing table
 * per device from those paths. The calls go in that order: ComputeDistanceMatrix, then
 * TryFindPaths, then ComputeRoutingTables, with the same existence flags passed to the last two.
 * Paths hold zero-based indexes with the coordinator at index 0, while routing table hops store
 * the index plus one. The print helpers write the intermediate results to the debug output.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    public static class NetworkDevicesAlgorithmsHelper
    {
        #region Public methods

        public static double[,] ComputeDistanceMatrix(double[,] linkQualityMatrix, double[,] packetsReceivedRatioMatrix, bool includeMark2)
        {
            Debug.Assert(linkQualityMatrix != null && linkQualityMatrix.GetLength(0) == 16 && linkQualityMatrix.GetLength(1) == 16);
            Debug.Assert(packetsReceivedRatioMatrix != null && packetsReceivedRatioMatrix.GetLength(0) == 16 && packetsReceivedRatioMatrix.GetLength(1) == 16);

            // NormalizeMatrix keeps the lower of the two directions for each pair in the upper
            // triangle only. includeMark2 lowers the threshold from -90 to -100, so a raw value of
            // -65 normalizes to 0.417 without it and to 0.5 with it.
            var normalizedLinkQuality = NetworkDevicesAlgorithms.NormalizeMatrix(linkQualityMatrix, double.NegativeInfinity, NormalizeFunctions.NormalizeLinkQualityValue, includeMark2);
            PrintMatrix_Debug("normalizedLinkQualityMatrix", normalizedLinkQuality);

            // Ratios below 50 become NegativeInfinity; a ratio of 75 becomes 0.5.
            var normalizedPacketsReceivedRatio = NetworkDevicesAlgorithms.NormalizeMatrix(packetsReceivedRatioMatrix, double.NegativeInfinity, NormalizeFunctions.NormalizePacketReceivedRatioValue);
            PrintMatrix_Debug("normalizedPacketsReceivedRatioMatrix", normalizedPacketsReceivedRatio);

            // The distance is 1 + mean((1 - lq)^2, (1 - prr)^2) / 8, so 0.5 and 0.5 give 1.03125,
            // and a NegativeInfinity input gives PositiveInfinity, which means no usable link.
            var distance = NetworkDevicesAlgorithms.ComputeDistanceMatrix(normalizedLinkQuality, normalizedPacketsReceivedRatio, DistanceFunctions.Average_BothSquared);
            PrintMatrix_Debug("distanceMatrix", distance);

            return distance;
        }

        public static NetworkDevicePathsData[] TryFindPaths(double[,] distanceMatrix, bool[] existingNetworkDeviceFlags)
        {
            Debug.Assert(distanceMatrix != null && distanceMatrix.GetLength(0) == 16 && distanceMatrix.GetLength(1) == 16);
            Debug.Assert(existingNetworkDeviceFlags != null && existingNetworkDeviceFlags.Length == 16);

            // Each path runs from index 0 to the device; an unreachable device gets a one-element
            // array holding only its own index.
            var paths1 = NetworkDevicesAlgorithms.TryFindPrimaryPaths(distanceMatrix);
            PrintPaths_Debug("Primary", paths1);

            // Each secondary path is searched on a copy of the matrix with the primary path's
            // links and intermediate devices removed.
            var paths2 = NetworkDevicesAlgorithms.TryFindSecondaryPaths(distanceMatrix, paths1);
            PrintPaths_Debug("Secondary", paths2);

            var paths = new NetworkDevicePathsData[16];
            for (byte node = 0; node < 16; node++)
            {
                // Entries for devices that are not flagged stay null, which is why
                // ComputeRoutingTables must skip the same flags.
                if (existingNetworkDeviceFlags[node])
                {
                    paths[node] = new NetworkDevicePathsData { Primary = paths1[node], Secondary = paths2[node] };
                }
            }

            return paths;
        }

        public static NetworkDeviceRoutingTable[] ComputeRoutingTables(NetworkDevicePathsData[] paths, bool[] existingNetworkDeviceFlags)
        {
            Debug.Assert(paths != null && paths.Length == 16);
            Debug.Assert(existingNetworkDeviceFlags != null && existingNetworkDeviceFlags.Length == 16);

            var routingTables = new NetworkDeviceRoutingTable[16];
            for (int i = 0; i < 16; i++)
            {
                // Tables are created for absent devices too, with all of their rows left empty.
                routingTables[i] = new NetworkDeviceRoutingTable();
            }

            #region Hops from coordinator to devices

            for (byte deviceIndex = 1; deviceIndex < 16; deviceIndex++)
            {
                // Skipping is required here, because paths holds null for devices that are not
                // flagged.
                if (!existingNetworkDeviceFlags[deviceIndex]) { continue; }

                // Primary
                if (paths[deviceIndex].Primary.Length > 1)
                {
                    var first = paths[deviceIndex].Primary[1];
                    // Stores the first hop after the coordinator: for a primary path {0, 4, 7},
                    // row 7 of the coordinator's table gets HopA = 5.
                    routingTables[0][deviceIndex].HopA = (byte)(first + 1);
                }

                // Secondary
                if (paths[deviceIndex].Secondary.Length > 1)
                {
                    var first = paths[deviceIndex].Secondary[1];
                    routingTables[0][deviceIndex].HopB = (byte)(first + 1);
                }
            }

            #endregion

            #region Hops from device to coordinator and route devices

            // Second pass: gives each device its next hop back toward the coordinator, and gives
            // devices that relay traffic their forward and backward hops.
            for (byte deviceIndex = 1; deviceIndex < 16; deviceIndex++)
            {
                if (!existingNetworkDeviceFlags[deviceIndex]) { continue; }

                // Copy path to device to coordinator
                {
                    int len;
                    byte idx;

                    // Primary
                    len = paths[deviceIndex].Primary.Length;
                    if (len > 1)
                    {
                        idx = paths[deviceIndex].Primary[len - 2];
                        // Takes the node just before the device, so {0, 4, 7} gives device 7 a
                        // HopA of 5, and {0, 7} gives 1, the coordinator itself.
                        routingTables[deviceIndex][0].HopA = (byte)(idx + 1);
                    }

                    // Secondary
                    len = paths[deviceIndex].Secondary.Length;
                    if (len > 1)
                    {
                        idx = paths[deviceIndex].Secondary[len - 2];
                        routingTables[deviceIndex][0].HopB = (byte)(idx + 1);
                    }
                }

                // Find all possible destinations
                for (byte targetIndex = 1; targetIndex < 16; targetIndex++)
                {
                    if (!existingNetworkDeviceFlags[targetIndex]) { continue; }

                    // Every path either starts at the coordinator and ends at the target, or is
                    // the target alone, so a relay found in it always has neighbours on both
                    // sides.
                    if (deviceIndex != targetIndex)
                    {
                        // Look into primary path
                        var findPrimary = System.Array.IndexOf(paths[targetIndex].Primary, deviceIndex);
                        // Look into secondary path
                        var findSecondary = System.Array.IndexOf(paths[targetIndex].Secondary, deviceIndex);
                        // The primary path takes precedence, and both hops come from the same
                        // path: for {0, 4, 7}, device 4 gets HopA = 8 toward target 7 and HopB = 1
                        // back toward the coordinator.
                        if (findPrimary >= 0)
                        {
                            int hop = paths[targetIndex].Primary[findPrimary + 1];
                            routingTables[deviceIndex][targetIndex].HopA = (byte)(hop + 1);
                            hop = paths[targetIndex].Primary[findPrimary - 1];
                            routingTables[deviceIndex][targetIndex].HopB = (byte)(hop + 1);
                        }
                        else if (findSecondary >= 0)
                        {
                            int hop = paths[targetIndex].Secondary[findSecondary + 1];
                            routingTables[deviceIndex][targetIndex].HopA = (byte)(hop + 1);
                            hop = paths[targetIndex].Secondary[findSecondary - 1];
                            routingTables[deviceIndex][targetIndex].HopB = (byte)(hop + 1);
                        }
                    }
                }

            }

            #endregion

            return routingTables;
        }

        #endregion

        #region Debug helper methods
        public static void PrintMatrix_Debug(string name, double[,] matrix)
        {
            Debug.Assert(matrix != null && matrix.GetLength(0) == 16 && matrix.GetLength(1) == 16);

            Debug.WriteLine("\nMatrix: " + name);

            int rows = matrix.GetLength(0);
            int cols = matrix.GetLength(1);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // Padding affects only strings shorter than 5 characters, because F3 output
                    // such as 1.031 already fills the width.
                    string value = matrix[i, j].ToString("F3").PadLeft(5, ' ');
                    Debug.Write(value + "\t");
                }
                Debug.Write("\n");
            }
        }

        public static void PrintPaths_Debug(string name, byte[][] paths)
        {
            Debug.Assert(paths != null && paths.Length == 16);

            Debug.WriteLine("\nPaths: " + name);

            for (byte i1 = 0; i1 < 16; i1++)
            {
                var path = paths[i1];
                for (int i2 = 0; i2 < path.Length; i2++)
                {
                    // Prints indexes plus one, matching the hop numbering in the routing tables,
                    // so the coordinator appears as 1.
                    int deviceId = path[i2] + 1;
                    string value = deviceId.ToString().PadLeft(2, ' ');
                    Debug.Write(value + "\t");
                }
                Debug.Write("\n");
            }
        }

        public static void PrintRoutingTable_Debug(string name, NetworkDeviceRoutingTable routingTable)
        {
            Debug.Assert(routingTable != null);

            Debug.WriteLine("\nRouting table: " + name);

            for (byte i = 0; i < 16; i++)
            {
                string left = (i + 1).ToString().PadLeft(2, ' ');
                Debug.Write(left + "\t");

                // Hops are already stored plus one, so they print as they are, and an unset hop
                // prints as "--".
                if (routingTable[i].HopA != null)
                {
                    string right = routingTable[i].HopA.Value.ToString().PadLeft(2, ' ');
                    Debug.Write(right + "\t");
                }
                else
                    Debug.Write("--\t");

                if (routingTable[i].HopB != null)
                {
                    string right = routingTable[i].HopB.Value.ToString().PadLeft(2, ' ');
                    Debug.Write(right + "\t");
                }
                else
                    Debug.Write("--\t");
                Debug.Write("\n");
            }
        }
        #endregion
    }
}
