using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    /// <summary>
    /// This class contains basic algorithms to determine best routing paths between network devices
    /// </summary>
    public static class NetworkDevicesAlgorithms
    {
        #region Private methods

        /// <summary>
        /// Extract complete paths for each Node of Dijkstra solution
        /// </summary>
        /// <param name="nodes">Nodes array with relationship (cumulative distances and previous node reference)</param>
        /// <returns>List of paths (array of nodes addresses) for each target node</returns>
        private static byte[][] _TryExtractPaths(NodeData[] nodes)
        {
            // Rebuilds each node's path by following PreviousNodeIndex back to a node with no
            // predecessor, then reversing it. An unreachable node therefore yields a one-element
            // path holding only itself.
            Debug.Assert(nodes != null && nodes.Length == 16);

            var paths = new byte[16][];

            // Retrieve paths for all nodes
            for (byte thisNodeIndex = 0; thisNodeIndex < 16; thisNodeIndex++)
            {
                // Retrieve path for node i
                var path = new List<byte>();

                byte checkNodeIndex = thisNodeIndex;
                byte? checkNodePrevIndex = null;
                if (nodes[thisNodeIndex].PreviousNodeIndex != null)
                    checkNodePrevIndex = Convert.ToByte(nodes[thisNodeIndex].PreviousNodeIndex);

                path.Add(checkNodeIndex);
                while (checkNodePrevIndex != null)
                {
                    path.Add((byte)checkNodePrevIndex);
                    checkNodeIndex = (byte)checkNodePrevIndex;
                    checkNodePrevIndex = null;
                    if (nodes[checkNodeIndex].PreviousNodeIndex != null)
                        checkNodePrevIndex = Convert.ToByte(nodes[checkNodeIndex].PreviousNodeIndex);
                }
                // Reversed so the path starts at the origin (index 0) and ends at the node.
                path.Reverse();

                // Save paths
                paths[thisNodeIndex] = path.ToArray();
            }

            return paths;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Only the upper triangle is filled; the diagonal and lower triangle get nullValue. Each
        /// link uses the worse of its two directions, taken from rawMatrix[i, j] and rawMatrix[j,
        /// i] through Math.Min.
        /// </summary>
        public static double[,] NormalizeMatrix(
            double[,] rawMatrix,
            double nullValue,
            NormalizeFunction normalizeFxn,
            bool normalizeFxnParameter = false)
        {
            Debug.Assert(rawMatrix != null && rawMatrix.Rank == 2);
            Debug.Assert(rawMatrix.GetLength(0) == 16);
            Debug.Assert(rawMatrix.GetLength(1) == 16);
            Debug.Assert(normalizeFxn != null);

            var normalizedMatrix = new double[16, 16];

            for (var i = 0; i < 16; i++)
            {
                // Diagonal
                for (var j = 0; j <= i; j++)
                {
                    normalizedMatrix[i, j] = nullValue;
                }

                // Rest of matrix
                for (var j = i + 1; j < 16; j++)
                {
                    var minValue = Math.Min(rawMatrix[i, j], rawMatrix[j, i]);
                    double normalizedValue = normalizeFxn(minValue, normalizeFxnParameter);
                    normalizedMatrix[i, j] = normalizedValue;
                }
            }
            return normalizedMatrix;
        }

        

        /// <summary>
        /// This methods computes the matrix of relative distances based on the normalized matrices.
        /// Missing distances are represented by double.PositiveInfinity values.
        /// </summary>
        /// <param name="linkQualityMatrix">Matrix of normalized link quality between the network devices</param>
        /// <param name="packetsReceivedRatioMatrix">Matrix of normalized packets received ratio between the network devices</param>
        /// <param name="distanceFxn">Distance computing function</param>
        /// <returns>Matrix of relative distances between nodes (Infinite means no route possible)</returns>
        public static double[,] ComputeDistanceMatrix(
            double[,] linkQualityMatrix,
            double[,] packetsReceivedRatioMatrix,
            DistanceFunction distanceFxn)
        {
            Debug.Assert(linkQualityMatrix != null && linkQualityMatrix.Rank == 2);
            Debug.Assert(linkQualityMatrix.GetLength(0) == 16);
            Debug.Assert(linkQualityMatrix.GetLength(1) == 16);
            Debug.Assert(packetsReceivedRatioMatrix != null && packetsReceivedRatioMatrix.Rank == 2);
            Debug.Assert(packetsReceivedRatioMatrix.GetLength(0) == 16);
            Debug.Assert(packetsReceivedRatioMatrix.GetLength(1) == 16);

            // Mirrors the upper triangle into a symmetric matrix and sets the diagonal to
            // PositiveInfinity, so a node is never relaxed through itself.
            var distanceMatrix = new double[16, 16];

            for (var i = 0; i < 16; i++)
            {
                distanceMatrix[i, i] = double.PositiveInfinity;

                for (var j = i + 1; j < 16; j++)
                {
                    var linkQuality = linkQualityMatrix[i, j];
                    var packetsReceived = packetsReceivedRatioMatrix[i, j];
                    double relativeDistance = distanceFxn(linkQuality, packetsReceived);

                    distanceMatrix[i, j] = relativeDistance;
                    distanceMatrix[j, i] = relativeDistance;
                }
            }

            return distanceMatrix;
        }

        /// <summary>
        /// Use Dijkstra's algorithm to find all paths from Coordinator to any network device
        /// </summary>
        /// <param name="distanceMatrix">Matrix of distances between network devices</param>
        /// <param name="targetNodeIndex">Target node index to limit the solution search or NULL (default) to search solution for all nodes</param>
        /// <returns>List of paths (List of node addresses) starting by coordinator (position 0 at the array)</returns>
        private static byte[][] TryFindPaths(double[,] distanceMatrix, int? targetNodeIndex = null)
        {
            // Dijkstra from node 0 over dense 16 x 16 weights. The pending list is re-sorted every
            // round, which is acceptable at this size.
            Debug.Assert(distanceMatrix != null && distanceMatrix.Rank == 2);
            Debug.Assert(distanceMatrix.GetLength(0) == 16);
            Debug.Assert(distanceMatrix.GetLength(1) == 16);
            Debug.Assert(!targetNodeIndex.HasValue || (targetNodeIndex.HasValue && (targetNodeIndex.Value > 0 && targetNodeIndex.Value < 16)));

            var nodes = new NodeData[16];

            // Initialize the nodes.
            var pending = new List<int>();
            for (var nodeIndex = 0; nodeIndex < 16; nodeIndex++)
            {
                nodes[nodeIndex] = new NodeData(nodeIndex);
                pending.Add(nodeIndex);
            }

            // Process nodes to find minimal distances for all nodes
            while (pending.Count > 0)
            {
                // Sort the pending list by distances.
                pending.Sort((n1, n2) =>
                {
                    // Infinite distances are handled explicitly so that they sort after all finite
                    // ones.
                    if (nodes[n1].Distance == double.PositiveInfinity && nodes[n2].Distance == double.PositiveInfinity) return 0;
                    else if (nodes[n1].Distance == double.PositiveInfinity) return int.MaxValue;
                    else if (nodes[n2].Distance == double.PositiveInfinity) return int.MinValue;
                    else return nodes[n1].Distance.CompareTo(nodes[n2].Distance);
                });

                // Take the nearest pending node.
                int nearestIndex = pending.First();
                // Once removed from pending, a node's distance is final.
                pending.Remove(nearestIndex);

                // Check if solution search is limited by target node
                if (targetNodeIndex != null && (int)targetNodeIndex == nearestIndex)
                {
                    // Process paths after all distances of nodes were calculated 
                    byte[][] paths = _TryExtractPaths(nodes);
                    return paths;
                }

                double thisNodeDistance = nodes[nearestIndex].Distance;
                if (thisNodeDistance == double.PositiveInfinity)
                {
                    // There is no more reachable node. The rest of the network
                    // should be unreachable from the coordinator.
                    break;
                }
                // else navigate routes to another nodes and update costs
                else
                {
                    for (int otherNodeIndex = 0; otherNodeIndex < 16; otherNodeIndex++)
                    {
                        // An infinite edge gives an infinite sum, which never beats the current
                        // distance, so missing links are skipped.
                        double otherNodeWeight = nodes[nearestIndex].Distance + distanceMatrix[nearestIndex, otherNodeIndex];
                        if (otherNodeWeight < nodes[otherNodeIndex].Distance)
                        {
                            // Update weight for another node when route contains a shorter path
                            nodes[otherNodeIndex].Distance = otherNodeWeight;
                            nodes[otherNodeIndex].PreviousNodeIndex = nearestIndex;
                        }
                    }
                }
            }

            // Process paths after all distances of nodes were calculated 
            byte[][] allPaths = _TryExtractPaths(nodes);
            return allPaths;
        }

        /// <summary>
        /// Use Dijkstra's algorithm to find a single path from Coordinator to a specified network device
        /// </summary>
        /// <param name="distanceMatrix">Matrix of distances between network devices</param>
        /// <param name="targetNodeIndex">Target node index</param>
        /// <returns>List of node addresses starting by coordinator (position 0 at the array)</returns>
        private static byte[] TryFindPath(double[,] distanceMatrix, int targetNodeIndex)
        {
            Debug.Assert(distanceMatrix != null && distanceMatrix.Rank == 2);
            Debug.Assert(distanceMatrix.GetLength(0) == 16);
            Debug.Assert(distanceMatrix.GetLength(1) == 16);
            // The coordinator (0) is not a valid target.
            Debug.Assert(targetNodeIndex > 0 && targetNodeIndex < 16);

            // Find all paths and retrieves the desired path
            byte[][] foundPaths = TryFindPaths(distanceMatrix, targetNodeIndex);
            byte[] path = foundPaths[targetNodeIndex];

            return path;
        }

        /// <summary>
        /// Suppress a path from a Network Devices remove from distance matrix
        /// </summary>
        /// <param name="distanceMatrix">Original distance matrix</param>
        /// <param name="path">Path to be suppressed from the matrix</param>
        /// <returns>Distance matrix updated with a suppressed path</returns>
        private static double[,] SuppressPathFromDistanceMatrix(double[,] distanceMatrix, byte[] path)
        {
            Debug.Assert(distanceMatrix != null && distanceMatrix.Rank == 2);
            Debug.Assert(distanceMatrix.GetLength(0) == 16);
            Debug.Assert(distanceMatrix.GetLength(1) == 16);
            Debug.Assert(path != null);

            // Works on a copy so the caller's matrix stays unchanged across devices.
            double[,] output = (double[,])distanceMatrix.Clone();

            // Suppress all edges of specified path
            for (int i = 0; i < path.Length - 1; i++)
            {
                int n1 = path[i];
                int n2 = path[i + 1];
                output[n1, n2] = double.PositiveInfinity;
                output[n2, n1] = double.PositiveInfinity;
            }

            // Suppress node relationships as source node OR identify paths as sub paths 
            for (int i = 1; i < (path.Length - 1); i++)
            {
                int n1 = path[i];
                for (int j = 0; j < 16; j++)
                {
                    output[n1, j] = double.PositiveInfinity;
                    output[j, n1] = double.PositiveInfinity;
                }
            }

            return output;
        }

        /// <summary>
        /// Find primary paths from Coordinator to all network devices
        /// </summary>
        /// <param name="distanceMatrix">Matrix of distances between network devices</param>
        /// <returns>List of paths starting by coordinator for each network device</returns>
        public static byte[][] TryFindPrimaryPaths(double[,] distanceMatrix)
        {
            return TryFindPaths(distanceMatrix);
        }

        /// <summary>
        /// Find secondary paths from Coordinator to all network devices, avoiding the links and
        /// intermediate devices of the primary paths
        /// </summary>
        /// <param name="distanceMatrix">Matrix of distances between network devices</param>
        /// <param name="primaryPaths">Primary paths for each network device</param>
        /// <returns>List of paths starting by coordinator for each network device</returns>
        public static byte[][] TryFindSecondaryPaths(double[,] distanceMatrix, byte[][] primaryPaths)
        {
            Debug.Assert(distanceMatrix != null && distanceMatrix.Rank == 2);
            Debug.Assert(distanceMatrix.GetLength(0) == 16);
            Debug.Assert(distanceMatrix.GetLength(1) == 16);
            Debug.Assert(primaryPaths != null && primaryPaths.Length == 16);

            var secondaryPaths = new byte[16][];

            for (byte nodeIndex = 0; nodeIndex < 16; nodeIndex++)
            {
                byte[] primaryPath = primaryPaths[nodeIndex];
                // A length-1 path means the device is unreachable, or is the coordinator itself.
                if (primaryPath.Length == 1)
                {
                    // No primary route, so no secondary route either
                    secondaryPaths[nodeIndex] = new byte[] { nodeIndex };
                }
                else
                {
                    double[,] reducedMatrix = SuppressPathFromDistanceMatrix(distanceMatrix, primaryPath);
                    // If the reduced graph cannot reach the device, this returns the one-element
                    // path holding only nodeIndex.
                    secondaryPaths[nodeIndex] = TryFindPath(reducedMatrix, nodeIndex);
                }
            }

            return secondaryPaths;
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Node state used by Dijkstra's algorithm
        /// </summary>
        internal class NodeData
        {
            /// <summary>
            /// Index of this node in the distance matrix.
            /// </summary>
            public int Index { get; private set; }

            /// <summary>Cumulative distance from the coordinator</summary>
            public double Distance { get; internal set; }

            /// <summary>Previous node on the shortest path found so far</summary>
            public int? PreviousNodeIndex { get; internal set; }

            internal NodeData(int index)
            {
                Index = index;

                // Coordinator is the origin of all paths
                if (index == 0)
                    Distance = 0d;
                else
                    Distance = double.PositiveInfinity;

                PreviousNodeIndex = null;
            }
        }

        #endregion
    }
}
