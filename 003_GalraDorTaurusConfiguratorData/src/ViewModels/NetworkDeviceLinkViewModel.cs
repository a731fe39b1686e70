/*
 * Represents radio links between relay units and derives them from each unit's routing table.
 * GetNetworkLinksFromRoutingTables walks every device and reads either the coordinator table
 * (expander 1) or an expander table into raw links whose IDs are still expander numbers. It then
 * maps those numbers to NetworkDeviceIDs by finding the device with the same expander number in
 * the same system, and merges the result into one list keyed by source and target. Links whose
 * endpoints cannot be found are dropped, and a pair seen from several tables ends up as a single
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalaSoft.MvvmLight;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class NetworkDeviceLinkViewModel : ObservableObject
    {
        #region Fields
        /// <summary>
        /// Display state only; none of these three fields is written to the model.
        /// </summary>
        private bool _isPrimary;
        private bool _isSecondary;
        private LinkQuality _linkQuality;
        #endregion Fields

        #region Properties
        public NetworkDeviceLinkModel Model { get; private set; }
        public int SourceNetworkDeviceID { get { return Model.SourceNetworkDeviceID; } }
        public int TargetNetworkDeviceID { get { return Model.TargetNetworkDeviceID; } }
        public SystemViewModel System { get; private set; }
        /// <summary>
        /// Fixed at construction; every link built by the helper below gets false.
        /// </summary>
        public bool IsDenied { get; private set; }
        public bool IsPrimary { get { return _isPrimary; } set { Set("IsPrimary", ref _isPrimary, value); } }
        public bool IsSecondary { get { return _isSecondary; } set { Set("IsSecondary", ref _isSecondary, value); } }
        public LinkQuality LinkQuality { get { return _linkQuality; } set { Set("LinkQuality", ref _linkQuality, value); } }
        #endregion Properties

        #region Constructors & Destructor
        /// <summary>
        /// Wraps an existing model; the flags start cleared and the quality starts as unknown.
        /// </summary>
        public NetworkDeviceLinkViewModel(SystemViewModel system, NetworkDeviceLinkModel model, bool isDenied = false)
        {
            Debug.Assert(system != null);
            Debug.Assert(model != null);

            System = system;
            Model = model;
            IsDenied = isDenied;
            IsPrimary = false;
            IsSecondary = false;
            LinkQuality = LinkQuality.Unknown;
        }

        /// <summary>
        /// Creates a new model for the system from two raw IDs. The helper fills these with
        /// expander numbers first and with NetworkDeviceIDs later, and the two IDs must differ.
        /// </summary>
        public NetworkDeviceLinkViewModel(SystemViewModel system, int sourceNetworkDeviceID, int targetNetworkDeviceID, bool isDenied = false)
        {
            Debug.Assert(system != null);
            Debug.Assert(sourceNetworkDeviceID != targetNetworkDeviceID);

            System = system;
            Model = new NetworkDeviceLinkModel(system.SystemID, sourceNetworkDeviceID, targetNetworkDeviceID);
            IsDenied = isDenied;
            IsPrimary = false;
            IsSecondary = false;
            LinkQuality = LinkQuality.Unknown;
        }

        /// <summary>
        /// Chains to the ID constructor using the devices' NetworkDeviceIDs directly, so no mapping
        /// step is needed; the assertion checks that all three share a system ID.
        /// </summary>
        public NetworkDeviceLinkViewModel(SystemViewModel system, NetworkDeviceViewModel source, NetworkDeviceViewModel target, bool isDenied = false)
            : this(system, source.NetworkDeviceID, target.NetworkDeviceID, isDenied)
        {
            Debug.Assert(system.SystemID == source.System.SystemID && system.SystemID == target.System.SystemID);
            //--- Please note: (source and target may not belong to this system, but this could be used to find alien devices for 'isDenied' net)
        }
        #endregion Constructors & Destructor
    }

    public static class NetworkDeviceLinkViewModelHelper
    {
        #region Private Methods
        /// <summary>
        /// Reads coordinator rows 1 to 15, one per relay, with the source fixed to expander 1; row
        /// 0 is never read. HopA yields a primary link and HopB a secondary one, so a row with HopA
        /// 4 and HopB 6 gives 1 to 4 primary and 1 to 6 secondary. Two rows naming the same hop
        /// give two identical entries here, which merging later collapses.
        /// </summary>
        private static IEnumerable<NetworkDeviceLinkViewModel> _GetLinksFromCoordinatorTable(SystemViewModel system, NetworkDeviceViewModel.RoutingTableViewModel routingTable)
        {
            Debug.Assert(system != null);
            Debug.Assert(routingTable != null);

            List<NetworkDeviceLinkViewModel> links = new List<NetworkDeviceLinkViewModel>();
            for (int relayID = 1; relayID < 16; relayID++)
            {
                if (routingTable[relayID].HopA.HasValue)
                {
                    //--- Add 'Primary' link
                    NetworkDeviceLinkViewModel netLinkVM = new NetworkDeviceLinkViewModel(system, 1, (int)routingTable[relayID].HopA.Value) { IsPrimary = true };
                    links.Add(netLinkVM);
                }

                if (routingTable[relayID].HopB.HasValue)
                {
                    //--- Add 'Secondary' link
                    NetworkDeviceLinkViewModel netLinkVM = new NetworkDeviceLinkViewModel(system, 1, (int)routingTable[relayID].HopB.Value) { IsSecondary = true };
                    links.Add(netLinkVM);
                }
            }

            return links;
        }

        /// <summary>
        /// Row 0 holds the hops toward the coordinator and sets the primary and secondary flags;
        /// rows 1 to 15 hold peer routes and give unflagged links. For expander 3 whose row 0 has
        /// HopA 2, the first link is 3 to 2, primary. The expander number must lie between 2 and
        /// 16.
        /// </summary>
        private static IEnumerable<NetworkDeviceLinkViewModel> _GetLinksFromExpanderTable(SystemViewModel system, byte expanderNumber, NetworkDeviceViewModel.RoutingTableViewModel routingTable)
        {
            Debug.Assert(system != null);
            Debug.Assert((expanderNumber > 1) && (expanderNumber <= 16));
            Debug.Assert(routingTable != null);

            List<NetworkDeviceLinkViewModel> links = new List<NetworkDeviceLinkViewModel>();

            //--- First row is always for sending to Coordinator
            if (routingTable[0].HopA.HasValue)
            {
                //--- Add 'Primary' link
                NetworkDeviceLinkViewModel netLinkVM = new NetworkDeviceLinkViewModel(system, (int)expanderNumber, (int)routingTable[0].HopA.Value) { IsPrimary = true };
                links.Add(netLinkVM);
            }

            if (routingTable[0].HopB.HasValue)
            {
                //--- Add 'Secondary' link
                NetworkDeviceLinkViewModel netLinkVM = new NetworkDeviceLinkViewModel(system, (int)expanderNumber, (int)routingTable[0].HopB.Value) { IsSecondary = true };
                links.Add(netLinkVM);
            }

            //--- Next rows are for peers
            for (int relayID = 1; relayID < 16; relayID++)
            {
                if (routingTable[relayID].HopA.HasValue)
                {
                    //--- Add link
                    NetworkDeviceLinkViewModel netLinkVM = new NetworkDeviceLinkViewModel(system, (int)expanderNumber, (int)routingTable[relayID].HopA.Value) { IsPrimary = false, IsSecondary = false };
                    links.Add(netLinkVM);
                }

                if (routingTable[relayID].HopB.HasValue)
                {
                    //--- Add link
                    NetworkDeviceLinkViewModel netLinkVM = new NetworkDeviceLinkViewModel(system, (int)expanderNumber, (int)routingTable[relayID].HopB.Value) { IsPrimary = false, IsSecondary = false };
                    links.Add(netLinkVM);
                }
            }

            return links;
        }

        /// <summary>
        /// Resolves each raw link by searching networkDevices for a device of the same system whose
        /// Address.ExpanderNumber equals the stored source or target number, taking the first
        /// match. A link is kept only if both ends resolve, and it is rebuilt with the devices'
        /// NetworkDeviceIDs and isDenied false.
        /// </summary>
        private static IEnumerable<NetworkDeviceLinkViewModel> _MapLinksToNetworkDeviceIdentifiers(SystemViewModel system, IEnumerable<NetworkDeviceLinkViewModel> links, IEnumerable<NetworkDeviceViewModel> networkDevices)
        {
            Debug.Assert(system != null);
            Debug.Assert(links != null);
            Debug.Assert(networkDevices != null);

            List<NetworkDeviceLinkViewModel> mappedLinks = new List<NetworkDeviceLinkViewModel>();
            foreach (NetworkDeviceLinkViewModel tempLink in links)
            {
                NetworkDeviceViewModel sourceNetworkDevice = null;
                NetworkDeviceViewModel targetNetworkDevice = null;

                //--- Locate source device
                IEnumerable<NetworkDeviceViewModel> query = networkDevices.Where(nd => (nd.System.SystemID == system.SystemID) && (nd.Address.ExpanderNumber == tempLink.SourceNetworkDeviceID));
                if (query.Count() > 0)
                    sourceNetworkDevice = query.First();

                //--- Locate destination device
                query = networkDevices.Where(nd => (nd.System.SystemID == system.SystemID) && (nd.Address.ExpanderNumber == tempLink.TargetNetworkDeviceID));
                if (query.Count() > 0)
                    targetNetworkDevice = query.First();

                if (sourceNetworkDevice != null && targetNetworkDevice != null)
                {
                    //--- 'OK'
                    NetworkDeviceLinkViewModel netLink = new NetworkDeviceLinkViewModel(system, sourceNetworkDevice.NetworkDeviceID, targetNetworkDevice.NetworkDeviceID, false) { IsPrimary = tempLink.IsPrimary, IsSecondary = tempLink.IsSecondary };
                    mappedLinks.Add(netLink);
                }
            }

            return mappedLinks;
        }
      
        /// <summary>
        /// Links are matched by direction, so 2 to 5 and 5 to 2 stay separate entries. A matching
        /// link only gains flags and never loses them, so a pair marked primary in one input and
        /// secondary in another ends up with both. Unmatched links are added as they are, and the
        /// first instance of a pair is the one kept.
        /// </summary>
        private static void _MergeLinks(IEnumerable<NetworkDeviceLinkViewModel> source, List<NetworkDeviceLinkViewModel> target)
        {
            Debug.Assert(source != null);
            Debug.Assert(target != null);

            foreach (NetworkDeviceLinkViewModel tempLink in source)
            {
                IEnumerable<NetworkDeviceLinkViewModel> query = target.Where(l => (l.SourceNetworkDeviceID == tempLink.SourceNetworkDeviceID) && (l.TargetNetworkDeviceID == tempLink.TargetNetworkDeviceID));
                if (query.Count() > 0)
                {
                    //--- Tweak existing link (it may be both a primary and a secondary link)
                    NetworkDeviceLinkViewModel existingLink = query.First();
                    if (tempLink.IsPrimary)
                        existingLink.IsPrimary = true;

                    if (tempLink.IsSecondary)
                        existingLink.IsSecondary = true;
                }
                else
                {
                    //--- Just add new link found
                    target.Add(tempLink);
                }
            }
        }
        #endregion Private Methods

        #region Methods
        /// <summary>
        /// Devices are processed in order, and all results accumulate in one list. Every device
        /// must have an ExpanderNumber, since .Value throws otherwise; 1 selects the coordinator
        /// table and any other number selects the expander table. The full device list is passed to
        /// mapping, so routes may point at any device of the same system.
        /// </summary>
        public static IEnumerable<NetworkDeviceLinkViewModel> GetNetworkLinksFromRoutingTables(IEnumerable<NetworkDeviceViewModel> networkDevices)
        {
            List<NetworkDeviceLinkViewModel> links = new List<NetworkDeviceLinkViewModel>();
            foreach (NetworkDeviceViewModel networkDevice in networkDevices)
            {
                byte expanderNumber = networkDevice.ExpanderNumber.Value;
                if (expanderNumber == 1)
                {
                    //--- Coordinator
                    IEnumerable<NetworkDeviceLinkViewModel> tempLinks = _GetLinksFromCoordinatorTable(networkDevice.System, networkDevice.RoutingTable);
                    IEnumerable<NetworkDeviceLinkViewModel> mappedLinks = _MapLinksToNetworkDeviceIdentifiers(networkDevice.System, tempLinks, networkDevices);
                    _MergeLinks(mappedLinks, links);
                }
                else
                {
                    //--- OEM Expander
                    IEnumerable<NetworkDeviceLinkViewModel> tempLinks = _GetLinksFromExpanderTable(networkDevice.System, expanderNumber, networkDevice.RoutingTable);
                    IEnumerable<NetworkDeviceLinkViewModel> mappedLinks = _MapLinksToNetworkDeviceIdentifiers(networkDevice.System, tempLinks, networkDevices);
                    _MergeLinks(mappedLinks, links);
                }
            }

            return links;
        }
        #endregion Methods
    }
}
