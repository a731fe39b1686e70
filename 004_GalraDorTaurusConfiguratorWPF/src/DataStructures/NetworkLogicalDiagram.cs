/*
 * Builds a diagram of up to 16 devices from the routing tables in their view models. The
 * constructor slots each device by expander number. For each device it then traces two paths from
 * device 1: a primary path (entry HopA, then HopA onward) and a secondary path (entry HopB, then
 * HopA onward). CreateLogicalMap merges the primary paths into a layout tree and turns it into
 * positioned nodes with parent-to-child links. It then adds secondary links, puts devices on no
 * primary path into a header row, and sets reachability and bidirectional flags. The highlight
 * methods only change flags and ZIndex on those objects, so they act only after CreateLogicalMap
 * has built them.
 */
using GalraDor.TaurusConfigurator.WPF.DataStructures;
using GalraDor.TaurusConfigurator.Data.Algorithms;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.DataStructures
{
    public class NetworkLogicalDiagram
    {
        /// <summary>
        /// Indexed by expander number minus one; empty slots stay null.
        /// </summary>
        public NetworkDeviceViewModel[] NetworkDevices { get; private set; }
        public List<DeviceNode> DeviceNodes { get; private set; }
        public List<DeviceLink> DeviceLinks { get; private set; }
        public List<DeviceNode> RemainingDeviceNodes { get; private set; }
        /// <summary>
        /// Each device's primary and secondary paths as one-based device numbers, indexed like
        /// NetworkDevices.
        /// </summary>
        private readonly NetworkDevicePathsData[] _networkDevicesPaths;

        public NetworkLogicalDiagram(IEnumerable<NetworkDeviceViewModel> networkDevices)
        {
            Debug.Assert(networkDevices != null);

            NetworkDevices = new NetworkDeviceViewModel[16];
            _networkDevicesPaths = new NetworkDevicePathsData[16];
            DeviceNodes = new();
            DeviceLinks = new();
            RemainingDeviceNodes = new();

            // add the devices to the ordered array
            foreach (var d in networkDevices)
            {
                // An expander number outside 1..16 throws here; a duplicate number replaces the
                // earlier device.
                int index = d.ExpanderNumber.Value - 1;
                NetworkDevices[index] = d;
            }

            // based on the stored routing table, collect the paths of the network
            foreach (var d in networkDevices)
            {
                // Runs as a second pass because tracing paths reads device 1's routing table and
                // those of intermediate devices, which must all be slotted first.
                int index = d.ExpanderNumber.Value - 1;
                _networkDevicesPaths[index] = _GetPathsData_FromCoordinator(d);
            }

        }

        /// <summary>
        /// Recursively follows HopA from the current device's routing entry for the target,
        /// appending each hop. Example: path [1,3], current 3, target 5; if device 3 routes 5 via 4
        /// and device 4 routes 5 via 5, the path becomes [1,3,4,5] and the call for 5 returns. A
        /// missing hop leaves the path ending short of the target.
        /// </summary>
        private void _TryAppendHop_FromCoordinator(byte currentDeviceNumber, byte targetDeviceNumber, List<byte> path)
        {
            // break out of recursing condition (reached target)
            if (currentDeviceNumber == targetDeviceNumber) return;

            // indexes for routing table access
            int currentIndex = currentDeviceNumber - 1;
            int targetIndex = targetDeviceNumber - 1;

            // will only append one of the nodes (given bidirectional network) - chose arbitrarily hope A
            // if A available, all further communication is through A too
            var nextHop = NetworkDevices[currentIndex].Properties.RoutingTable[targetIndex].HopA;

            // if no route is available, do not append further
            if (nextHop != null && !path.Contains(nextHop.Value))
            {
                // A routing table that loops never reaches the target, so a hop already on the
                // path ends the recursion.
                currentDeviceNumber = (byte)nextHop;
                path.Add(currentDeviceNumber);
                _TryAppendHop_FromCoordinator(currentDeviceNumber, targetDeviceNumber, path);
            }

        }

        /// <summary>
        /// Both paths start at device 1 and differ only in the first hop, taken from device 1's
        /// entry for this device. A null or zero hop leaves that path as just [1], which later
        /// counts as not reaching the device.
        /// </summary>
        private NetworkDevicePathsData _GetPathsData_FromCoordinator(NetworkDeviceViewModel device)
        {
            // get expander number
            byte expanderNumber = device.ExpanderNumber.Value;

            // indexes for routing table access
            int index = expanderNumber - 1;
            byte nextHop;

            List<byte> primaryPath = new List<byte>()
            {
                1, // coordinator device + analyzer offset
            };

            List<byte> secondaryPath = new List<byte>() {
                1 // coordinator device + analyzer offset
            };

            // check if primary path has hops available
            if (NetworkDevices[0].Properties.RoutingTable[index].HopA is byte primaryHop && primaryHop > 0)
            {
                nextHop = primaryHop;
                primaryPath.Add(nextHop);
                _TryAppendHop_FromCoordinator(nextHop, expanderNumber, primaryPath);
            }

            // check if secondary path has hops available
            if (NetworkDevices[0].Properties.RoutingTable[index].HopB is byte secondaryHop && secondaryHop > 0)
            {
                nextHop = secondaryHop;
                secondaryPath.Add(nextHop);
                _TryAppendHop_FromCoordinator(nextHop, expanderNumber, secondaryPath);
            }

            NetworkDevicePathsData networkDevicePaths = new();
            networkDevicePaths.SetPaths(primaryPath, secondaryPath);
            return networkDevicePaths;
        }

        /// <summary>
        /// Merges all primary paths into one tree rooted at device 1 (index 0), skipping each
        /// path's leading 1. Shared prefixes share nodes: paths [1,3,5] and [1,3,6] yield the root,
        /// then index 2, then indexes 4 and 5 as its children. A device reached through different
        /// prefixes gets a node in each branch.
        /// </summary>
        private LogicalDiagramLayoutTree _CreatePrimaryPathsLayoutTree()
        {
            // initialize a tree with the coordinator (virtual) device at the root
            LogicalDiagramLayoutItem rootItem = new LogicalDiagramLayoutItem(0);
            LogicalDiagramLayoutTree layoutTree = new LogicalDiagramLayoutTree(rootItem);

            for (int i = 0; i < _networkDevicesPaths.Length; i++)
            {
                if (_networkDevicesPaths[i] == null) continue;
                byte[] primaryPath = _networkDevicesPaths[i].Primary;
                if (primaryPath == null) continue;

                TreeNode<LogicalDiagramLayoutItem> currentParentNode = layoutTree.Root;
                for (int pathIndex = 1; pathIndex < primaryPath.Length; pathIndex++)
                {
                    int deviceIndex = primaryPath[pathIndex] - 1;
                    var childNodes = currentParentNode.Children.Where(n => n.Value.DeviceIndex == deviceIndex);
                    TreeNode<LogicalDiagramLayoutItem> currentChildNode;
                    if (childNodes.Count() == 0)
                    {
                        LogicalDiagramLayoutItem item = new LogicalDiagramLayoutItem(deviceIndex);
                        currentChildNode = new TreeNode<LogicalDiagramLayoutItem>(item);
                        currentParentNode.AddChild(currentChildNode);
                    }
                    else
                    {
                        currentChildNode = childNodes.First();
                    }
                    currentParentNode = currentChildNode;
                }
            }

            return layoutTree;
        }

        /// <summary>
        /// Lists the indexes of present devices that appear nowhere in the tree; Remove takes out
        /// one matching entry and ignores indexes that are not listed.
        /// </summary>
        private List<int> _GetRemainingDeviceIndexes(LogicalDiagramLayoutTree layoutTree)
        {
            var deviceIndexes = NetworkDevices.Where(d => d != null).Select(d => d.Address.ExpanderNumber - 1).ToList();
            layoutTree.ExecuteActionBreadthFirst(i => deviceIndexes.Remove(i.Value.DeviceIndex));

            return deviceIndexes;
        }

        /// <summary>
        /// Tree nodes come first, then header-row nodes; Union drops any repeats under the default
        /// equality.
        /// </summary>
        public IEnumerable<DeviceNode> GetDeviceNodes()
        {
            return DeviceNodes.Union(RemainingDeviceNodes);
        }
        /// <summary>
        /// Rounds the stored double offsets to whole pixels (Convert.ToInt32 rounds halves to even)
        /// before adding the extra offsets.
        /// </summary>
        public static Point GetDeviceNodeOffset(DeviceNode node, int offsetX, int offsetY)
        {
            Debug.Assert(node != null);

            int left = Convert.ToInt32(node.OffsetX) + offsetX;
            int top = Convert.ToInt32(node.OffsetY) + offsetY;
            return new Point { X = left, Y = top };
        }

        public static Point GetDeviceNodeOffset(DeviceNode node, int offset = 0)
        {
            return GetDeviceNodeOffset(node, offset, offset);
        }

        /// <summary>
        /// Works like GetDeviceNodeOffset but adds 16 on each axis before rounding; e.g. OffsetX
        /// 104 with offsetX 0 gives X 120.
        /// </summary>
        public static Point GetDeviceNodeCenter(DeviceNode node, int offsetX, int offsetY)
        {
            Debug.Assert(node != null);

            int centerX = Convert.ToInt32(node.OffsetX + 16) + offsetX;
            int centerY = Convert.ToInt32(node.OffsetY + 16) + offsetY;
            return new Point { X = centerX, Y = centerY };
        }

        public static Point GetDeviceNodeCenter(DeviceNode node, int offset = 0)
        {
            return GetDeviceNodeCenter(node, offset, offset);
        }

        /// <summary>
        /// Rebuilds everything from scratch, so earlier highlight flags are lost. Order matters:
        /// layout precedes node creation, and remaining devices are found first to decide header
        /// space. Secondary links come after primary ones so duplicates are detected. Reachability
        /// and bidirectional marks need all nodes and links in place.
        /// </summary>
        public void CreateLogicalMap()
        {
            DeviceNodes.Clear();
            DeviceLinks.Clear();
            RemainingDeviceNodes.Clear();

            var layoutTree = _CreatePrimaryPathsLayoutTree();
            layoutTree.DoLayout();

            var remainingDeviceIndexes = _GetRemainingDeviceIndexes(layoutTree);
            bool addHeaderSpace = remainingDeviceIndexes.Count > 0;

            _CreatePrimaryPathsAndNodes(layoutTree, addHeaderSpace);
            _CreateSecondaryPaths();
            _CreateRemainingNodes(remainingDeviceIndexes);
            _SetNodesReachability();
            _MarkBidirectionalLinks();
        }

        /// <summary>
        /// The pre-order visit creates each parent before its children. Pixel position is 32 + X*72
        /// across and 32 + depth*104 down, plus 64 down when a header row exists. For example, X 2
        /// at depth 1 lands at (176, 136), or (176, 200) with a header. Each non-root node adds one
        /// link from parent to child.
        /// </summary>
        private void _CreatePrimaryPathsAndNodes(LogicalDiagramLayoutTree layoutTree, bool addHeaderSpace)
        {
            layoutTree.ExecuteActionBreadthFirst(n =>
            {
                int deviceIndex = n.Value.DeviceIndex;
                DeviceNode deviceNode = new DeviceNode
                {
                    Index = (deviceIndex),
                    OffsetX = 32 + (n.Value.LayoutX) * 72,
                    OffsetY = 32 + (n.Value.LayoutY) * 104,
                    ZIndex = 2,
                };
                if (addHeaderSpace)
                {
                    deviceNode.OffsetY += 64;
                }
                DeviceNodes.Add(deviceNode);
                if (n.Parent != null)
                {
                    int parentDeviceIndex = n.Parent.Value.DeviceIndex;
                    DeviceLink deviceLink = new DeviceLink
                    {
                        SourceNodeIndex = parentDeviceIndex,
                        TargetNodeIndex = deviceIndex,
                        ZIndex = 1
                    };
                    DeviceLinks.Add(deviceLink);
                }
            });
        }
        /// <summary>
        /// Adds a link for each consecutive pair in every secondary path unless a link already
        /// joins the two devices in either direction; a path of just [1] adds nothing.
        /// </summary>
        private void _CreateSecondaryPaths()
        {
            foreach (var device in NetworkDevices)
            {
                if (device is null) continue;
                int deviceIndex = device.ExpanderNumber.Value - 1;

                byte[] secondaryPath = _networkDevicesPaths[deviceIndex].Secondary;
                if (secondaryPath == null) continue;

                for (int i = 0; i < secondaryPath.Length - 1; i++)
                {
                    int sourceNodeIndex = secondaryPath[i] - 1;
                    int targetNodeIndex = secondaryPath[i + 1] - 1;
                    bool linkExists = DeviceLinks.Any(c =>
                       (c.SourceNodeIndex == sourceNodeIndex && c.TargetNodeIndex == targetNodeIndex) ||
                       (c.SourceNodeIndex == targetNodeIndex && c.TargetNodeIndex == sourceNodeIndex));
                    if (linkExists) continue;
                    DeviceLink deviceLink = new DeviceLink
                    {
                        SourceNodeIndex = sourceNodeIndex,
                        TargetNodeIndex = targetNodeIndex,
                        ZIndex = 1
                    };
                    DeviceLinks.Add(deviceLink);
                }
            }
        }

        /// <summary>
        /// Header row: the i-th remaining device goes at y 32, x 32 + i*64 (the third at 160),
        /// marked Unreachable, and no link is created for it.
        /// </summary>
        private void _CreateRemainingNodes(List<int> deviceIndexes)
        {
            for (int i = 0; i < deviceIndexes.Count; i++)
            {
                DeviceNode deviceNode = new DeviceNode
                {
                    Index = (deviceIndexes[i]),
                    OffsetX = 32 + (i) * 64,
                    OffsetY = 32,
                    ZIndex = 2,
                    Reachability = ReachabilityState.Unreachable,
                };
                RemainingDeviceNodes.Add(deviceNode);
            }
        }

        /// <summary>
        /// Only tree nodes are rated here, since header nodes were already marked Unreachable.
        /// Index 0 is always Reachable. For other devices, a primary path of just [1] means device
        /// 1 has no hop toward it. So a device that lies on another device's primary path can still
        /// be Unreachable itself.
        /// </summary>
        private void _SetNodesReachability()
        {
            foreach (var node in DeviceNodes)
            {
                if (node.Index == 0)
                {
                    node.Reachability = ReachabilityState.Reachable;
                }
                else
                {
                    byte[] primaryPath = _networkDevicesPaths[node.Index].Primary;
                    byte[] secondaryPath = _networkDevicesPaths[node.Index].Secondary;

                    if (primaryPath.Length < 2)
                        // destination node not reachable
                        node.Reachability = ReachabilityState.Unreachable;
                    else if (secondaryPath.Length < 2)
                        // destination node reachable with only one link
                        node.Reachability = ReachabilityState.ReachableWithOneLink;
                    else
                        // destination node reachable with both links
                        node.Reachability = ReachabilityState.Reachable;
                }
            }
        }

        /// <summary>
        /// Looks at the last hop of each path, from the second-to-last device to the end device.
        /// The link is flagged only if it is stored the other way round, from the end device back
        /// to its predecessor; a link stored in the hop's own direction stays unflagged.
        /// </summary>
        private void _MarkBidirectionalLinks()
        {
            for (int i = 0; i < _networkDevicesPaths.Length; i++)
            {
                if (_networkDevicesPaths[i] == null) continue;
                byte[] primaryPath = _networkDevicesPaths[i].Primary;
                if (primaryPath != null && primaryPath.Length > 1)
                {
                    byte sourceNodeNumber = primaryPath[primaryPath.Length - 1];
                    byte targetNodeNumber = primaryPath[primaryPath.Length - 2];
                    _GetLinks(sourceNodeNumber, targetNodeNumber, out DeviceLink backwardLink, out _);
                    if (backwardLink != null)
                    {
                        backwardLink.IsBidirectional = true;
                    }
                }

                byte[] secondaryPath = _networkDevicesPaths[i].Secondary;
                if (secondaryPath != null && secondaryPath.Length > 1)
                {
                    byte sourceNodeNumber = secondaryPath[secondaryPath.Length - 1];
                    byte targetNodeNumber = secondaryPath[secondaryPath.Length - 2];
                    _GetLinks(sourceNodeNumber, targetNodeNumber, out DeviceLink backwardLink, out _);
                    if (backwardLink != null)
                    {
                        backwardLink.IsBidirectional = true;
                    }
                }
            }
        }

        /// <summary>
        /// Matches by one-based numbers: backwardLink runs from source to target, forwardLink from
        /// target to source, and each is null when absent.
        /// </summary>
        private void _GetLinks(byte sourceNodeNumber, byte targetNodeNumber, out DeviceLink forwardLink, out DeviceLink backwardLink)
        {
            forwardLink = DeviceLinks
                .Where(l => l.SourceNodeNumber == targetNodeNumber && l.TargetNodeNumber == sourceNodeNumber)
                .FirstOrDefault();
            backwardLink = DeviceLinks
                .Where(l => l.SourceNodeNumber == sourceNodeNumber && l.TargetNodeNumber == targetNodeNumber)
                .FirstOrDefault();
        }

        /// <summary>
        /// Only adds flags, so ClearPathsHighlight is needed to drop an earlier selection. Nothing
        /// happens if the index has no node, and device 1 highlights just itself.
        /// </summary>
        public void SetPathsHighlight(int selectedNodeIndex)
        {
            Debug.Assert(0 <= selectedNodeIndex && selectedNodeIndex < 16);

            var nodes = GetDeviceNodes();
            DeviceNode selectedNode = nodes.FirstOrDefault(n => n.Index == selectedNodeIndex);
            if (selectedNode is null) return;

            if (selectedNodeIndex == 0)
            {
                selectedNode.IsHighlighted = true;
            }
            else
            {
                // Primary goes first; a link shared by both routes keeps both flags.
                highlightPath(_networkDevicesPaths[selectedNodeIndex].Primary, true);
                highlightPath(_networkDevicesPaths[selectedNodeIndex].Secondary, false);
            }

            // Marks each node on the path and each link between consecutive devices, matched in
            // either direction; |= keeps flags set by the other path. Highlighted nodes get ZIndex
            // 4 and links 3, above the defaults of 2 and 1. The end device is marked after the
            // loop, because the loop marks only source nodes.
            void highlightPath(byte[] path, bool isPrimary)
            {
                if (path is null) return;

                for (int i = 0; i < path.Length - 1; i++)
                {
                    int sourceNodeIndex = path[i] - 1;
                    int targetNodeIndex = path[i + 1] - 1;

                    DeviceNode sourceNode = nodes.FirstOrDefault(n => n.Index == sourceNodeIndex);
                    if (sourceNode != null)
                    {
                        sourceNode.IsHighlighted = true;
                        sourceNode.ZIndex = 4;
                    };

                    DeviceLink deviceLink = DeviceLinks.FirstOrDefault(l =>
                        (l.SourceNodeIndex == sourceNodeIndex && l.TargetNodeIndex == targetNodeIndex) ||
                        (l.SourceNodeIndex == targetNodeIndex && l.TargetNodeIndex == sourceNodeIndex));

                    if (deviceLink != null)
                    {
                        deviceLink.IsOnPrimaryPath |= isPrimary;
                        deviceLink.IsOnSecondaryPath |= !isPrimary;
                        deviceLink.ZIndex = 3;
                    }
                }

                int lastNodeIndex = path[path.Length - 1] - 1;
                var lastNode = nodes.FirstOrDefault(n => n.Index == lastNodeIndex);
                if (lastNode != null)
                {
                    lastNode.IsHighlighted = true;
                    lastNode.ZIndex = 4;
                };
            }
        }

        /// <summary>
        /// Restores the values set at creation: no flags, ZIndex 2 for nodes and 1 for links.
        /// </summary>
        public void ClearPathsHighlight()
        {
            foreach (var node in DeviceNodes)
            {
                node.IsHighlighted = false;
                node.ZIndex = 2;
            }
            foreach (var link in DeviceLinks)
            {
                link.IsOnPrimaryPath = false;
                link.IsOnSecondaryPath = false;
                link.ZIndex = 1;
            }
            foreach (var node in RemainingDeviceNodes)
            {
                node.IsHighlighted = false;
                node.ZIndex = 2;
            }
        }
    }
}
