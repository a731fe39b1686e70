using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
   /// <summary>
   /// Builds the undirected-looking link list from every device's routing table; links are first
   /// keyed by expander number, then remapped to real network device ids and merged.
   /// </summary>
   public static class NetworkDeviceLinkViewModelHelper
   {
      #region Nested Private Types

      #endregion

      #region Private Methods

      /// <summary>
      /// Get the network links from the routing table of the coordinator
      /// </summary>
      /// <param name="system"></param>
      /// <param name="routingTable"></param>
      /// <returns></returns>
      static IEnumerable<NetworkDeviceLinkViewModel> _GetLinksFromCoordinatorTable(
         SystemViewModel system,
         IRoutingTable routingTable
         )
      {
         Debug.Assert(system != null);
         Debug.Assert(routingTable != null);

         List<NetworkDeviceLinkViewModel> result = new List<NetworkDeviceLinkViewModel>();

         // Row 0 is skipped: in the coordinator's table only rows 1 to 15 hold hops, and every
         // link found here starts at expander number 1, the coordinator.
         for (int rowIndex = 1; rowIndex < 16; ++rowIndex)
         {
            if (routingTable[rowIndex].HopA.HasValue)
            {
               // Hops read here are expander numbers, not network device ids; the mapping step
               // translates them later.
               NetworkDeviceLinkViewModel tempLink = new NetworkDeviceLinkViewModel(system, 1, routingTable[rowIndex].HopA.Value)
               {
                  IsPrimary = true
               };
               result.Add(tempLink);
            }

            if (routingTable[rowIndex].HopB.HasValue)
            {
               NetworkDeviceLinkViewModel tempLink = new NetworkDeviceLinkViewModel(system, 1, routingTable[rowIndex].HopB.Value)
               {
                  IsSecondary = true
               };
               result.Add(tempLink);
            }
         }

         return result;
      }

      /// <summary>
      /// Get the network links from the routing table of an expander
      /// Note: The source for the table on index R can be either the coordinator or another expander
      /// 
      /// An expander can have 2 hops:
      ///   For the first expander in the network branch, the primary and secondary path is the main router
      ///   For any other expanders in the branch, the primary or secondary path follows the path of the expander.  Notice that some expander in the 
      ///   branch can also be a main router.
      /// </summary>
      /// <param name="system"></param>
      /// <param name="expanderNumber"></param>
      /// <param name="routingTable"></param>
      /// <returns></returns>
      static IEnumerable<NetworkDeviceLinkViewModel> _GetLinksFromExpanderTable(
         SystemViewModel system,
         byte expanderNumber,
         IRoutingTable routingTable
         )
      {
         Debug.Assert(system != null);
         // Number 1 is the coordinator, which has its own method, so an expander here is 2 to 16.
         Debug.Assert(expanderNumber > 1 && expanderNumber <= 16);
         Debug.Assert(routingTable != null);

         List<NetworkDeviceLinkViewModel> result = new List<NetworkDeviceLinkViewModel>();

         // First process the links from the router
         // The primary link to the router
         if (routingTable[0].HopA.HasValue)
         {
            NetworkDeviceLinkViewModel tempLink = new NetworkDeviceLinkViewModel(
               system,
               expanderNumber,
               routingTable[0].HopA.Value
               )
            {
               IsPrimary = true
            };

            result.Add(tempLink);
         }

         // The secondary link to the router
         if (routingTable[0].HopB.HasValue)
         {
            NetworkDeviceLinkViewModel tempLink = new NetworkDeviceLinkViewModel(
               system,
               expanderNumber,
               routingTable[0].HopB.Value
               )
            {
               IsSecondary = true
            };
            result.Add(tempLink);
         }

         // Any other expanders
         for (int rowIndex = 1; rowIndex < 16; ++rowIndex)
         {
            // Hops from rows 1 to 15 are plain links with neither flag set, so the merge never
            // promotes them on their own.
            if (routingTable[rowIndex].HopA.HasValue)
            {
               NetworkDeviceLinkViewModel tempLink = new NetworkDeviceLinkViewModel(
                  system,
                  expanderNumber,
                  routingTable[rowIndex].HopA.Value
                  )
               {
                  IsPrimary = false,
                  IsSecondary = false
               };

               result.Add(tempLink);
            }

            if (routingTable[rowIndex].HopB.HasValue)
            {
               NetworkDeviceLinkViewModel tempLink = new NetworkDeviceLinkViewModel(
                  system,
                  expanderNumber,
                  routingTable[rowIndex].HopB.Value
                  )
               {
                  IsPrimary = false,
                  IsSecondary = false
               };

               result.Add(tempLink);
            }
         }

         return result;
      }

      /// <summary>
      /// Map the links so the source and target ids are the network device ids of real network devices
      /// </summary>
      /// <param name="system"></param>
      /// <param name="links"></param>
      /// <param name="networkDevices"></param>
      /// <returns></returns>
      static IEnumerable<NetworkDeviceLinkViewModel> _MapLinksToNetworkDeviceIdentifiers(
         SystemViewModel system,
         IEnumerable<NetworkDeviceLinkViewModel> links,
         IEnumerable<NetworkDeviceViewModel> networkDevices)
      {
         Debug.Assert(system != null);
         Debug.Assert(links != null);
         Debug.Assert(networkDevices != null);

         List<NetworkDeviceLinkViewModel> result = new List<NetworkDeviceLinkViewModel>();

         foreach (NetworkDeviceLinkViewModel tempLink in links)
         {
            NetworkDeviceViewModel sourceDevice = null;
            NetworkDeviceViewModel targetDevice = null;

            // Find the source network device
            IEnumerable<NetworkDeviceViewModel> temp = networkDevices.Where(nd => nd.System.SystemID == system.SystemID && nd.Address.ExpanderNumber == tempLink.SourceNetworkDeviceID);
            if (temp.Count() > 0)
               sourceDevice = temp.First();

            // Find the target network device
            temp = networkDevices.Where(nd => nd.System.SystemID == system.SystemID && nd.Address.ExpanderNumber == tempLink.TargetNetworkDeviceID);
            if (temp.Count() > 0)
               targetDevice = temp.First();

            // Both the source and the target network devices were found
            if (sourceDevice != null && targetDevice != null)
            {
               // Create a copy of the link
               NetworkDeviceLinkViewModel link = new NetworkDeviceLinkViewModel(
                  system,
                  sourceDevice.NetworkDeviceID,
                  targetDevice.NetworkDeviceID
                  )
               {
                  IsPrimary = tempLink.IsPrimary,
                  IsSecondary = tempLink.IsSecondary
               };

               result.Add(link);
            }
         }

         return result;
      }

      /// <summary>
      /// Merges by source and target id; flags are only ever added, never cleared, so a link seen
      /// as primary anywhere stays primary. A reversed pair counts as a different link.
      /// </summary>
      static void _MergeLinks(
         IEnumerable<NetworkDeviceLinkViewModel> source,
         List<NetworkDeviceLinkViewModel> target)
      {
         Debug.Assert(source != null);
         Debug.Assert(target != null);

         foreach (NetworkDeviceLinkViewModel tempLink in source)
         {
            // Get the link that has the same source and target network device ids
            IEnumerable<NetworkDeviceLinkViewModel> temp = target.Where(l => l.SourceNetworkDeviceID == tempLink.SourceNetworkDeviceID && l.TargetNetworkDeviceID == tempLink.TargetNetworkDeviceID);
            if (temp.Count() > 0)
            {
               NetworkDeviceLinkViewModel existingLink = temp.First();

               // Update the information for this link
               if (tempLink.IsPrimary)
                  existingLink.IsPrimary = true;

               if (tempLink.IsSecondary)
                  existingLink.IsSecondary = true;
            }
            else
            {
               // The link object from the source list itself is stored, so later merges can change
               // its flags.
               target.Add(tempLink);
            }
         }
      }
      #endregion

      #region Public Static Methods
      /// <summary>
      /// Every device needs an expander number, as the Value access throws when it is null. Result
      /// order follows the order of the devices, then the order of the table rows.
      /// </summary>
      public static IEnumerable<NetworkDeviceLinkViewModel> GetNetworkLinksFromRoutingTables(IEnumerable<NetworkDeviceViewModel> networkDevices)
      {
         List<NetworkDeviceLinkViewModel> result = new List<NetworkDeviceLinkViewModel>();

         foreach (NetworkDeviceViewModel tempNetworkDevice in networkDevices)
         {
            byte tempExpanderNumber = tempNetworkDevice.ExpanderNumber.Value;
            if (tempExpanderNumber == 1)
            {
               IEnumerable<NetworkDeviceLinkViewModel> tempLinks = _GetLinksFromCoordinatorTable(tempNetworkDevice.System, tempNetworkDevice.Properties.RoutingTable);
               IEnumerable<NetworkDeviceLinkViewModel> tempLinks1 = _MapLinksToNetworkDeviceIdentifiers(tempNetworkDevice.System, tempLinks, networkDevices);

               _MergeLinks(tempLinks1, result);
            }
            else
            {
               IEnumerable<NetworkDeviceLinkViewModel> tempLinks = _GetLinksFromExpanderTable(tempNetworkDevice.System, tempExpanderNumber, tempNetworkDevice.Properties.RoutingTable);
               IEnumerable<NetworkDeviceLinkViewModel> tempLinks1 = _MapLinksToNetworkDeviceIdentifiers(tempNetworkDevice.System, tempLinks, networkDevices);

               _MergeLinks(tempLinks1, result);
            }
         }

         return result;
      }
      #endregion
   }
}
